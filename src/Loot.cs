using UnityEngine;

/// <summary>
/// One kind of loot: minCount items for sure, and each count up to maxCount at chance percent.
/// </summary>
[System.Serializable]
public class Loot
{
    public ItemType item;
    public int minCount = 1;
    public int maxCount = 1;
    [Range(0, 100)]
    public int chance = 50;
}
