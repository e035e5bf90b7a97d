/*
 * Holds inspector-assigned references to effect templates and label icons, reached through the
 * singleton instance. They are grouped into emojis, particle effects, orbs and labels. The class
 * has no behaviour of its own.
 */
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Manages the Effects across the levels / game
    /// </summary>
    public class EffectManager : Singleton<EffectManager>
    {
        #region Emojis
        [Header("Emojis")]
        public EffectEmoji emojiAngry;
        public EffectEmoji emojiCool;
        public EffectEmoji emojiCry;
        public EffectEmoji emojiDisappointed;
        public EffectEmoji emojiDrool;
        public EffectEmoji emojiHappy;
        public EffectEmoji emojiKiss;
        public EffectEmoji emojiSad;
        public EffectEmoji emojiShocked;
        public EffectEmoji emojiSick;
        public EffectEmoji emojiSilly;
        public EffectEmoji emojiSmile;
        #endregion

        #region Effects
        [Header("Effects")]
        public EffectParticle fishDeath;
        #endregion

        #region Orbs
        public EffectParticle orbCollect;
        public EffectParticle attackSmall;
        #endregion

        #region Effect Labels
        /// <summary>
        /// These icons sit beside the label template and match the sprite parameter of
        /// EffectLabel.StartEffect.
        /// </summary>
        [Header("Label")]
        public Sprite attackIcon;
        public Sprite goldIcon;
        public Sprite sizeIcon;

        public EffectLabel labelEffect;
        #endregion
    }
}
