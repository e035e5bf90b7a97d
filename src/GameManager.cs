/*
 * Holds the global game state and maps it to Time.timeScale. Setting State runs OnStateChange,
 * which sets timeScale to 0 for Paused and LevelCompleted and to 1 for Active and GameOver. Other
 * states leave it alone, and OnStateChanged is raised after the switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    public delegate void StateChanged (GameState state);
    public static event StateChanged OnStateChanged;
    static GameState state;
    
    public static GameState State
    {
        get { return state; }
        set
        {
            // The event is raised before the field is written, so a handler that reads State still
            // sees the previous state.
            OnStateChange(value);
            state = value;
        }
    }

    static void OnStateChange(GameState newState)
    {
        switch (newState)
        {
            case GameState.Active:
                OnGameActive();
                break;
            case GameState.Paused:
                OnGamePaused();
                break;
            case GameState.GameOver:
                OnGameOver();
                break;
            case GameState.LevelCompleted:
                OnLevelCompleted();
                break;
        }

        if (OnStateChanged != null)
        {
            OnStateChanged(newState);
        }
    }

    static void OnLevelCompleted()
    {
        PauseGame();
    }

    static void OnGameOver()
    {
        ContinueGame();
    }

    static void OnGamePaused()
    {
        PauseGame();
    }

    static void OnGameActive()
    {
        ContinueGame();
    }

    static void OnSuspense()
    {
        ContinueGame();
    }

    static void PauseGame()
    {
        Time.timeScale = 0;
    }

    static void ContinueGame()
    {
        Time.timeScale = 1;
    }

    public void RestartLevel()
    {
        // Reloads the active scene by its name.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
