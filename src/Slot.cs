/// <summary>
/// Five slot values as written, numbered 0 to 4, with head as the default.
/// </summary>
public enum Slot
{
    head,
    lags,
    hand,
    steps,
    body
}
