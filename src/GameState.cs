/// <summary>
/// Phases of a game: start, active, paused, game over, level completed.
/// </summary>
public enum GameState
{
    Start,
    Active,
    Paused,
    GameOver,
    LevelCompleted
}
