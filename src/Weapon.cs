using UnityEngine;

/// <summary>
/// Base of every weapon and tool in the player's hand. TryAction runs BeforeAction and Action;
/// Action does the use (OnAction), wears the weapon (BreakWeapon), shows its state
/// (UpdateInterface) and ends with AfterAction.
/// </summary>
public class Weapon : MonoBehaviour
{
    [Header("Weapon")]
    public ItemType itemType;
    [Tooltip("Energy spent per use")]
    public float weight = 1;
    public float baseDamage = 1;
    public float damage = 10;
    [Tooltip("Share of baseDamage dealt against ArmorClassW")]
    public float damageCoefW = 1;
    [Tooltip("Share of baseDamage dealt against ArmorClassS")]
    public float damageCoefS = 1;
    public float actionDistance = 100;

    [Header("Durability")]
    public float durability = 100;
    public float durabilityMax = 100;
    public float durabilityOnUse = 1;
    public bool isEnchanted;

    [Header("References")]
    public Animator weaponAnimator;
    [Tooltip("Clips by WeaponSounds, played on this object's AudioSource")]
    public AudioClip[] sounds = new AudioClip[0];

    [HideInInspector] public WeaponController wc;
    [HideInInspector] public PlayerController pc;
    [HideInInspector] public bool canFire = true;
    [HideInInspector] public bool isSelected;
    [HideInInspector] public bool successfulAttack;

    /// <summary>
    /// Called once by WeaponController at Start. A weapon with no Animator of its own plays its
    /// triggers on the hand's.
    /// </summary>
    public virtual void Init()
    {
        wc = WeaponController.Instance;
        pc = GameController.Instance.playerController;
        if (weaponAnimator == null)
            weaponAnimator = GetComponent<Animator>();
        if (weaponAnimator == null)
            weaponAnimator = wc.handAnimator;
    }

    public virtual void Select()
    {
        isSelected = true;
        UpdateInterface();
    }

    public virtual void Deselect()
    {
        isSelected = false;
    }

    /// <summary>
    /// The attack button's use; nothing happens while the weapon can't fire (a reload).
    /// </summary>
    public virtual void TryAction()
    {
        if (!canFire)
            return;
        BeforeAction();
        Action();
    }

    public virtual void BeforeAction()
    {
        weaponAnimator.SetTrigger("Action");
    }

    public virtual void Action()
    {
        successfulAttack = OnAction();
        BreakWeapon();
        UpdateInterface();
        AfterAction();
    }

    /// <summary>
    /// Hook for what follows a use (reloads); the base does nothing more.
    /// </summary>
    public virtual void AfterAction()
    {
    }

    /// <summary>
    /// The use itself; true when it did something. The base plays the sound.
    /// </summary>
    public virtual bool OnAction()
    {
        ActionSound();
        return true;
    }

    /// <summary>
    /// A charged use (a cast rod, a held arrow) is let go: the weapon acts once more.
    /// </summary>
    public virtual void Release()
    {
        TryAction();
    }

    public virtual void BreakWeapon()
    {
        WeaponsStrenght.Instance.Breaking(durabilityOnUse);
    }

    /// <summary>
    /// Shows the durability as a rounded-up percent and as the bar's fill.
    /// </summary>
    public virtual void UpdateInterface()
    {
        float part = durability / durabilityMax;
        wc.weaponPercentText.text = Mathf.CeilToInt(100f * part).ToString() + "%";
        wc.weaponDurabilityBar.fillAmount = part;
    }

    protected virtual void ActionSound()
    {
        PlayActionSound(WeaponSounds.Action);
    }

    protected void PlayActionSound(WeaponSounds sound)
    {
        AudioSource source = GetComponent<AudioSource>();
        int i = (int)sound;
        if (source != null && i < sounds.Length)
        {
            source.clip = sounds[i];
            source.Play();
        }
    }
}
