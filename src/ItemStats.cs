using UnityEngine;

/// <summary>
/// What ItemsSetup knows of an item type: its name, icon and the prefab placed in the world.
/// </summary>
[System.Serializable]
public class ItemStats
{
    public ItemType type;
    public string itemName;
    public Sprite sprite;
    public GameObject prefab;
}
