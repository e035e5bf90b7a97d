// Stand-in for the SmartLevelsMap plug-in's map: LevelsMap.Instance, GetLevel and the static LevelSelected and LevelReached events.
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Plugins.SmartLevelsMap.Scripts
{
    public class LevelsMap : MonoBehaviour
    {
        public static LevelsMap Instance;
        public static event EventHandler<LevelReachedEventArgs> LevelSelected;
        public static event EventHandler<LevelReachedEventArgs> LevelReached;

        void Awake()
        {
            Instance = this;
        }

        public MapLevel GetLevel(string levelKey)
        {
            return FindObjectsOfType<MapLevel>().FirstOrDefault(m => m.level.levelKey == levelKey);
        }

        internal static void OnLevelSelected(MapLevel mapLevel)
        {
            LevelSelected?.Invoke(Instance, new LevelReachedEventArgs(mapLevel));
        }

        internal static void OnLevelReached(MapLevel mapLevel)
        {
            LevelReached?.Invoke(Instance, new LevelReachedEventArgs(mapLevel));
        }
    }
}
