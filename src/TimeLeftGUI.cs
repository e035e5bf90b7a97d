/*
 * Shows the level's remaining time and, below timeAlertStart seconds, flashes it with a sound on
 * every update until the level is completed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;

namespace SolveTec
{
    public class TimeLeftGUI : MonoBehaviour
    {
        public AudioClip timeClip;
        public TextMeshProUGUI timeText;
        public float timeAlertStart = 15f;

        void OnEnable()
        {
            LevelManager.OnLevelTimeChanged += UpdateTime;
            LevelManager.OnTimerTick += UpdateTime;
        }

        void OnDisable()
        {
            LevelManager.OnLevelTimeChanged -= UpdateTime;
            LevelManager.OnTimerTick -= UpdateTime;
        }

        /// <summary>
        /// Both timer events call this method; the passed time is ignored and the remaining time is
        /// read from LevelManager, formatted to at least two digits with rounding, so 7.6 shows as
        /// 08.
        /// </summary>
        public void UpdateTime(float time)
        {
            timeText.text = string.Format("{0:00}", LevelManager.Instance.GetTimeLeft());

            if (LevelManager.Instance.GetTimeLeft() < timeAlertStart && GameManager.State != GameState.LevelCompleted)
            {
                PlayTimeSequence();
            }
            else if (timeText.color != Color.white)
            {
                timeText.color = Color.white;
            }
        }

        private void PlayTimeSequence()
        {
            SoundManager.PlaySingle(timeClip);
            Sequence s = DOTween.Sequence();
            // Each call builds a new sequence: right away the text grows to 40 and turns red, and
            // about one second later it shrinks to 30 and turns yellow. The else branch above
            // restores white once the alert no longer applies.
            s.Insert(0, timeText.DOFontSize(40, 0.2f)).Insert(0, timeText.DOColor(Color.red, 0.2f)).PrependInterval(0.01f);
            s.Insert(1, timeText.DOFontSize(30, 0.3f));
            s.Insert(1, timeText.DOColor(Color.yellow, 0.3f));
        }
    }
}
