// Plain stand-in for the maker's cloud-sheet SDK LANRIDORCloud (not the SDK): the cloud is out of
// reach, so sheets come from local files "<Folder>/<book>_<sheet>.csv" (first line: column names);
// Folder is "cloud" beside the running program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class LANRIDORCloud
{
	public static string Folder = Path.Combine(AppContext.BaseDirectory, "cloud");
	static readonly List<Action<string, bool>> listeners = new List<Action<string, bool>>();

	// Listeners hear (book, false) on the next frame for each book that has a local file.
	public static void AddOnLoadListener(Action<string, bool> listener)
	{
		listeners.Add(listener);
		Engine.NextFrame(() =>
		{
			if (!listeners.Contains(listener) || !Directory.Exists(Folder)) return;
			var books = new SortedSet<string>(StringComparer.Ordinal);
			foreach (var f in Directory.GetFiles(Folder, "*.csv"))
			{
				var n = Path.GetFileNameWithoutExtension(f);
				int i = n.LastIndexOf('_');
				if (i > 0) books.Add(n.Substring(0, i));
			}
			foreach (var b in books) listener(b, false);
		});
	}
	public static void RemoveOnLoadListener(Action<string, bool> listener) => listeners.Remove(listener);

	// Rows into T's public fields by column name; null when there is no file.
	public static T[] ReadSheet<T>(string book, string sheet)
	{
		var path = Path.Combine(Folder, book + "_" + sheet + ".csv");
		if (!File.Exists(path)) return null;
		var rows = Parse(File.ReadAllText(path));
		var result = new List<T>();
		if (rows.Count == 0) return result.ToArray();
		var head = rows[0];
		for (int r = 1; r < rows.Count; r++)
		{
			if (rows[r].Count == 1 && rows[r][0] == "") continue;
			object item = Activator.CreateInstance(typeof(T), true);
			for (int c = 0; c < head.Count && c < rows[r].Count; c++)
			{
				var f = typeof(T).GetField(head[c].Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				var s = rows[r][c];
				if (f == null || s == "") continue;
				var t = f.FieldType;
				object v = t == typeof(string) ? s : t.IsEnum ? Enum.Parse(t, s, true) : t == typeof(bool) ? (object)(s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
				f.SetValue(item, v);
			}
			result.Add((T)item);
		}
		return result.ToArray();
	}

	static List<List<string>> Parse(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch != '"') cell.Append(ch);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
				else quoted = false;
			}
			else if (ch == '"') quoted = true;
			else if (ch == ',') { row.Add(cell.ToString()); cell.Clear(); }
			else if (ch == '\n') { row.Add(cell.ToString()); cell.Clear(); rows.Add(row); row = new List<string>(); }
			else if (ch != '\r') cell.Append(ch);
		}
		if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
		return rows;
	}
}
