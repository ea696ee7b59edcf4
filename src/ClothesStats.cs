/// <summary>
/// The stats of a wearable item: its slot, durability, resistances (warm and cold ones multiply,
/// damage ones add up) and what wearing it adds to the player's maxima.
/// </summary>
[System.Serializable]
public class ClothesStats : ItemStats
{
    public Slot slot;
    public float DurabilityMax = 1;
    public float warmResistance = 1;
    public float coldResistance = 1;
    public float damageResistance;
    public float AddHealth;
    public float AddEnergy;
    public float AddWarm;
    public float WarmCoaf;
    public int BagSlotAdd;
}
