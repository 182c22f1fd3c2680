/// <summary>
/// Enum recording whether control comes from the player or from the demo.
/// </summary>
public enum ControlledBy
{
    ByPlayer,
    ByDemo
}
