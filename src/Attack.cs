/*
 * Base for attack components: it holds damage, attack type and hit feedback, and it applies a hit
 * to a Destructible, playing the effect and sound only when the target reports the damage as
 * taken.
 */
using UnityEngine;

namespace SolveTec {
    [RequireComponent(typeof(Collider2D))]
    public class Attack : MonoBehaviour {
        public Creature creature;
        [HideInInspector]
        public Transform cTransform;

        public int damage;
        public AttackType attackType;

        public EffectParticle attackHitEffect;
        public AudioClip[] attackHitSfx;

        protected virtual void Awake() {
            // Subclasses that override Awake must call base.Awake, or cTransform stays null for
            // code such as BiteAttack that reads it.
            cTransform = GetComponent<Transform>();
        }

        public virtual void DealDamage(Destructible destructible, Vector3 attackPosition) {
            // When TakeDamage returns false, the effect and sound are skipped.
            if (destructible.TakeDamage(this, false)) {
                attackHitEffect.StartEffect(attackPosition, null, false);
                SoundManager.PlayRandomSfx(attackHitSfx);
            }
        }
    }
}
