// Plain stand-in for the maker's ad SDK initialiser GBNHZinit (not the SDK): there is no ad
// network here, so every listener hears false on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GBNHZinit
{
	static readonly List<Action<bool>> listeners = new List<Action<bool>>();
	public static void AddOnLoadListener(Action<bool> listener)
	{
		listeners.Add(listener);
		Engine.NextFrame(() => { if (listeners.Contains(listener)) listener(false); });
	}
	public static void RemoveOnLoadListener(Action<bool> listener) => listeners.Remove(listener);
}
