/*
 * Pair of SilentPistols fired alternately by the parity of queue: even fires left, odd fires
 * right. Each successful shot advances queue. When the gun in turn cannot fire and bullets are in
 * the backpack, queue resets and AfterAction reloads both guns together for a single bulletType
 * item. Both pistols report their ammo through this object's interface.
 */
using UnityEngine;

public class DoublePistol : Weapon
{
    [Header("Double Pistol")]
    public SilentPistol left, right;
    public int queue = 0;
    public ItemType bulletType;

    Firearm GetCurrentFirearm()
    {
        if (queue % 2 == 0)
            return left;
        else
            return right;
    }

    public override void UpdateInterface()
    {
        // Ammo is summed across both clips, e.g. 3 + 0 of 6 + 6 shows "3/12".
        int ammo = Mathf.Max(left.bulletsInClip + right.bulletsInClip, 0);
        int ammoCap = left.bulletsClipSize + right.bulletsClipSize;
        wc.weaponReloadStats.text = ammo.ToString() + "/" + ammoCap.ToString();
        wc.weaponPercentText.text = string.Empty;
        wc.weaponDurabilityBar.fillAmount = durability / durabilityMax;
    }

    /// <summary>
    /// Left empty so Weapon's BeforeAction is not run for the pair.
    /// </summary>
    public override void BeforeAction()
    {
    }

    public override void Action()
    {
        Firearm current = GetCurrentFirearm();
        if (current.canFire)
        {
            print("action " + current.name);
            current.Action();
            queue += 1;
            base.Action();
        }else
        {
            if (InventoryBackpack.Instance.HaveItem(bulletType))
            {
                // Resetting to 0 makes the even-queue reload condition in AfterAction hold and
                // puts left first after the reload.
                queue = 0;
                AfterAction();
            }
        }
    }

    public override void TryAction()
    {
        base.TryAction();
    }

    public override void AfterAction()
    {
        base.AfterAction();
        // Reloads whenever queue is even and bullets exist. One consumed item refills both clips.
        if (queue % 2 == 0 && InventoryBackpack.Instance.HaveItem(bulletType))
        {
            left.Reloading("leftReload");
            right.Reloading("rightReload");
            GameController.Instance.ConsumeItem(bulletType);
        }
        
    }
}
