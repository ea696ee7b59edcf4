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

    /// <summary>
    /// Rolls the count as TreeController does and pins min and max to it with chance 0, so a
    /// second roll keeps it.
    /// </summary>
    public void Roll()
    {
        int finalCount = minCount;
        for (int i = minCount + 1; i <= maxCount; i++)
        {
            if (Random.Range(0, 100) < chance)
                finalCount++;
        }
        minCount = finalCount;
        maxCount = finalCount;
        chance = 0;
    }
}
