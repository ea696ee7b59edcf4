/// <summary>
/// Bot kinds; BotPrefab makes Human bots drop bullets and every other kind drop wood.
/// </summary>
public enum BotType
{
    Fish,
    Animal,
    Human
}
