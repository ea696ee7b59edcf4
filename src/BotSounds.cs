/// <summary>
/// Three bot sound slots, matching the Attack, GetHit and Death sources BotPrefab makes.
/// </summary>
public enum BotSounds
{
    Attack,
    GetHit,
    Death
}
