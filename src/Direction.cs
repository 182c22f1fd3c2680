/// <summary>
/// Eight movement directions, numbered in declaration order rather than in clockwise order.
/// </summary>
public enum Direction
{
    Right,
    Left,
    Up,
    UpRight,
    UpLeft,
    Down,
    DownRight,
    DownLeft    
}
