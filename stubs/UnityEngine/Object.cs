// Stand-in for the Unity engine (UnityEngine): Object — names, ids, == null for destroyed objects, Instantiate, Destroy
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objectName;
		internal bool destroyed;

		public string name
		{
			get { var c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : objectName; }
			set { var c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
		}

		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object exists) { return !Gone(exists); }
		public static bool operator ==(Object x, Object y) { bool gx = Gone(x), gy = Gone(y); return gx || gy ? gx && gy : ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			// A Component passed here fails this cast and throws, while Unity accepts components;
			// a child object marks its root here, while Unity only warns for non-root objects.
			var go = (GameObject)target;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T)).Cast<T>().ToArray(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindObjects(typeof(T)).FirstOrDefault(); }
	}
}
