using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Keeps a level locked until enough stars are collected over all levels.
    /// </summary>
    [System.Serializable]
    public class StarLock
    {
        public int starsRequired;
        public EffectParticle unlockEffect;
        public bool isLocked;
        public AudioClip unlockClip;
    }
}
