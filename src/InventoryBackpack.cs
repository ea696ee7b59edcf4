using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A count of one item type held in the backpack.
/// </summary>
[System.Serializable]
public class BackpackSlot
{
    public ItemType type;
    public int count;
}

/// <summary>
/// The items the player carries, one slot per type.
/// </summary>
public class InventoryBackpack : MonoBehaviour
{
    private static InventoryBackpack _instance;
    public static InventoryBackpack Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<InventoryBackpack>();
            return _instance;
        }
    }

    public List<BackpackSlot> items = new List<BackpackSlot>();

    BackpackSlot Find(ItemType type)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].type == type)
                return items[i];
        }
        return null;
    }

    public bool HaveItem(ItemType type)
    {
        return GetItemCount(type) > 0;
    }

    public int GetItemCount(ItemType type)
    {
        BackpackSlot slot = Find(type);
        return slot != null ? slot.count : 0;
    }

    public void AddItem(ItemType type, int count)
    {
        BackpackSlot slot = Find(type);
        if (slot == null)
        {
            slot = new BackpackSlot();
            slot.type = type;
            items.Add(slot);
        }
        slot.count += count;
    }

    /// <summary>
    /// Takes up to count items of the type; a slot that runs out is dropped.
    /// </summary>
    public void RemoveItem(ItemType type, int count)
    {
        BackpackSlot slot = Find(type);
        if (slot == null)
            return;
        slot.count -= count;
        if (slot.count <= 0)
            items.Remove(slot);
    }
}
