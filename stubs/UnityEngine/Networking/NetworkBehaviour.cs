// Stand-in for UNet's NetworkBehaviour and its [SyncVar] replication: the server sends a field's JSON
// with the object's name and component type; clients set the field, or on a change call its hook by
// name instead, which must store the value itself (a new connection's first state sets fields only).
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

		class Update { public string obj, type, field, value; public bool initial; }

		internal static IEnumerable<FieldInfo> Fields(Type t) => t == typeof(NetworkBehaviour) ? Enumerable.Empty<FieldInfo>()
			: t.GetFields(All).Where(f => f.IsDefined(typeof(SyncVarAttribute))).Concat(Fields(t.BaseType));

		internal static string Pack(FieldInfo f, object o) => JsonUtility.ToJson(f.GetValue(o));

		internal static void Send(NetworkConnection c, NetworkBehaviour nb, string field, string value, bool initial) =>
			c.Send(MsgType, JsonUtility.ToJson(new Update { obj = nb.gameObject.name, type = nb.GetType().FullName, field = field, value = value, initial = initial }));

		// On a client: every active NetworkBehaviour of that name and type that is not a server's own object.
		internal static void Apply(string json)
		{
			var u = JsonUtility.FromJson<Update>(json);
			foreach (var nb in Object.FindObjectsOfType<NetworkBehaviour>())
			{
				if (nb.gameObject.name != u.obj || nb.GetType().FullName != u.type || NetworkServer.IsSpawned(nb)) continue;
				var f = Fields(nb.GetType()).First(x => x.Name == u.field);
				object v = JsonUtility.FromJson(u.value, f.FieldType);
				string hook = f.GetCustomAttribute<SyncVarAttribute>().hook;
				if (hook == null || u.initial) f.SetValue(nb, v);
				else Engine.Call(nb, hook, v, true);
			}
		}
	}
}
