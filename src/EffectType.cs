/// <summary>
/// Seven effect kinds, including a separate destroy effect for each of three barrel levels.
/// </summary>
public enum EffectType
{
    SawDust,
    Sparks,
    UserClickOnWater,
    UserClickOnBarrel,
    EasyBarrelDestroy,
    NormalBarrelDestroy,
    HardBarrelDestroy
}
