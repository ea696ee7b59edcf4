/*
 * Hitscan firearm with a clip. Action fires only while bulletsInClip is positive. OnAction spends
 * a round and casts a ray with random origin spread, damaging non-friendly "Animal" bots or
 * showing a flare on other surfaces. AfterAction starts a timed reload once the clip is empty and
 * the backpack holds a bulletType item. While reloading, canFire is false until the coroutine
 * refills the clip and refreshes the interface.
 */
using UnityEngine;
using System.Collections;

public class Firearm : Weapon
{
    [Header("Firearm")]
    public int bulletsInClip;
    public int bulletsClipSize;
    public ItemType bulletType;
    public bool blood = false;
    public WeaponFlash firelight;
    public float reloadingTime = .5f;
    [Range(0,1)]
    public float shootAccuracy = .1f;
    public bool flare = true;

    public override void Select()
    {
        base.Select();
    }

    public override void BeforeAction()
    {
        weaponAnimator.SetTrigger("Action");
    }
    public override void AfterAction()
    {
        base.AfterAction();
        // One backpack item refills the whole clip. Reload starts only at exactly zero and only if
        // that item exists.
        if (bulletsInClip == 0 && InventoryBackpack.Instance.HaveItem(bulletType))
        {
            canFire = false;
            StartCoroutine(Reloading());
            GameController.Instance.ConsumeItem(bulletType);
        }
    }

    /// <summary>
    /// SilentPistol also runs this coroutine after playing its own reload trigger.
    /// </summary>
    protected IEnumerator Reloading()
    {
        weaponAnimator.SetTrigger("reload");
        yield return new WaitForSeconds(reloadingTime);
        bulletsInClip = bulletsClipSize;
        canFire = true;
        UpdateInterface();
    }

    public override void Action()
    {
        if (bulletsInClip > 0)
        {
            base.Action();
        }else
        {
            // An empty clip never fires. A press only triggers a reload, and only if ammo exists.
            if (InventoryBackpack.Instance.HaveItem(bulletType))
                AfterAction();
        }
    }

    protected override void ActionSound()
    {
        PlayActionSound(WeaponSounds.Action);
    }

    public override bool OnAction()
    {
        base.OnAction();
        bool success = true;
        // The round is spent before the ray is cast, whether or not anything is hit.
        bulletsInClip--;
        UpdateInterface();

        // Each axis offset lies in [-shootAccuracy, shootAccuracy], e.g. up to 0.1 units at 0.1.
        // The offset shifts the ray origin, not its direction.
        float spreadX = Random.Range(-1f, 1f) * shootAccuracy;
        float spreadY = Random.Range(-1f, 1f) * shootAccuracy;
        float spreadZ = Random.Range(-1f, 1f) * shootAccuracy;
        Vector3 spread = new Vector3(spreadX, spreadY, spreadZ);

        // The ray starts 0.25 units ahead along lookPoint.forward.
        Ray actionRay = new Ray(transform.position +  wc.lookPoint.forward * 0.25f + spread, wc.lookPoint.forward);

        RaycastHit hit;
        
        // The OR of four layer bits, then inverted, makes the ray pass through those layers.
        int mask = ~((1 << LayerMask.NameToLayer("WorldBorder")) | (1 << LayerMask.NameToLayer("Ignore Raycast")) | (1 << LayerMask.NameToLayer("IslandBotShipBorder")) | (1 << LayerMask.NameToLayer("BotBorder")));
        if (Physics.Raycast(actionRay, out hit, actionDistance, mask)) 
        {
            Debug.DrawLine(actionRay.origin, hit.point, Color.red, 0.5f);
            print("Firearm hit" + hit.collider.name);
            if (hit.collider.tag == "Animal")
            {
                BotController botController = hit.transform.GetComponent<BotController>();
                if (!botController.isFriendly)
                {
                    // Damage is random between 80% and 100% of damage, e.g. 8 to 10 for damage 10.
                    botController.GetHit(Random.Range(damage * 0.8f, damage));
                    // The bar takes a 0–1 fraction, e.g. 30 of 100 health gives 0.3.
                    GameController.Instance.healthBarForResources.SetValue(botController.HealthCurrent / botController.HealthMax, Color.red, false);
                    success = true;
                    if (blood == true)
                    {
                        // Blood is parented to the bot so it moves with it, placed at the hit
                        // point and turned toward pc.
                        Transform blood = Instantiate(wc.bloodPrefab, botController.transform).transform;
                        blood.transform.position = hit.point;
                        blood.transform.LookAt(pc.transform.position);
                    }
                }
            }else
            {
                if (flare == true)
                {
                    // A non-animal hit moves the single shared flare to the hit point.
                    wc.fireFlare.Show();
                    wc.fireFlare.transform.position = hit.point;
                }
            }
        }
        // The muzzle light shows on every shot, hit or miss.
        if (firelight != null)
            firelight.Show();

        return !success;
    }

    public override void UpdateInterface()
    {
        // For example "7/12": rounds left over clip size.
        wc.weaponReloadStats.text = bulletsInClip.ToString() + "/" + bulletsClipSize.ToString();
        wc.weaponDurabilityBar.fillAmount = durability / durabilityMax;
    }
}
