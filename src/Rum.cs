/*
 * Drinkable rum that heals over time. Each OnAction restarts a coroutine adding healValuePerTick
 * every second until health reaches its maximum. BreakWeapon wears durability only after a
 * successful use. At zero it restores durability, consumes one bottle, and switches to the knife
 * if rum is in hand and none is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rum : Weapon
{
    [Header("Rum")]
    public float healValuePerTick = 10f;
    Coroutine heal;

    public override bool OnAction()
    {
        base.OnAction();
        // Stopping the running heal keeps two drinks from stacking two heal loops.
        if (heal != null)
            StopCoroutine(heal);

        heal = StartCoroutine(PeriodicHeal());

        return true;
    }

    IEnumerator PeriodicHeal()
    {
        PlayerData pd = GameController.Instance.playerData;
        // The check runs before each wait, so 95 of 100 still gets one more +10 tick a second
        // later.
        while (pd.healthCurrent < pd.healthMax)
        {
            yield return new WaitForSeconds(1f);
            pd.ChangeHealth(healValuePerTick, true, true, "unknown");
        }
    }

	public override void BreakWeapon()
    {
        if (successfulAttack == true)
        {
            durability -= durabilityOnUse;
            if (durability <= 0f)
            {
                // Reset to full so the next bottle of the same type starts unworn.
                durability = durabilityMax;
                GameController.Instance.ConsumeItem(itemType);

                if (WeaponController.Instance.currentWeapon.itemType == itemType)
                {
                    if (!InventoryBackpack.Instance.HaveItem(itemType))
                    {
                        WeaponController.Instance.ChangeWeaponTo(ItemType.Knife);
                    }
                }
            }
        }
    }
}
