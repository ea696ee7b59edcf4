/// <summary>
/// Three ship sizes ordered Small, Medium, Large as 0, 1 and 2.
/// </summary>
public enum ShipSize
{
    Small,
    Medium,
    Large
}
