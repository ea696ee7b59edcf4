/// <summary>
/// Three ship kinds, Royal, Pirate and Dead, numbered 0 to 2.
/// </summary>
public enum ShipType
{
    Royal,
    Pirate,
    Dead
}
