/*
 * Shows the player's size level and progress toward the next level as a filled icon. A score
 * change refreshes the level number and tweens the fill to the share of the current band reached,
 * while pulsing the text size. A size-level change punches the icon and then empties the fill.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace SolveTec
{
    public class SizeGUI : MonoBehaviour
    {
        public TextMeshProUGUI sizeText;
        public Image sizeIcon;

        void Start()
        {
        
        }

        void OnEnable()
        {
            Player.OnScoreChanged += UpdateFillIcon;
            Player.OnSizeLevelChanged += LevelUpEffect;
        }

        void OnDisable()
        {
            Player.OnScoreChanged -= UpdateFillIcon;
            Player.OnSizeLevelChanged -= LevelUpEffect;
        }

        public void LevelUpEffect(Player player)
        {
            Sequence s = DOTween.Sequence();
            s.Append(sizeIcon.rectTransform.DOPunchScale(new Vector3(1.5f, 1.5f, 1.5f), 1f, 10, 2f)).Append(sizeIcon.DOFillAmount(0, 0.3f));
            sizeText.text = player.GetSizeLevel().ToString();
        }

        public void UpdateFillIcon(Player player)
        {
            SizeLevelChanged(player.GetSizeLevel());
            Sequence s = DOTween.Sequence();
            s.Insert(0, sizeText.DOFontSize(40, 0.2f)).Insert(0, sizeIcon.DOFillAmount(CalculateFill(player), 0.3f)).Append(sizeText.DOFontSize(30, 0.3f));
        }

        /// <summary>
        /// Measures progress within the current band between level caps. With caps 100 and 250 at
        /// level 1, a score of 175 gives (175 - 100) / (250 - 100) = 0.5. At level 0 the band
        /// starts at zero, so a score of 40 against a cap of 100 gives 0.4.
        /// </summary>
        private float CalculateFill(Player player)
        {
            float cap = 0;
            float score = 0;

            if (player.GetSizeLevel() == 0)
            {
                score = player.GetScore();
                cap = player.levelCaps[player.GetSizeLevel()];
            }
            else
            {
                score = player.GetScore() - player.levelCaps[player.GetSizeLevel() - 1];
                cap = player.levelCaps[player.GetSizeLevel()] - player.levelCaps[player.GetSizeLevel() - 1];
            }

            return score / cap;
        }

        public void SizeLevelChanged(int newSizeLevel)
        {
            sizeText.text = newSizeLevel.ToString();
        }

    }
}
