using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the player's weapons and the one in hand, and the HUD and scene parts weapons use.
/// </summary>
public class WeaponController : MonoBehaviour
{
    private static WeaponController _instance;
    public static WeaponController Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<WeaponController>();
            return _instance;
        }
    }

    public List<Weapon> weapons = new List<Weapon>();
    public Weapon currentWeapon;
    public ItemType currentWeaponType = ItemType.Fists;

    [Header("HUD")]
    public Text weaponReloadStats;
    public Text weaponPercentText;
    public Image weaponDurabilityBar;

    [Header("References")]
    public Transform lookPoint;
    public GameObject bloodPrefab;
    public WeaponFlash fireFlare;
    public WeaponTrigger trigger;
    public Animator handAnimator;
    public GameObject gunWeaponContainer;

    /// <summary>
    /// Every weapon, with the parts under it (a pair's pistols), is initialised and hidden; then
    /// currentWeaponType is taken in hand.
    /// </summary>
    void Start()
    {
        foreach (Weapon w in weapons)
        {
            foreach (Weapon part in w.GetComponentsInChildren<Weapon>())
                part.Init();
            Show(w, false);
        }
        ChangeWeaponTo(currentWeaponType);
    }

    /// <summary>
    /// The weapon in hand is deselected and hidden, the one of that type shown and selected. A
    /// type with no weapon leaves the hand as it is.
    /// </summary>
    public void ChangeWeaponTo(ItemType type)
    {
        Weapon next = weapons.Find(w => w.itemType == type);
        if (next == null)
        {
            print("no weapon for " + type);
            return;
        }

        if (currentWeapon != null)
        {
            currentWeapon.Deselect();
            Show(currentWeapon, false);
        }
        currentWeapon = next;
        currentWeaponType = type;
        weaponReloadStats.text = string.Empty;
        weaponPercentText.text = string.Empty;
        Show(next, true);
        next.Select();
    }

    /// <summary>
    /// The attack button's call.
    /// </summary>
    public void Attack()
    {
        currentWeapon.TryAction();
    }

    /// <summary>
    /// Hides or shows a weapon by its renderers; it stays active, so a reload or a heal it has
    /// started goes on after it is put away.
    /// </summary>
    void Show(Weapon w, bool show)
    {
        foreach (Renderer r in w.GetComponentsInChildren<Renderer>())
            r.enabled = show;
    }
}
