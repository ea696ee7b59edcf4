// Plain stand-in for Unity's Instantiate and serialized defaults (not the engine): copies a whole
// hierarchy; references inside it point into the copy, others stay; [Serializable] data, lists and
// arrays are copied. Only fields Unity serializes are copied (public or [SerializeField], not
// static/readonly/[NonSerialized], of a serializable type); null ones get Unity's empty defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static Object Clone(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.Duplicate();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			var root = CopyTree(src, map, pairs);
			foreach (var (s, d) in pairs) { CopyFields(s, d, s.GetType(), map, 0); FillDefaults(d, d.GetType(), 0); }
			root.name = src.name + "(Clone)";
			Transform t = root.transform, st = src.transform;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
				if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }
			}
			else { t.localPosition = st.position; t.localRotation = st.rotation; }
			if (hasPose) { t.position = pos; t.rotation = rot; }
			if (!building && root.InScene) WakeTree(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var d = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeRaw = s.activeRaw };
			map[s] = d;
			if (s.transform is RectTransform sr) { var r = d.MakeRect(); r.anchoredPosition = sr.anchoredPosition; r.sizeDelta = sr.sizeDelta; }
			Transform dt = d.transform, st = s.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			map[st] = dt;
			foreach (var c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d;
				d.comps.Add(n);
				Added(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var ch in st.children)
			{
				var dc = CopyTree(ch.go, map, pairs);
				dc.transform.parentT = dt;
				dt.children.Add(dc.transform);
			}
			return d;
		}

		static void WakeTree(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b && g.activeInHierarchy) Wake(b);
			foreach (var ch in g.transform.children.ToArray()) WakeTree(ch.go);
		}

		internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		// Fields copied per type; "lenient" marks the stand-in's own types, whose fields all count.
		static readonly Dictionary<Type, List<(FieldInfo f, bool lenient)>> fieldCache = new Dictionary<Type, List<(FieldInfo, bool)>>();
		static List<(FieldInfo f, bool lenient)> Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var l)) return l;
			l = new List<(FieldInfo, bool)>();
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool lenient = t.Assembly == typeof(Engine).Assembly;
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized && !f.IsInitOnly && (lenient || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))))
						l.Add((f, lenient));
			}
			return fieldCache[type] = l;
		}

		static readonly Dictionary<Type, bool> serCache = new Dictionary<Type, bool>();
		static bool Serializable(Type t)
		{
			if (serCache.TryGetValue(t, out var r)) return r;
			serCache[t] = false;
			// Here any struct outside the System namespaces counts, even without [Serializable],
			// and nested containers such as List<List<int>> or int[][] pass through the array and
			// List branches. Unity serializes neither, so this stub copies and fills fields that
			// Unity would leave alone.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) r = true;
			else if (t.IsValueType) r = !System(t);
			else if (t.IsArray) r = t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) r = Serializable(t.GetGenericArguments()[0]);
			else r = t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !System(t) && !typeof(Delegate).IsAssignableFrom(t);
			return serCache[t] = r;
		}
		static bool System(Type t) => t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));

		internal static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			foreach (var (f, lenient) in Fields(type))
				if (TryCopy(f.GetValue(src), lenient, map, depth, out var v)) f.SetValue(dst, v);
		}

		static bool TryCopy(object v, bool lenient, Dictionary<object, object> map, int depth, out object r)
		{
			r = v;
			if (v == null || v is string) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
			var t = v.GetType();
			if (t.IsValueType) return true;
			if (depth > 10) { r = null; return true; }
			if (v is Delegate d)
			{
				if (d.Target is Object target && map.TryGetValue(target, out var nt)) r = Delegate.CreateDelegate(d.GetType(), nt, d.Method);
				return true;
			}
			if (v is Array a && a.Rank == 1)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), lenient, map, depth + 1, out var e)) na.SetValue(e, i);
				r = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) nl.Add(TryCopy(item, lenient, map, depth + 1, out var e) ? e : null);
				r = nl;
				return true;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !System(t) && !t.IsAbstract)
			{
				r = New(t);
				CopyFields(v, r, t, map, depth + 1);
				return true;
			}
			return lenient;
		}

		// Unity's serializer never leaves a serialized string, array, list or [Serializable] object null.
		internal static void FillDefaults(object o, Type type, int depth)
		{
			if (depth > 7) return;
			foreach (var (f, lenient) in Fields(type))
			{
				if (lenient || f.GetValue(o) != null) continue;
				var t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t))
				{
					var n = New(t);
					FillDefaults(n, t, depth + 1);
					f.SetValue(o, n);
				}
			}
		}
	}
}
