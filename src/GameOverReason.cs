/// <summary>
/// Three ways a game can end: on the coast, on a barrel, or by a policeman.
/// </summary>
public enum GameOverReason
{
    CrashedOnCoast,
    CrashedOnBarrel,
    CatchedByPoliceman
}
