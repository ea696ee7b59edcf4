/*
 * Fishing rod whose charged flag flips on each OnAction. Update releases the rod when it is
 * selected, charged and the player is moving. BreakWeapon is overridden as empty, so the base
 * durability handling never runs for it.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class FishingRod : Weapon
{
    [Header("FishingRod")]
    public bool charged = false;
    FirstPersonController fps;

    public override bool OnAction()
    {
        base.OnAction();
        if (charged == false)
        {
            charged = true;
        }
        else
        {
            charged = false;
        }

        return true;
    }

    public override void BreakWeapon()
    {
    }

    protected override void ActionSound()
    {
        if (charged == true)
        {
           
        }
    }

    public override void BeforeAction()
    {
        base.BeforeAction();
        
        if (charged == false)
        {
           
        }
    }

    public override void Init()
    {
        base.Init();
        // Update reads fps, so Init must run before the rod is selected and charged.
        fps = GameController.Instance.playerController.fps;
    }

    void Update()
    {
        if (isSelected && charged && fps.isMoving)
            Release();
    }
}
