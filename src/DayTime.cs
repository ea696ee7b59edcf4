/// <summary>
/// Three time-of-day values, Day, Night and Always, numbered 0 to 2.
/// </summary>
public enum DayTime
{
    Day,
    Night,
    Always
}
