// Plain stand-in for Unity's small services (not the engine): Time, Debug, Random, PlayerPrefs
// (kept in a file), Input (axes the host sets), LayerMask (a fixed table) and the Inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// A frame is 0.02 s unscaled; time and deltaTime follow timeScale; realtime is simulated.
	public static class Time
	{
		internal static double t, ft, ut;
		static float dt = 0.02f;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		public static float time => (float)(Engine.inFixed ? ft : t);
		public static float deltaTime => Engine.inFixed ? fixedDeltaTime : dt;
		/// <summary>
		/// Always 0.02 in this stub, unlike Unity, which measures the real time since the last
		/// frame.
		/// </summary>
		public static float unscaledDeltaTime => 0.02f;
		/// <summary>
		/// Advances by exactly 0.02 on each Advance call, so it counts simulated frames rather than
		/// reading a wall clock as Unity does.
		/// </summary>
		public static float realtimeSinceStartup => (float)ut;
		public static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; dt = 0.02f * timeScale; t += 0.02 * timeScale; ut += 0.02; }
		internal static void Reset() { t = ft = ut = 0; frameCount = 0; dt = 0.02f; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	// Every line goes to Engine.Log (and the console unless Engine.Quiet).
	public static class Debug
	{
		public static void Log(object message) => Engine.Write(message == null ? "Null" : message.ToString());
		public static void Log(object message, Object context) => Log(message);
		/// <summary>
		/// Warnings and errors are written exactly like plain Log lines here, while Unity tags them
		/// with their own log type.
		/// </summary>
		public static void LogWarning(object message) => Log(message);
		public static void LogWarning(object message, Object context) => Log(message);
		public static void LogError(object message) => Log(message);
		public static void LogError(object message, Object context) => Log(message);
		/// <summary>
		/// The duration and depthTest arguments are ignored; the line is only stored in
		/// Engine.Lines with its color.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) => Engine.Lines.Add((start, end, color));
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) => rng = new System.Random(seed);
		// Integers: max excluded; floats: max included.
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static float value => (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
	}

	// Read from the file Path at first use, written there by Save: one "type<TAB>key<TAB>value"
	// line per key (i int, f float, s string), with \ tab and newlines escaped.
	public static class PlayerPrefs
	{
		static string path = "game.prefs";
		static Dictionary<string, object> data;
		public static string Path { get => path; set { path = value; data = null; } }
		static Dictionary<string, object> D
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Unescape(p[1]), v = Unescape(p[2]);
						data[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}
		public static void SetInt(string key, int value) => D[key] = value;
		public static void SetFloat(string key, float value) => D[key] = value;
		public static void SetString(string key, string value) => D[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) => D.Remove(key);
		public static void DeleteAll() => D.Clear();
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in D)
			{
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kv.Value is int ? "i\t" : kv.Value is float ? "f\t" : "s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
		/// <summary>
		/// Unity's Input has no SetAxis; here an axis is only what the host sets, and an unknown
		/// name gives 0 where Unity throws an ArgumentException.
		/// </summary>
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		static LayerMask()
		{
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
			var project = new[] { "Bot", "Arrow", "WorldBorder", "IslandBotShipBorder", "BotBorder", "Player" };
			for (int i = 0; i < project.Length; i++) names[8 + i] = project[i];
		}
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int i) => new LayerMask { value = i };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	/// <summary>
	/// The constructors here discard their arguments, unlike Unity, whose HeaderAttribute,
	/// TooltipAttribute and RangeAttribute keep them in public fields (header, tooltip, min and
	/// max) that the Inspector reads.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
