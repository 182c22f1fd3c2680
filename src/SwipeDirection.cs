/// <summary>
/// None is zero, so a default value means no swipe.
/// </summary>
public enum SwipeDirection
{
    None,
    Left,
    Right
}
