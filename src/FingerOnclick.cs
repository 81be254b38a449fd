/// <summary>
/// Finger states for a click: up is 0 and down is 1.
/// </summary>
public enum FingerOnclick
{
    up = 0,
    down = 1,
}
