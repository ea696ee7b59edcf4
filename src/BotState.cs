/// <summary>
/// The Animator reads the state as an int, so this order must match the controller.
/// </summary>
public enum BotState
{
    Idle,
    Walk,
    Run,
    Attack,
    Death
}
