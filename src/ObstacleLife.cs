/*
 * Obstacle health that ignores hits that are not fatal and, when destroyed, runs the base teardown
 * followed by a particle effect at its position.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SolveTec
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class ObstacleLife : Destructible
    {
        public EffectParticle obstacleDestroyedEffect;

        public override void Destroyed(Attack attack)
        {
            base.Destroyed(attack);
            // cTransform can still be read because Destroy only completes at the end of the frame.
            obstacleDestroyedEffect.StartEffect(cTransform.position, null);
        }

        protected override void DamageTaken(Attack attack)
        {
            return;
        }
    }


}
