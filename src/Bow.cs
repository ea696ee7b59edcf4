/*
 * Bow that alternates between nocking and shooting through the charged flag. BeforeAction reads
 * the flag: when false it spawns an arrow at arrowPlace, and when true it shoots the held arrow
 * and consumes one arrowType item. OnAction then flips the flag, so successive actions alternate.
 */
using UnityEngine;

public class Bow : Weapon
{
    [Header("Bow")]
    public bool charged = false;

    public ItemType arrowType;
    public GameObject arrowPrefab;
    public Transform arrowPlace;
    GameObject arrowObject;

    public override void UpdateInterface()
    {
        base.UpdateInterface();
        // The reload slot shows how many arrows are left in the backpack rather than a clip count.
        wc.weaponReloadStats.text = InventoryBackpack.Instance.GetItemCount(arrowType).ToString();
        // Rounds up, so durability 4.51 of 10 reads 46%.
        wc.weaponPercentText.text = Mathf.CeilToInt(100f * (durability / durabilityMax)).ToString() + "%";
    }

    public override bool OnAction()
    {
        base.OnAction();
        if (charged == false)
        {
            charged = true;
        }else
        {
            charged = false;
        }

        return true;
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
            arrowObject = Instantiate(arrowPrefab, arrowPlace.position, arrowPlace.rotation);
            // Parenting and zeroing the local pose keeps the arrow seated on arrowPlace as the bow
            // moves.
            arrowObject.transform.parent = arrowPlace;
            arrowObject.transform.localPosition = Vector3.zero;
            arrowObject.transform.localRotation = Quaternion.identity;
        }
        else
        {
            // Relies on the arrowObject spawned by the previous uncharged call.
            Arrow arrow = arrowObject.GetComponentInChildren<Arrow>();
            arrow.Shoot();
            GameController.Instance.ConsumeItem(arrowType);
        }
    }
}
