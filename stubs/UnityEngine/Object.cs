// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour and MonoBehaviour, the yield
// instructions and the script attributes. The lifecycle itself (messages, Destroy, Instantiate) is in Engine (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Object {
        internal bool dead;
        public virtual string name { get; set; }
        static bool Null(Object o) => ReferenceEquals(o, null) || o.dead;
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y) => Null(x) ? Null(y) : !Null(y) && ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && dead;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        // Active scene objects only, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Scene().SelectMany(g => g.comps.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object {
        internal List<Component> comps = new List<Component>();
        internal bool self = true, asset;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Engine.Create(this, typeof(Transform));
            foreach (var t in components) AddComponent(t);
        }
        public Transform transform { get; private set; }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (ReferenceEquals(transform.p, null) || transform.p.gameObject.activeInHierarchy);
        public void SetActive(bool value) {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy) Engine.SyncTree(this);
        }
        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));
        public Component AddComponent(Type type) => Engine.Add(this, type);
        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(new[] { this }, methodName, value, options, "SendMessage");
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(Engine.Tree(this), methodName, parameter, options, "BroadcastMessage");
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        // Swaps the plain Transform for a RectTransform, keeping pose, parent and children (Unity does this for UI objects).
        internal void ToRect() {
            var old = transform;
            var rt = (RectTransform)Engine.Create(this, typeof(RectTransform));
            comps.Remove(rt);
            comps[comps.IndexOf(old)] = rt;
            rt.CopyPose(old);
            rt.p = old.p;
            if (!ReferenceEquals(rt.p, null)) rt.p.kids[rt.p.kids.IndexOf(old)] = rt;
            rt.kids = old.kids;
            foreach (var k in rt.kids) k.p = rt;
            old.dead = true;
            transform = rt;
        }
    }

    public class Component : Object {
        internal GameObject go = Engine.owner;
        internal bool awake, on, started; // Awake ran; OnEnable ran and no OnDisable since; Start ran
        // As in Unity, a destroyed component's object can't be reached.
        public GameObject gameObject => dead ? throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.") : go;
        /// <summary>
        /// Unlike gameObject, the members transform, name and GetComponent still answer through go
        /// after the component is destroyed. Unity throws MissingReferenceException for these as
        /// well.
        /// </summary>
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component {
        internal bool enabledSelf = true;
        public bool enabled { get => enabledSelf; set { if (enabledSelf == value) return; enabledSelf = value; Engine.Sync(this); } }
    }

    public class MonoBehaviour : Behaviour {
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { b = this, name = methodName, at = Time.time + time });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this) && i.name == methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>(); // nested IEnumerators run inside this one
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame { }

    public class MissingReferenceException : Exception {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        internal Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
