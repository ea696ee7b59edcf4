using UnityEngine;

/// <summary>
/// A LootItem whose loot is rolled once at Start; generate is turned off for a chest whose
/// contents were restored from a save.
/// </summary>
public class Chest : LootItem
{
    public bool generate = true;

    void Start()
    {
        if (generate)
        {
            foreach (Loot l in loot)
                TreeController.RandomizeLoot(l);
        }
    }
}
