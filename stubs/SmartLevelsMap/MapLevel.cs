// Stand-in for the SmartLevelsMap plug-in's level icon on the map: its Level, icon, name label and state; a click selects it.
using SolveTec;
using TMPro;
using UnityEngine;

namespace Assets.Plugins.SmartLevelsMap.Scripts
{
    public class MapLevel : MonoBehaviour
    {
        public Level level;
        public SpriteRenderer LevelIcon;
        public TextMeshPro NameLabel;
        public bool IsLocked;

        public void UpdateState(LevelProgress progress, bool isLocked)
        {
            IsLocked = isLocked;
            if (!isLocked) LevelsMap.OnLevelReached(this);
        }

        void OnMouseUpAsButton()
        {
            LevelsMap.OnLevelSelected(this);
        }
    }
}
