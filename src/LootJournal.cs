using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last maxLines journal lines on text, newest first, and the newest line's sprite on
/// icon.
/// </summary>
public class LootJournal : MonoBehaviour
{
    private static LootJournal _instance;
    public static LootJournal Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LootJournal>();
            }
            return _instance;
        }
    }

    public Text text;
    public Image icon;
    public int maxLines = 5;

    List<string> lines = new List<string>();

    public void AddText(string line, Sprite sprite)
    {
        print("Journal: " + line);
        lines.Insert(0, line);
        if (lines.Count > maxLines)
        {
            lines.RemoveAt(lines.Count - 1);
        }
        text.text = string.Join("\n", lines);
        icon.sprite = sprite;
    }
}
