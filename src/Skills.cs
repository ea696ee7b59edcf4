/// <summary>
/// Four skills numbered 0 to 3, with Lumbering as the default.
/// </summary>
public enum Skills
{
    Lumbering,
    Mining,
    Hunting,
    Clothier
}
