using UnityEngine;

/// <summary>
/// The catalogue of items: names, icons and prefabs per type, and the clothes with their stats.
/// </summary>
public class ItemsSetup : MonoBehaviour
{
    private static ItemsSetup _instance;
    public static ItemsSetup Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<ItemsSetup>();
            return _instance;
        }
    }

    public ItemStats[] items = new ItemStats[0];
    public ClothesStats[] clothes = new ClothesStats[0];

    /// <summary>
    /// Clothes are looked up first, then the other items; null for a type listed in neither.
    /// </summary>
    public ItemStats GetStats(ItemType type)
    {
        for (int i = 0; i < clothes.Length; i++)
        {
            if (clothes[i].type == type)
                return clothes[i];
        }
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].type == type)
                return items[i];
        }
        return null;
    }

    public Sprite GetItemSprite(ItemType type)
    {
        ItemStats stats = GetStats(type);
        return stats != null ? stats.sprite : null;
    }

    public GameObject GetPrefab(string typeName)
    {
        return GetStats(GetType(typeName)).prefab;
    }

    /// <summary>
    /// The type of that name; None for "None" and for a name no type has.
    /// </summary>
    public ItemType GetType(string typeName)
    {
        ItemType type;
        if (System.Enum.TryParse(typeName, out type) && System.Enum.IsDefined(typeof(ItemType), type))
            return type;
        return ItemType.None;
    }
}
