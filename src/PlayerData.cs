using UnityEngine;

/// <summary>
/// The player's stats: health, energy, warmth, money, experience and level, and the game state.
/// </summary>
public class PlayerData : MonoBehaviour
{
    public GameController.GameState gameState = GameController.GameState.Game;

    [Header("Stats")]
    public float healthCurrent = 100;
    public float healthMax = 100;
    public float energyCurrent = 100;
    public float energyMax = 100;
    public float warmCurrent = 100;
    public float warmMax = 100;
    [Tooltip("Multiplies warmth gained")]
    public float warmCoaf = 1;
    [Tooltip("Armour of the player's own, added to the clothes'")]
    public float armor = 0;
    public int bagSlots = 20;

    [Header("Progress")]
    public int scores;
    public int xp;
    public int level = 1;
    [Tooltip("Experience a level needs, times the level")]
    public int xpPerLevel = 100;

    [Header("State")]
    public bool nearFire;
    public RecipeList recList = RecipeList.None;

    public ClothController clothController;

    void Awake()
    {
        if (clothController == null)
            clothController = FindObjectOfType<ClothController>();
    }

    /// <summary>
    /// Damage (a negative value) is lessened by the armour when byArmor is set, wears the clothes
    /// when wearClothes is set, and is told to the ads counter. At 0 health the player is dead.
    /// </summary>
    public void ChangeHealth(float value, bool byArmor, bool wearClothes = true, string reason = "unknown")
    {
        if (value < 0)
        {
            if (byArmor)
                value *= Mathf.Max(0f, 1f - clothController.GetFullResistance() - armor);
            if (wearClothes)
                clothController.Hit();
            AdsCounter.Instance.ADSCounter("hurt");
        }

        healthCurrent = Mathf.Clamp(healthCurrent + value, 0, healthMax);
        if (healthCurrent <= 0 && gameState != GameController.GameState.Dead)
        {
            gameState = GameController.GameState.Dead;
            print("player is dead: " + reason);
        }
    }

    public void ChangeEnergy(float value)
    {
        energyCurrent = Mathf.Clamp(energyCurrent + value, 0, energyMax);
    }

    /// <summary>
    /// Cold (a negative value) is lessened by the clothes' cold resistance; warmth is scaled by
    /// warmCoaf.
    /// </summary>
    public void ChangeWarm(float value)
    {
        if (value < 0)
            value *= clothController.coldResistance;
        else
            value *= warmCoaf;
        warmCurrent = Mathf.Clamp(warmCurrent + value, 0, warmMax);
    }

    /// <summary>
    /// Raises (or, with negative values, lowers) the maxima; current values are kept within them.
    /// </summary>
    public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, float armor, int bagSlots)
    {
        healthMax += health;
        energyMax += energy;
        warmMax += warm;
        this.warmCoaf += warmCoaf;
        this.armor += armor;
        this.bagSlots += bagSlots;

        healthCurrent = Mathf.Min(healthCurrent, healthMax);
        energyCurrent = Mathf.Min(energyCurrent, energyMax);
        warmCurrent = Mathf.Min(warmCurrent, warmMax);
    }

    /// <summary>
    /// Level n needs n * xpPerLevel experience; what is left over counts toward the next.
    /// </summary>
    public void PlayerXPAdd(int value)
    {
        xp += value;
        while (xp >= level * xpPerLevel)
        {
            xp -= level * xpPerLevel;
            level++;
            print("level up: " + level);
        }
    }
}
