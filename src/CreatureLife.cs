/*
 * Creature health. On a hit that is not fatal, the creature is knocked away from the attack. On
 * death, the kill is credited to a Player attacker and the death effect plays toward whoever
 * struck. Destructible.TakeDamage decides which of the two paths runs.
 */
using UnityEngine;

namespace SolveTec
{
    [RequireComponent(typeof(Creature))]
    [RequireComponent(typeof(Rigidbody2D))]
    public class CreatureLife : Destructible
    {
        [HideInInspector]
        public Rigidbody2D cRigidbody2D;
        public int scorePoints;
        public Gradient orbGradient;
        public Gradient baseGradient;
        public EffectCreatureDeath creatureDeathEffect;
        public bool increasesSizeOnEaten = true;
        public float effectSize = 1;

        private void Awake()
        {
            cRigidbody2D = GetComponent<Rigidbody2D>();
            // DamageTaken reads cTransform to work out the knockback direction.
            cTransform = GetComponent<Transform>();

        }

        protected override void DamageTaken(Attack attack)
        {
            Vector2 attackDirection = (cTransform.position - attack.transform.position);
            // The impulse is 25 times the mass, so every creature gets the same velocity change of
            // 25 along the normalized direction away from the attack.
            cRigidbody2D.AddForce(attackDirection.normalized * cRigidbody2D.mass * 25, ForceMode2D.Impulse);
            OnAttacked?.Invoke(attack);
        }

        public override void Destroyed(Attack attack)
        {
            // A null attack returns before scoring, the effect and the base teardown, so the
            // object is not destroyed.
            if (attack == null) return;

            if (attack.creature != null && attack.creature is Player)
            {
                (attack.creature as Player).AddScore(this.scorePoints);
                // For a Player kill, the effect targets the player's transform; otherwise it
                // targets the attack object.
                creatureDeathEffect.StartEffect(this, attack.creature.cTransform);
            }
            else
                creatureDeathEffect.StartEffect(this, attack.cTransform);

            base.Destroyed(attack);
        }

    }

}
