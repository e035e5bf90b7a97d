/*
 * Drives the level select screen. While enabled it listens to the map's static events and
 * remembers the key of the last selected level. Pressing select loads the scene named by that key,
 * so a level must be selected first.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Plugins.SmartLevelsMap.Scripts;
using System.Linq;

public class LevelSelectManager : MonoBehaviour
{
    public string selectedLevelKey;

    public UIElement confirmationPanel;

    public void Awake()
    {

    }

    #region Event Handlers
    /// <summary>
    /// Subscribe to some events.
    /// </summary>
    public void OnEnable()
    {
        Debug.Log("Subscribe to events.");


        // OnDisable removes both handlers, so the static events stop calling a disabled screen.
        LevelsMap.LevelSelected += this.OnLevelSelected;
        LevelsMap.LevelReached += this.OnLevelReached;
    }

    /// <summary>
    /// Unsubscribe from some events.
    /// </summary>
    public void OnDisable()
    {
        Debug.Log("Unsubscribe from events.");

        LevelsMap.LevelSelected -= this.OnLevelSelected;
        LevelsMap.LevelReached -= this.OnLevelReached;
    }

    private void OnLevelSelected(object sender, LevelReachedEventArgs e)
    {
        selectedLevelKey = e.MapLevel.level.levelKey;
    }

    /// <summary>
    /// Called when level is reached.
    /// </summary>
    private void OnLevelReached(object sender, LevelReachedEventArgs e)
    {
        Debug.Log(string.Format("Level {0} reached.", e.MapLevel.level.levelKey));
    }

    public void OnSelectButtonClick()
    {
        Debug.Log(selectedLevelKey);

        // The level key is used as the scene name. An empty key, or a level the map cannot find,
        // leads to a log message instead of a load.
        var mapLevel = LevelsMap.Instance.GetLevel(selectedLevelKey);
        if (mapLevel != null && !string.IsNullOrEmpty(mapLevel.level.levelKey))
            SceneManager.LoadScene(mapLevel.level.levelKey);
        else Debug.Log("Could not load MapLevel");
    }

    public void OnBackButtonClick()
    {
        SceneManager.LoadScene("Main Menu");
    }
    #endregion
}
