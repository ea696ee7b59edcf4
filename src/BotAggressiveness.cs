/// <summary>
/// Behaviour kinds a bot is built with; the scene uses Calm, Aggressive and Weak.
/// </summary>
public enum BotAggressiveness
{
    Calm,
    Aggressive,
    Weak,
    Flee
}
