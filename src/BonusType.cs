/// <summary>
/// Two-valued enum that tells an anchor bonus apart from a ship bonus.
/// </summary>
public enum BonusType
{
    Anchor,
    Ship
}
