using UnityEngine;

public class WeaponsStrenght : MonoBehaviour
{
    private static WeaponsStrenght _instance;
    public WeaponController WC;
    public ScreenItem screenItem;
    bool isBreaking = false;
    float t = 0f;
    ItemType itcurrent;

    public float strenght = 10f;
    public float strenghtMax = 10f;

    /// <summary>
    /// Found by scene search on first use, then cached.
    /// </summary>
    public static WeaponsStrenght Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<WeaponsStrenght>();
            return _instance;
        }
    }

    public void Start()
    {
        if (WC == null)
            WC = GetComponentInParent<WeaponController>();
    }

    /// <summary>
    /// Wears the current weapon unless fists are held; at zero, breaking is scheduled one second
    /// later and further calls are ignored until then.
    /// </summary>
    public void Breaking(float damage)
    {
        if (isBreaking == false)
        {
            if (GameController.Instance.weaponController.currentWeaponType != ItemType.Fists)
            {
                Weapon current = WeaponController.Instance.currentWeapon;

                current.durability -= damage;
                if (current.durability <= 0f)
                {
                    current.isEnchanted = false;
                    itcurrent = current.itemType;
                    isBreaking = true;
                    t = 1f;
                }
            }
        }
    }

    public void UpdateScreenImage()
    {
    }

    /// <summary>
    /// Resets durability so the next item of this type starts full, then equips fists if it is in
    /// hand, consumes the item and logs the break.
    /// </summary>
    void BreakWeapon(ItemType it)
    {
        Weapon current = WeaponController.Instance.weapons.Find(w => w.itemType == it);
        current.durability = current.durabilityMax;
        if (WeaponController.Instance.currentWeaponType == it)
            GameController.Instance.Equip(ItemType.Fists);
        GameController.Instance.ConsumeItem(it);
        LootJournal.Instance.AddText(it.ToString() + " is broken", ItemsSetup.Instance.GetItemSprite(it));
        isBreaking = false;
    }

    public void Update()
    {
        // Counts down the second set in Breaking, then breaks the weapon that wore out.
        if(isBreaking == true)
        {
            t -= Time.deltaTime;
            if (t < 0f)
            {
                BreakWeapon(itcurrent);
            }
        }
    }
}
