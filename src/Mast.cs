using UnityEngine;

/// <summary>
/// A ship's mast: chopping it hits the ship, a positive change mends the ship up to its healthMax.
/// The ship's health setter keeps treeHealth in step.
/// </summary>
public class Mast : TreeController
{
    public override void ChangeHealth(float amount)
    {
        Ship ship = GetComponentInParent<Ship>();
        if (amount < 0)
        {
            ship.Hit(-amount);
        }
        else
        {
            ship.healthCurrent = Mathf.Min(ship.healthCurrent + amount, ship.healthMax);
        }
    }
}
