/// <summary>
/// Settings and prefabs store this by integer, so add new values at the end.
/// </summary>
public enum Difficulty
{
    Easy,
    Normal,
    Hard
}
