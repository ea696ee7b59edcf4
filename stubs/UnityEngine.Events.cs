// Plain stand-in for Unity's UnityEngine.Events (not the engine). Persistent listeners are the
// ones the Inspector would hold: the host adds them with AddPersistentListener.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<Delegate> persistent = new List<Delegate>();
		[NonSerialized] internal List<Delegate> runtime = new List<Delegate>();
		public int GetPersistentEventCount() => persistent.Count;
		public void RemoveAllListeners() => runtime.Clear();
		internal Delegate[] All() { var a = new List<Delegate>(persistent); a.AddRange(runtime); return a.ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => runtime.Add(call);
		public void RemoveListener(UnityAction call) => runtime.Remove(call);
		/// <summary>
		/// Unity's UnityEvent has no such method; there, persistent calls come from the Inspector
		/// or the editor-only UnityEventTools.
		/// </summary>
		public void AddPersistentListener(UnityAction call) => persistent.Add(call);
		public void Invoke() { foreach (UnityAction a in All()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => runtime.Add(call);
		public void RemoveListener(UnityAction<T0> call) => runtime.Remove(call);
		public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in All()) a(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => runtime.Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => runtime.Remove(call);
		public void AddPersistentListener(UnityAction<T0, T1> call) => persistent.Add(call);
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in All()) a(arg0, arg1); }
	}
}
