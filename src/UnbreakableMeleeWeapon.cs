/*
 * Melee weapon whose interface blanks the durability percentage after the base update.
 */
using UnityEngine;

public class UnbreakableMeleeWeapon : MeleeWeapon
{
    public override void UpdateInterface()
    {
        base.UpdateInterface();
        wc.weaponPercentText.text = string.Empty;
    }

}
