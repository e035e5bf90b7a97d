/*
 * Labels the quest header with the current level key at start and provides UpdateTime to write a
 * raw float time into the timer text.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace SolveTec
{
    public class QuestHeaderGUI : MonoBehaviour
    {
        public TextMeshProUGUI headerText;
        public TextMeshProUGUI timerText;

        void Start()
        {
            if (headerText.text != null)
            {
                headerText.text = LevelManager.Instance.level.levelKey;
            }
            else
            {
                Debug.Log("Quest Header is null");
            }
        }

        public void UpdateTime(float time)
        {
            timerText.text = time.ToString();
        }
    }
}
