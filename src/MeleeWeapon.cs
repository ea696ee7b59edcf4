using UnityEngine;

/// <summary>
/// Hits everything the weapon trigger holds: hostile animals take damage, trees (and other
/// resources) lose baseDamage weighed by their armour classes. Each swing spends energy by weight.
/// </summary>
public class MeleeWeapon : Weapon
{
    public override bool OnAction()
    {
        base.OnAction();
        bool success = false;
        WeaponTrigger trigger = wc.trigger;
        for (int i = 0; i < trigger.objects.Count; i++)
        {
            GameObject target = trigger.objects[i];
            if (target == null)
                continue;

            BotController bot = target.GetComponent<BotController>();
            TreeController tree = target.GetComponent<TreeController>();
            if (bot != null)
            {
                if (!bot.isFriendly && bot.isAlive)
                {
                    bot.GetHit(damage);
                    GameController.Instance.healthBarForResources.SetValue(bot.HealthCurrent / bot.HealthMax, Color.red, bot.isElite);
                    success = true;
                }
            }
            else if (tree != null)
            {
                // As RepairHammer: baseDamage 10, coefficients 1 and 0.5, armour classes 2 and 1
                // take 2·10 + 1·5 = 25.
                float damageW = baseDamage * damageCoefW;
                float damageS = baseDamage * damageCoefS;
                tree.ChangeHealth(-(tree.ArmorClassW * damageW + tree.ArmorClassS * damageS));
                success = true;
            }
        }
        pc.playerData.ChangeEnergy(-weight);

        return success;
    }
}
