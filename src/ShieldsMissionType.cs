/// <summary>
/// Mission variant enum where Normal has value zero and UsingShield has value one.
/// </summary>
public enum ShieldsMissionType
{
    Normal,
    UsingShield
}
