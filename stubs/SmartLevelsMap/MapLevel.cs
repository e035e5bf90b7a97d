// Stand-in for the SmartLevelsMap plug-in's level icon on the map: its Level, icon, name label and state, read back from the saved progress when the map starts; a click selects it unless it is locked.
using System.Linq;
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
        /// <summary>Shown with the level while it is locked, such as its unlock button.</summary>
        public GameObject LockedView;
        public bool IsLocked;

        /// <summary>Locked while the scene sets its star lock and no saved row for its key is star-unlocked.</summary>
        void Awake()
        {
            var saved = LocalRepository.Instance.SearchFor<LevelProgress>(p => p.levelKey == level.levelKey).ToList();
            bool isLocked = level.starLock.isLocked && !saved.Any(p => p.isStarUnlocked);
            if (!isLocked)
            {
                LevelIcon.sprite = level.spriteIcon;
                LevelIcon.color = Color.white;
                NameLabel.text = level.levelKey;
                NameLabel.color = Color.white;
            }
            UpdateState(saved.FirstOrDefault(), isLocked);
        }

        public void UpdateState(LevelProgress progress, bool isLocked)
        {
            IsLocked = isLocked;
            if (LockedView != null) LockedView.SetActive(isLocked);
            if (!isLocked) LevelsMap.OnLevelReached(this);
        }

        void OnMouseUpAsButton()
        {
            if (!IsLocked) LevelsMap.OnLevelSelected(this);
        }
    }
}
