/*
 * Chase behaviour: it turns toward the target and swims until its duration runs out, then drops
 * back to Idle. It also goes Idle at once when the target is null.
 */
using UnityEngine;

namespace SolveTec {
    public class FishSeeking : Behavior {
        public float duration;
        private float timeLeft;

        /// <summary>
        /// Being attacked sets Seeking again, with the attacker's creature as the target.
        /// </summary>
        public void OnAttacked(Attack attack) {
            ai.SetState(CreatureState.Seeking, attack.creature);
        }

        public override void StartBehavior() {
            base.StartBehavior();
            
            timeLeft = duration;
        }

        /// <summary>
        /// The timer only counts down on ticks that reach here with a target.
        /// </summary>
        public override void BehaviorAction() {
            if (timeLeft <= 0) {
                ai.SetState(CreatureState.Idle);
                return;
            } else {
                if (ai.targetCreature != null) {
                    CreatureAction.RotateToward(ai, ai.cTransform.position, ai.targetCreature.cTransform.position);
                    SwimForward();

                    timeLeft -= lastActionInterval;
                } else {
                    ai.SetState(CreatureState.Idle);
                }
            }
        }
    }
}
