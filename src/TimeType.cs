/// <summary>
/// Units of time: hour, minute and second, numbered 0 to 2.
/// </summary>
public enum TimeType
{
    Hour = 0,
    Minute = 1,
    Second = 2,
}
