/*
 * Keeps a score label in step with the player: while enabled, every OnScoreChanged event rewrites
 * the text with the player's current score.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using DoozyUI;

namespace SolveTec
{
    public class ScoreGUI : MonoBehaviour
    {
        public TextMeshProUGUI scoreText;

        void OnEnable()
        {
            Player.OnScoreChanged += UpdateScore;
        }

        void OnDisable()
        {
            Player.OnScoreChanged -= UpdateScore;
        }

        public void UpdateScore(Player player)
        {
            scoreText.text = player.GetScore().ToString();
        }
    }
}
