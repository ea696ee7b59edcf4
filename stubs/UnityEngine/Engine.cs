// Plain stand-in for the Unity engine's player loop (not the engine): the host's hook that loads a
// scene built in code, keeps prefabs out of it and runs frames (Awake/OnEnable, Start, FixedUpdate
// with physics and triggers, Update, coroutines, LateUpdate, deferred Destroy). Not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static List<string> Log = new List<string>();
		// Every Debug.DrawLine since the scene was cleared (the host's view of gizmos).
		public static List<(Vector3 start, Vector3 end, Color color)> Lines = new List<(Vector3, Vector3, Color)>();
		public static bool Quiet;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly List<(int frame, Action act)> callbacks = new List<(int, Action)>();
		internal static bool building, inFrame, inFixed;
		static Action pendingScene;

		// Clear(), then build; what build creates gets Awake/OnEnable after it returns.
		public static void LoadScene(Action build)
		{
			if (inFrame) { pendingScene = build; return; }
			Clear();
			building = true;
			try { build?.Invoke(); }
			finally { building = false; }
			for (int i = 0; i < objects.Count; i++)
			{
				var g = objects[i];
				if (g.destroyed || !g.InScene) continue;
				foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b && g.activeInHierarchy) Wake(b);
			}
		}

		// Ends the scene's objects as a scene change does (OnDisable, then OnDestroy to the awoken
		// behaviours), resets Time, input and Log. Prefabs stay usable.
		public static void Clear()
		{
			var ending = objects.FindAll(g => !g.destroyed && g.InScene);
			foreach (var b in behaviours.FindAll(b => b.live && !b.destroyed && b.go.InScene)) { b.live = false; Send(b, "OnDisable"); }
			foreach (var b in behaviours.FindAll(b => b.awoken && !b.destroyed && b.go.InScene)) Send(b, "OnDestroy");
			foreach (var g in ending)
			{
				g.destroyed = true;
				foreach (var c in g.comps) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear();
			coroutines.Clear(); doomed.Clear(); callbacks.Clear(); Physics.Clear();
			pendingScene = null;
			Time.Reset();
			Input.axes.Clear();
			CrossPlatformInputManager.axes.Clear();
			Log.Clear();
			Lines.Clear();
		}

		public static GameObject Prefab(string name) => new GameObject(name) { prefabRoot = true };

		public static void Step()
		{
			if (inFrame) return;
			inFrame = true;
			try
			{
				Time.Advance();
				RunStarts();
				while (Time.fixedDeltaTime > 0f && Time.ft + Time.fixedDeltaTime <= Time.t + 1e-6)
				{
					Time.ft += Time.fixedDeltaTime;
					inFixed = true;
					try { RunStarts(); Call("FixedUpdate"); Physics.Simulate(Time.fixedDeltaTime); }
					finally { inFixed = false; }
				}
				RunStarts();
				for (int i = 0; i < callbacks.Count; i++)
					if (callbacks[i].frame <= Time.frameCount) { var a = callbacks[i].act; callbacks.RemoveAt(i--); a(); }
				Call("Update");
				RunCoroutines();
				Call("LateUpdate");
				RunDestroys();
				behaviours.RemoveAll(b => b.destroyed);
				colliders.RemoveAll(c => c.destroyed);
				bodies.RemoveAll(r => r.destroyed);
				objects.RemoveAll(g => g.destroyed);
				coroutines.RemoveAll(c => c.done);
			}
			finally { inFrame = false; inFixed = false; }
			if (pendingScene != null) { var b = pendingScene; pendingScene = null; LoadScene(b); }
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / 0.02 - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Quit()
		{
			foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void DrawGizmos()
		{
			foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnDrawGizmos");
		}

		internal static void Write(string line)
		{
			Log.Add(line);
			if (!Quiet) Console.WriteLine(line);
		}

		// Runs act on the next frame (used by the SDK stand-ins).
		internal static void NextFrame(Action act) => callbacks.Add((Time.frameCount + 1, act));

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			else if (c is Collider col) colliders.Add(col);
			else if (c is Rigidbody r) bodies.Add(r);
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
			return methods[(type, name)] = m;
		}
		// Unity's message: calls the named method if the script has one; an IEnumerator result runs as a coroutine.
		internal static bool Send(MonoBehaviour b, string name, object arg = null)
		{
			var m = Method(b.GetType(), name);
			if (m == null) return false;
			// The call uses DoNotWrapExceptions and nothing catches, so an exception from a script
			// leaves Step at once and the rest of that frame does not run: other scripts,
			// LateUpdate and deferred destroys are skipped. Unity logs such an exception and
			// carries on with the frame.
			var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			if (r is IEnumerator e) StartCo(b, e);
			return true;
		}
		static void Call(string name)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++) { var b = behaviours[i]; if (b.live && b.started && !b.destroyed) Send(b, name); }
		}
		static void RunStarts()
		{
			for (int i = 0; i < behaviours.Count; i++) { var b = behaviours[i]; if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); } }
		}
		internal static void SendAll(GameObject g, string name, object arg)
		{
			for (int i = 0; i < g.comps.Count; i++) if (g.comps[i] is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, name, arg);
		}

		// ---- life cycle ----
		internal static void Wake(MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); if (b.destroyed || !b.go.activeInHierarchy) return; }
			if (b.enabled && !b.live) { b.live = true; Send(b, "OnEnable"); }
		}
		static void Sleep(MonoBehaviour b)
		{
			if (b.live) { b.live = false; Send(b, "OnDisable"); }
			foreach (var c in b.cos) c.done = true;
			b.cos.Clear();
		}
		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (!b.awoken || b.destroyed || !b.go.activeInHierarchy) return;
			if (b.enabled && !b.live) { b.live = true; Send(b, "OnEnable"); }
			else if (!b.enabled && b.live) { b.live = false; Send(b, "OnDisable"); }
		}
		internal static void ActiveChanged(GameObject g, bool on)
		{
			if (!building && g.InScene) Walk(g, on, true);
		}
		static void Walk(GameObject g, bool on, bool top)
		{
			if (!top && !g.activeRaw) return;
			foreach (var c in g.comps.ToArray())
				if (c is MonoBehaviour b) { if (!on) Sleep(b); else if (g.activeInHierarchy) Wake(b); }
			foreach (var ch in g.transform.children.ToArray()) Walk(ch.go, on, false);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add((obj, t > 0f ? Time.t + t : double.MinValue));
		}
		static void RunDestroys()
		{
			for (bool any = true; any;)
			{
				any = false;
				for (int i = 0; i < doomed.Count; i++)
					if (doomed[i].due <= Time.t + 1e-6) { var o = doomed[i].obj; doomed.RemoveAt(i--); DestroyNow(o); any = true; }
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				var all = new List<GameObject>(g.Tree(true));
				foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
				foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
				foreach (var x in all)
				{
					x.destroyed = true;
					foreach (var c in x.comps) { c.destroyed = true; if (c is MonoBehaviour b) Sleep(b); }
				}
				g.transform.parentT?.children.Remove(g.transform);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Send(b, "OnDisable"); }
					if (b.awoken) Send(b, "OnDestroy");
					Sleep(b);
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static List<Object> Find(Type t, bool includeInactive, bool first)
		{
			var r = new List<Object>();
			if (typeof(MonoBehaviour).IsAssignableFrom(t))
			{
				foreach (var b in behaviours)
					if (!b.destroyed && t.IsInstanceOfType(b) && b.go.InScene && (includeInactive || b.go.activeInHierarchy)) { r.Add(b); if (first) break; }
				return r;
			}
			foreach (var g in objects)
			{
				if (g.destroyed || !g.InScene || !(includeInactive || g.activeInHierarchy)) continue;
				if (t.IsInstanceOfType(g)) r.Add(g);
				else foreach (var c in g.comps) if (!c.destroyed && t.IsInstanceOfType(c)) r.Add(c);
				if (first && r.Count > 0) break;
			}
			return r;
		}

		// ---- coroutines ----
		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
			if (b.destroyed || !b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, routine = routine };
			coroutines.Add(c);
			b.cos.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			c.waitOn = null;
			c.until = 0;
			bool more;
			// A throwing coroutine is marked done and the exception is rethrown to
			// StartCoroutine's caller or out of Step. Unity logs it and ends only that coroutine.
			try { more = c.routine.MoveNext(); }
			catch { c.done = true; throw; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			c.frame = Time.frameCount + 1;
			switch (c.routine.Current)
			{
				case WaitForSeconds w: c.until = Time.t + w.seconds; break;
				case Coroutine k: if (!k.done) { k.waiters.Add(c); c.waitOn = k; } break;
				case IEnumerator e:
					var child = StartCo(c.owner, e);
					if (child != null && !child.done) { child.waiters.Add(c); c.waitOn = child; }
					break;
			}
		}
		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.cos.Remove(c);
			foreach (var w in c.waiters) if (!w.done && w.waitOn == c) Advance(w);
		}
		static void RunCoroutines()
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				var c = coroutines[i];
				if (c.done || c.waitOn != null) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				if (Time.frameCount < c.frame || Time.t + 1e-6 < c.until) continue;
				Advance(c);
			}
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal double until;
		internal Coroutine waitOn;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
