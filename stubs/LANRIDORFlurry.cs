// Plain stand-in for the maker's analytics SDK LANRIDORFlurry (not the SDK): events are logged.
using UnityEngine;

public class LANRIDORFlurry
{
	public static LANRIDORFlurry Instance { get; } = new LANRIDORFlurry();
	public void pSetEventKeyVal(string eventName, string value) => Debug.Log("LANRIDORFlurry: " + eventName + " " + value);
}
