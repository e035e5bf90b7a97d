/*
 * Player creature that tracks score, combo, size and size level, and broadcasts each change
 * through static events. AddScore opens or extends a two-second combo that adds up to 5 bonus
 * points per score. Reaching the next levelCaps entry grows the body and raises the size level,
 * which adds life and speed. Awake registers the player with the camera and applies the passive
 * stats from PlayerStats; while the player is enabled, a completed quest plays a star effect.
 */
using UnityEngine;
using DG.Tweening;

namespace SolveTec
{
    public class Player : Creature
    {
        public delegate void ScoreChanged(Player player);
        /// <summary>
        /// These events are static, so subscribers receive the player as an argument instead of
        /// holding a reference to it.
        /// </summary>
        public static event ScoreChanged OnScoreChanged;

        public delegate void SizeChanged(float addedSize, Player player);
        public static event SizeChanged OnSizeChanged;

        public delegate void SizeLevelChanged(Player player);
        public static event SizeLevelChanged OnSizeLevelChanged;

        [Header("Effects")]
        public EffectEmoji sizeLevelEffect;
        public EffectParticle starEffect;
        public AudioClip sizeLevelSFX;
        public AudioClip starSFX;

        [Header("Score")]
        [SerializeField]
        private int score;
        public int comboPoints = 0;
        public float comboTimeLeft;
        public bool isCombo = false;

        [Header("Size")]
        [SerializeField]
        private float size;

        private int sizeLevel;
        /// <summary>
        /// levelCaps[n] is the score needed to move up from size level n.
        /// </summary>
        public float[] levelCaps;
        public PlayerLife playerLife;
        public BiteAttack biteAttack;

        [Header("Passives")]
        public int sizeMultiplier = 25;
        public int speedMultiplier = 10;

        public override void Awake()
        {
            base.Awake();
            // playerLife must be set before LoadPassiveStats, which writes to it.
            this.playerLife = GetComponent<PlayerLife>();
            Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().AddCameraTarget(cTransform, 1, 1);
            LoadPassiveStats();

        }
        public void OnEnable()
        {
            Quest.OnQuestCompleted += PlayStarfishEffect;
        }

        public void OnDisable()
        {
            // Removing the handler keeps the static quest event from calling a disabled or
            // destroyed player.
            Quest.OnQuestCompleted -= PlayStarfishEffect;
        }


        public void PlayStarfishEffect(Quest q)
        {
            starEffect.StartEffect(cTransform.position, null, true);
            SoundManager.PlayRandomSfx(starSFX);
        }

        #region Score

        private System.Collections.IEnumerator StartCombo()
        {
            // Counts down in 0.1 s steps; each AddScore resets comboTimeLeft to 2, which keeps the
            // loop running.
            while (isCombo && comboTimeLeft > 0)
            {
                comboTimeLeft -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            isCombo = false;
            comboPoints = 0;
        }

        public void AddScore(int addedScore)
        {
            // Every score restarts the two-second combo window.
            comboTimeLeft = 2;

            if (!isCombo)
            {
                isCombo = true;
                StartCoroutine(StartCombo());
                EffectManager.Instance.labelEffect.StartEffect($"{addedScore}", cTransform.position, EffectManager.Instance.goldIcon);
            }
            else
            {
                // The bonus is 0 for the first score of a combo, then +1, +2 and so on, capped at
                // +5.
                if (comboPoints < 5)
                    comboPoints += 1;

                EffectManager.Instance.labelEffect.StartEffect($"{addedScore}<size=70%>+{comboPoints}</size>", cTransform.position, EffectManager.Instance.goldIcon);
            }

            // For example, the third score in a combo worth 10 adds 10 + 2 = 12.
            score += addedScore + comboPoints;
            OnScoreChanged?.Invoke(this);
            // Only one cap is checked per call, so a gain that passes two caps levels up once, and
            // the next AddScore can level up again.
            if (levelCaps != null && this.sizeLevel < levelCaps.Length && score >= levelCaps[this.sizeLevel])
            {
                this.AddSize(this.sizeMultiplier);
                this.ChangeSizeLevel(sizeLevel + 1);
            }
        }

        public int GetScore()
        {
            return this.score;
        }
        #endregion

        #region Size
        public void AddSize(float addedSize)
        {

            // Adds addedSize/100 to the scale's magnitude; for example, 25 adds 0.25. The signs
            // are restored below so a flipped player stays flipped, and z becomes 0.
            float x = Mathf.Abs(cTransform.localScale.x) + (addedSize / 100);
            float y = Mathf.Abs(cTransform.localScale.y) + (addedSize / 100);
            // size records the absolute x scale after growth.
            this.size = x;

            if (cTransform.localScale.x < 0)
                x *= -1;

            if (cTransform.localScale.y < 0)
                y *= -1;

            // Listeners run before the new scale is applied, so they still see the old localScale.
            OnSizeChanged?.Invoke(addedSize, this);
            cTransform.localScale = new Vector3(x, y, 0);
        }

        public float GetSize()
        {
            return this.size;
        }

        #endregion

        #region Size Level

        public void ChangeSizeLevel(int newSizeLevel, bool noEffect = false)
        {
            this.sizeLevel = newSizeLevel;
            // This goes through PlayerLife.Life, which ignores values above MaxLife, so at full
            // life it has no effect.
            playerLife.Life += 1;

            // The movement speed increase changes the base value permanently, not through a
            // modifier.
            movementSpeed.AddValue(speedMultiplier);

            if (!noEffect)
            {
                this.sizeLevelEffect.StartEffect(gameObject);
                SoundManager.PlayRandomSfx(sizeLevelSFX);
                this.cTransform.DOShakeScale(1, 4, 10);
            }


            OnSizeLevelChanged?.Invoke(this);
        }

        public int GetSizeLevel()
        {
            return this.sizeLevel;
        }

        #endregion

        #region Passive Stats
        public void LoadPassiveStats()
        {
            // Each list entry applies once, so entries stack; for example, two "Life" entries
            // raise MaxLife by 2 and refill life.
            foreach (PassiveStat pStat in PlayerStats.PassiveStatList)
            {
                switch (pStat.type)
                {
                    case "Life":
                        this.playerLife.MaxLife += 1;
                        this.playerLife.Life = this.playerLife.MaxLife;
                        break;
                    case "Attack":
                        this.biteAttack.damage += 1;
                        break;
                    case "Speed":
                        this.movementSpeed.AddValue(speedMultiplier);
                        break;
                    case "Size":
                        this.AddSize(sizeMultiplier);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

    }


}
