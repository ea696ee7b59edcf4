using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loot lying in the world (a dead bot, a chest). While enabled, the player takes it by coming
/// within takeDistance: the loot goes into the backpack and the money to the player, and it is
/// left empty. A position check is used, not a trigger, because a dead bot's colliders are turned
/// off.
/// </summary>
public class LootItem : MonoBehaviour
{
    public List<Loot> loot = new List<Loot>();
    public int money;
    public float takeDistance = 3f;

    protected void Update()
    {
        if (Vector3.Distance(transform.position, GameController.Instance.pltr.position) < takeDistance)
            Take();
    }

    public void Take()
    {
        if (loot.Count == 0 && money == 0)
            return;

        foreach (Loot l in loot)
        {
            TreeController.RandomizeLoot(l);
            GameController.Instance.LootTheItem(l.item, l.minCount, false);
        }
        loot.Clear();

        if (money > 0)
            GameController.Instance.ShowReward(money);
        money = 0;
    }
}
