// Plain stand-in for Unity's GameObject (not the engine): components, activation, tags, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool prefabRoot, activeRaw = true;
		/// <summary>
		/// This stub takes any string as a tag, while Unity throws when the tag is not defined in
		/// its Tag Manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (var c in components) AddComponent(c); }

		public GameObject gameObject => this;
		public Transform transform => (Transform)comps[0];
		public bool activeSelf => activeRaw;
		public bool activeInHierarchy { get { for (var t = transform; t != null; t = t.parentT) if (!t.go.activeRaw) return false; return true; } }
		internal bool InScene => !transform.root.go.prefabRoot;
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (activeRaw == value) return;
			bool was = activeInHierarchy;
			activeRaw = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			if (type == typeof(RectTransform)) return transform as RectTransform ?? MakeRect();
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && !rt.IsAbstract && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.Added(c);
			Engine.FillDefaults(c, type, 0);
			if (c is MonoBehaviour b && !Engine.building && InScene && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		// UI objects carry a RectTransform in place of the Transform.
		internal RectTransform MakeRect()
		{
			var old = transform;
			var r = new RectTransform { go = this, parentT = old.parentT, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
			r.children.AddRange(old.children);
			foreach (var ch in r.children) ch.parentT = r;
			comps[0] = r;
			old.destroyed = true;
			return r;
		}

		// Searches skip inactive objects unless includeInactive, as Unity's do.
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			var stack = new Stack<GameObject>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				var g = stack.Pop();
				yield return g;
				var ch = g.transform.children;
				for (int i = ch.Count - 1; i >= 0; i--) if (includeInactive || ch[i].go.activeRaw) stack.Push(ch[i].go);
			}
		}
		IEnumerable<GameObject> Up(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			for (var t = transform; t != null; t = t.parentT) yield return t.go;
		}
		static List<Component> Of(IEnumerable<GameObject> gs, Type type, bool first)
		{
			var l = new List<Component>();
			foreach (var g in gs)
				foreach (var c in g.comps)
					if (!c.destroyed && type.IsInstanceOfType(c)) { l.Add(c); if (first) return l; }
			return l;
		}
		static T One<T>(List<Component> l) => l.Count > 0 ? (T)(object)l[0] : default;
		static T[] All<T>(List<Component> l) => l.ConvertAll(c => (T)(object)c).ToArray();

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() => All<T>(Of(new[] { this }, typeof(T), false));
		public T GetComponentInChildren<T>(bool includeInactive = false) => One<T>(Of(Tree(includeInactive), typeof(T), true));
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => One<Component>(Of(Tree(includeInactive), type, true));
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => All<T>(Of(Tree(includeInactive), typeof(T), false));
		public T GetComponentInParent<T>(bool includeInactive = false) => One<T>(Of(Up(includeInactive), typeof(T), true));
		public Component GetComponentInParent(Type type, bool includeInactive = false) => One<Component>(Of(Up(includeInactive), type, true));

		/// <summary>
		/// This stub sends to the behaviours even when the object is inactive, while Unity's
		/// SendMessage does not reach inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var c in comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) any |= Engine.Send(b, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active scene objects only.
		public static GameObject Find(string name) => Engine.objects.Find(g => !g.destroyed && g.name == name && g.InScene && g.activeInHierarchy);
	}
}
