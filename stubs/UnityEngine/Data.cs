// Stand-in for UnityEngine's data services: JsonUtility (through Newtonsoft.Json, the fields Unity serializes),
// PlayerPrefs (one JSON file under Application.persistentDataPath, written on each change), Analytics
// (records and logs each event, answers Ok unless a test queued another answer) and SceneManagement
// (the one scene the host loaded).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {
    // Writes the fields Unity's serializer writes (Engine.Serialized: public or [SerializeField], of a type it
    // serializes); enums as numbers. Objects without a parameterless constructor are made without running one.
    public static class JsonUtility {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
            ContractResolver = new FieldResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, settings);
        internal static void Overwrite(string json, object o) => JsonConvert.PopulateObject(json, o, settings);

        class FieldResolver : DefaultContractResolver {
            protected override List<MemberInfo> GetSerializableMembers(Type t) {
                var l = new List<MemberInfo>();
                for (var x = t; x != null && x != typeof(object); x = x.BaseType)
                    foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Engine.Serialized(f) && !l.Any(m => m.Name == f.Name)) l.Add(f);
                return l;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type t) {
                var c = base.CreateObjectContract(t);
                if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(t);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
        }
    }

    public class PlayerPrefs {
        internal static Dictionary<string, string> data; // null: read the file again
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> D {
            get {
                if (data == null || loadedFrom != FilePath) {
                    loadedFrom = FilePath;
                    data = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
                }
                return data;
            }
        }
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Each call writes the whole file immediately. Unity's PlayerPrefs keeps changes in memory
        /// and writes them only on Save or when the application quits, so values set here are on
        /// disk even when Save is never called.
        /// </summary>
        public static void SetString(string key, string value) { D[key] = value; Save(); }
        public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(FilePath, JsonConvert.SerializeObject(D)); }
    }
}

namespace UnityEngine.Analytics {
    public enum Gender { Male, Female, Unknown }
    public enum AnalyticsResult { Ok, NotInitialized, TooManyRequests, InvalidData }

    public static class Analytics {
        public class SentEvent {
            public string name, userId;
            public Gender gender;
            public int birthYear;
            public Dictionary<string, object> data;
            public AnalyticsResult result;
        }
        // For tests: every CustomEvent call, and the answers to give next (Ok when empty).
        public static List<SentEvent> Events = new List<SentEvent>();
        public static Queue<AnalyticsResult> NextAnswers = new Queue<AnalyticsResult>();
        static string user;
        static Gender gender = Gender.Unknown;
        static int year;

        public static AnalyticsResult SetUserId(string userId) { user = userId; return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserGender(Gender gender) { Analytics.gender = gender; return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserBirthYear(int birthYear) { year = birthYear; return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            var r = NextAnswers.Count > 0 ? NextAnswers.Dequeue() : AnalyticsResult.Ok;
            var d = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
            Events.Add(new SentEvent { name = customEventName, userId = user, gender = gender, birthYear = year, data = d, result = r });
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", d.Select(kv => kv.Key + ": " + kv.Value)) + "} -> " + r);
            return r;
        }
        internal static void Reset() { Events.Clear(); NextAnswers.Clear(); user = null; gender = Gender.Unknown; year = 0; }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        // Every root object of the scene, active or not, in creation order.
        public GameObject[] GetRootGameObjects() => Engine.InScene().Where(g => g.transform.parent is null).ToArray();
    }
    public class SceneManager {
        public static Scene GetActiveScene() => new Scene();
    }
}
