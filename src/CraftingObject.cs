/*
 * Holds an ItemType value on a scene object for other components to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingObject : MonoBehaviour {
	public ItemType currentType;
}
