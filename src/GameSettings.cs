using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Game-wide settings: questScore is set in the scene, the rest is kept across launches in
    /// PlayerPrefs.
    /// </summary>
    public class GameSettings : Singleton<GameSettings>
    {
        public int questScore;

        public string LastPlayedLevel
        {
            get { return PlayerPrefs.GetString("LastPlayedLevel", string.Empty); }
            set { PlayerPrefs.SetString("LastPlayedLevel", value); }
        }

        // 1 until the tutorial has been played to its end.
        public int ShowTutorial
        {
            get { return PlayerPrefs.GetInt("ShowTutorial", 1); }
            set { PlayerPrefs.SetInt("ShowTutorial", value); }
        }

        public int RetryLeft
        {
            get { return PlayerPrefs.GetInt("RetryLeft", 5); }
            set { PlayerPrefs.SetInt("RetryLeft", value); }
        }

        public int AdaptionsLeft
        {
            get { return PlayerPrefs.GetInt("AdaptionsLeft", 3); }
            set { PlayerPrefs.SetInt("AdaptionsLeft", value); }
        }
    }
}
