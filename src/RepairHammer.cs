/*
 * On each use, finds the last Mast among the weapon trigger's objects and passes it the negative
 * of a damage value. That value is built from baseDamage, two coefficients and the mast's two
 * armor classes. Energy is spent either way, and the return reports whether a mast was found.
 */
using UnityEngine;

public class RepairHammer : Weapon
{
    public override bool OnAction()
    {
        bool success = false;
        WeaponTrigger trigger = wc.trigger;
        if (trigger.objects.Count > 0)
        {
            Mast target = null;

            // Later matches overwrite earlier ones, so the last Mast in the list wins. Null
            // entries are skipped.
            for (int i = 0; i < trigger.objects.Count; i++)
            {
                if (trigger.objects[i] != null)
                {
                    Mast m = trigger.objects[i].GetComponent<Mast>();
                    if (m != null)
                    {
                        target = m;
                    }
                }
            }

            if (target != null)
            {
                success = true;

                float damageW = baseDamage * damageCoefW;
                float damageS = baseDamage * damageCoefS;
                // For example, baseDamage 10, coefficients 0.5 and 0.2, and armor classes 1 and 0
                // give 5, so ChangeHealth(-5).
                float finalDamage = (target.ArmorClassW * damageW + target.ArmorClassS * damageS);
                target.ChangeHealth(-finalDamage);
            }
        }
        // Energy drops by weight even when no mast was in reach.
        pc.playerData.ChangeEnergy(-weight);

        return success;
    }
}
