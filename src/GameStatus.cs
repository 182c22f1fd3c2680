/// <summary>
/// Six game states; None is declared last, so its underlying value is five.
/// </summary>
public enum GameStatus
{
    Demo,
    NotInGame,
    Preparation,
    Game,
    Police,
    None
}
