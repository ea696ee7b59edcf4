// Plain stand-in for Unity's UnityEngine.Object (not the engine): identity, Unity's null for
// destroyed objects, Instantiate, Destroy and the scene searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		// Copy of an asset (not a GameObject or Component).
		internal virtual Object Duplicate()
		{
			var o = (Object)Engine.New(GetType());
			Engine.CopyFields(this, o, GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
			o.name = name + "(Clone)";
			return o;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, false, default, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, false, default, default);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Clone(original, parent, instantiateInWorldSpace, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, false, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, true, position, rotation);

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
		/// <summary>
		/// allowDestroyingAssets is ignored, so any object is destroyed at once.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object { var a = Engine.Find(typeof(T), false, true); return a.Count > 0 ? (T)a[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Engine.Find(typeof(T), includeInactive, false).ConvertAll(o => (T)o).ToArray();
		public static Object FindObjectOfType(Type type) { var a = Engine.Find(type, false, true); return a.Count > 0 ? a[0] : null; }
		public static Object[] FindObjectsOfType(Type type) => Engine.Find(type, false, false).ToArray();
	}
}
