/*
 * Tracks worn clothing and derives the player's damage and temperature resistances from it. Awake
 * builds one shared Cloth record per clothing type from ItemsSetup. WearCloth and RemoveCloth move
 * those records in and out of the per-slot weared map and recompute the resistances. Hit wears
 * down a randomly chosen slot and removes the item's stat bonuses once it breaks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cloth
{
    public float Durability;
    public ClothesStats Stats;
}

public class ClothController : MonoBehaviour
{
    public Dictionary<ItemType, Cloth> clothes;
    public Dictionary<Slot, Cloth> weared;

    public Text armorStats;
    public float warmResistance = 1;
    public float coldResistance = 1;

    /// <summary>
    /// Multiplies the factors of all worn items starting from 1; e.g. 0.8 and 0.5 give 0.4, and
    /// with nothing worn both stay 1.
    /// </summary>
    void UpdateWarmResistance()
    {
        warmResistance = 1;
        coldResistance = 1;
        foreach (Cloth c in weared.Values)
        {
            warmResistance *= c.Stats.warmResistance;
            coldResistance *= c.Stats.coldResistance;
        }
    }

    /// <summary>
    /// Shows the summed damage resistance as a floored percentage; e.g. 0.25 plus 0.5 displays 75%.
    /// </summary>
    public void UpdateArmor()
    {
        armorStats.text = Mathf.FloorToInt(GetFullResistance() * 100).ToString() + "%";
    }

    void Awake()
    {
        clothes = new Dictionary<ItemType, Cloth>();
        weared = new Dictionary<Slot, Cloth>();

        for (int i = 0; i < ItemsSetup.Instance.clothes.Length; i++)
        {
            Cloth c = new Cloth();
            c.Durability = ItemsSetup.Instance.clothes[i].DurabilityMax;
            c.Stats = ItemsSetup.Instance.clothes[i];
            // Dictionary.Add throws if two ClothesStats entries share a type.
            clothes.Add(ItemsSetup.Instance.clothes[i].type, c);
        }
    }

    public void Hit()
    {
        Slot hitSlot;
        // The bands pick a slot: head 10%, lags 20%, hand 25%, steps 15%, body 30%.
        float rand = Random.Range(0f, 1f);
        if (rand < 0.1f)
        {
            hitSlot = Slot.head;
        }
        else if (rand < 0.3f)
        {
            hitSlot = Slot.lags;
        }
        else if (rand < 0.55f)
        {
            hitSlot = Slot.hand;
        }
        else if (rand < 0.7f)
        {
            hitSlot = Slot.steps;
        }
        else
        {
            hitSlot = Slot.body;
        }

        if (weared.ContainsKey(hitSlot))
        {
            // Wear scales with the Clothier value, and the text shows the remaining durability
            // times 100, rounded.
            weared[hitSlot].Durability -= 0.05f * SkillController.Instance.Get3xValue(Skills.Clothier);
            FloatedText.Instance.PrintText("Hit: " + hitSlot.ToString() + " - " + Mathf.RoundToInt(weared[hitSlot].Durability * 100).ToString());
            if (weared[hitSlot].Durability <= 0)
            {
                Cloth c = weared[hitSlot];
                GameController.Instance.playerData.ChangeMaxStats(
                    -c.Stats.AddHealth, -c.Stats.AddEnergy, -c.Stats.AddWarm, -c.Stats.WarmCoaf,
                    0, -c.Stats.BagSlotAdd);
                LootJournal.Instance.AddText(c.Stats.itemName + " is broken", ItemsSetup.Instance.GetItemSprite(c.Stats.type));
                RemoveCloth(c.Stats);
                // The shared Cloth instance is reset to DurabilityMax, so the item is whole again the
                // next time it is worn.
                c.Durability = c.Stats.DurabilityMax;
            }
        }
        UpdateArmor();
    }

    public float GetFullResistance()
    {
        float armor = 0;
        foreach (Cloth c in weared.Values)
        {
            armor += c.Stats.damageResistance;
        }
        return armor;
    }

    public void WearCloth(ClothesStats stats)
    {
        // If the slot is already taken, the new item is not added and the current one stays.
        if (!weared.ContainsKey(stats.slot))
        {
            weared.Add(stats.slot, clothes[stats.type]);
        }
        UpdateWarmResistance();
        UpdateArmor();
    }

    public void RemoveCloth(ClothesStats stats)
    {
        weared.Remove(stats.slot);
        UpdateWarmResistance();
    }
}
