/// <summary>
/// Enum choosing between two movement patterns: a circular path or up-and-down motion.
/// </summary>
public enum MovementType
{
    Circle,
    UpDown
}
