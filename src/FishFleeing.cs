/*
 * Flee behaviour: it turns away from the target and swims until its duration runs out, then
 * returns to Idle. It also goes Idle at once when the target is null.
 */
using UnityEngine;

namespace SolveTec {
    public class FishFleeing : Behavior {
        public float duration;
        private float timeLeft;

        public override void StartBehavior() {
            base.StartBehavior();

            timeLeft = duration;
        }

        /// <summary>
        /// timeLeft drops only on ticks that reach this method. For example, duration 3 with an
        /// interval of 0.5 lasts six calls, and the seventh call switches to Idle.
        /// </summary>
        public override void BehaviorAction() {
            if (timeLeft <= 0) {
                ai.SetState(CreatureState.Idle);
                return;
            } else {
                if (ai.targetCreature != null) {
                    CreatureAction.RotateAway(ai, ai.cTransform.position, ai.targetCreature.cTransform.position);
                    SwimForward();

                    timeLeft -= lastActionInterval;
                } else {
                    ai.SetState(CreatureState.Idle);
                }
            }
        }
    }
}
