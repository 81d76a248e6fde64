// Stand-in for UNet's NetworkBehaviour and its [SyncVar] replication: the server sends a field's JSON
// with the object's name and component type; clients set the field, then call the hook by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour { }

	static class SyncVars
	{
		internal const short MsgType = 8; // reserved UNet id, never a user handler
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		class Box<T> { public T v = default; }
		class Update { public string obj, type, field, value; }

		internal static IEnumerable<FieldInfo> Fields(Type t) => t == typeof(NetworkBehaviour) ? Enumerable.Empty<FieldInfo>()
			: t.GetFields(All).Where(f => f.IsDefined(typeof(SyncVarAttribute))).Concat(Fields(t.BaseType));

		internal static string Pack(FieldInfo f, object o)
		{
			var box = Activator.CreateInstance(typeof(Box<>).MakeGenericType(f.FieldType));
			box.GetType().GetField("v").SetValue(box, f.GetValue(o));
			return JsonUtility.ToJson(box);
		}

		static object Unpack(FieldInfo f, string json)
		{
			var t = typeof(Box<>).MakeGenericType(f.FieldType);
			return t.GetField("v").GetValue(JsonUtility.FromJson(json, t));
		}

		internal static void Send(NetworkConnection c, NetworkBehaviour nb, string field, string value) =>
			c.Send(MsgType, JsonUtility.ToJson(new Update { obj = nb.gameObject.name, type = nb.GetType().FullName, field = field, value = value }));

		// On a client: every active NetworkBehaviour of that name and type that is not a server's own object.
		internal static void Apply(string json)
		{
			var u = JsonUtility.FromJson<Update>(json);
			foreach (var nb in Object.FindObjectsOfType<NetworkBehaviour>())
			{
				if (nb.gameObject.name != u.obj || nb.GetType().FullName != u.type || NetworkServer.IsSpawned(nb)) continue;
				var f = Fields(nb.GetType()).First(x => x.Name == u.field);
				object v = Unpack(f, u.value);
				f.SetValue(nb, v);
				string hook = f.GetCustomAttribute<SyncVarAttribute>().hook;
				if (hook != null) Hook(nb.GetType(), hook).Invoke(nb, new[] { v });
			}
		}

		static MethodInfo Hook(Type t, string name) => t.GetMethod(name, All) ?? Hook(t.BaseType, name);
	}
}
