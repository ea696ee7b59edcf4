/*
 * Lights the last Cannon among the weapon trigger's objects. Energy drops by weight on every use,
 * and the return reports whether a cannon was found.
 */
using UnityEngine;

public class Torch : Weapon
{

    public override bool OnAction()
    {
        bool success = false;
        WeaponTrigger trigger = wc.trigger;
        if (trigger.objects.Count > 0)
        {
            Cannon target = null;

            // Later matches overwrite earlier ones, so the last Cannon in the list is fired.
            for (int i = 0; i < trigger.objects.Count; i++)
            {
                if (trigger.objects[i] != null)
                {
                    Cannon m = trigger.objects[i].GetComponent<Cannon>();
                    if (m != null)
                    {
                        target = m;
                    }
                }
            }

            if (target != null)
            {
                target.Shoot();
                success = true;
            }
        }
        pc.playerData.ChangeEnergy(-weight);

        return success;
    }
}
