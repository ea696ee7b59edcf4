// Plain stand-in for Unity's Component, Behaviour and MonoBehaviour (not the engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		/// <summary>
		/// This stub takes any string as a tag, while Unity throws when the tag is not defined in
		/// its Tag Manager.
		/// </summary>
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
		public Component GetComponentInParent(Type type, bool includeInactive = false) => go.GetComponentInParent(type, includeInactive);
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; if (this is MonoBehaviour b) Engine.EnabledChanged(b); }
		}
		public bool isActiveAndEnabled => on && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		// awoken: Awake sent; live: OnEnable sent and no OnDisable since; started: Start sent.
		[NonSerialized] internal bool awoken, live, started;
		[NonSerialized] internal List<Coroutine> cos = new List<Coroutine>();

		public static void print(object message) => Debug.Log(message);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in cos) if (c.routine == routine) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in cos) c.done = true; }
	}
}
