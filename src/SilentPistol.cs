/*
 * Firearm half of a DoublePistol. It sends interface updates to dp and only blocks firing on an
 * empty clip, leaving reload and ammo use to dp. Reloading plays the named trigger, then runs
 * Firearm's refill coroutine.
 */
using UnityEngine;

public class SilentPistol : Firearm
{
    public DoublePistol dp;

    public override void UpdateInterface()
    {
        dp.UpdateInterface();
    }

    public override void AfterAction()
    {
        if (bulletsInClip == 0)
        {
            canFire = false;
        }
    }

    public void Reloading(string animationName)
    {
        weaponAnimator.SetTrigger(animationName);
        StartCoroutine(Reloading());
    }
}
