/// <summary>
/// Index into a weapon's sounds.
/// </summary>
public enum WeaponSounds
{
    Action
}
