/*
 * Each time the outro panel is enabled, fills its labels with the player's total time, available
 * gold and total stars from PlayerStats.
 */
using TMPro;
using UnityEngine;

namespace SolveTec
{
    public class OutroGUI : MonoBehaviour
    {
        public TextMeshProUGUI totalStars;
        public TextMeshProUGUI totalPoints;
        public TextMeshProUGUI totalTime;

        private void OnEnable()
        {
            totalTime.text = PlayerStats.GetTotalTime().FloatToFormattedTime();
            totalPoints.text = PlayerStats.GetAvailableGold().ToString();
            totalStars.text = PlayerStats.GetTotalStars().ToString();

            Debug.Log("HIT");
        }
    }
}
