// Plain stand-in for the maker's ad SDK GBNHZshow (not the SDK): Show logs the placement and
// keeps it in Shown.
using System.Collections.Generic;
using UnityEngine;

public class GBNHZshow
{
	public static GBNHZshow Instance { get; } = new GBNHZshow();
	public List<string> Shown = new List<string>();
	public void Show(string placement)
	{
		Shown.Add(placement);
		Debug.Log("GBNHZshow: " + placement);
	}
}
