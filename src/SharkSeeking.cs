/*
 * Shark chase: on start it plays a sound and sets a timer. Each tick it turns toward the target
 * and swims at it, and it returns to Idle when the timer runs out or the target is null. A
 * modifier worth turningBoost is put on rotateSpeed when the target is far away.
 */
using UnityEngine;

namespace SolveTec {
    public class SharkSeeking : Behavior {
        public AudioClip clip;
        public float duration;
        private float timeLeft;
        private Modifier modifier;
        public float turningDistance = 50;
        public int turningBoost = 50;

        /// <summary>
        /// Built once in Start, so later changes to turningBoost do not reach the modifier.
        /// </summary>
        private void Start() {
            modifier = new Modifier {
                value = turningBoost
            };
        }

        public void OnAttacked(Attack attack) {
            ai.SetState(CreatureState.Seeking, attack.creature);
        }

        public void OnDeath() {

        }

        public override void StartBehavior() {
            base.StartBehavior();

            SoundManager.PlayRandomSfx(clip);

            timeLeft = duration;
        }

        public override void BehaviorAction() {
            if (timeLeft <= 0) {
                ai.SetState(CreatureState.Idle);
                return;
            } else {
                if (ai.targetCreature != null) {
                    if (!ai.rotateSpeed.HasModifier()) {
                        // Converting to Vector2 means the distance uses only x and y.
                        if (Vector2.Distance(ai.cTransform.position, ai.targetCreature.cTransform.position) > turningDistance) {
                            ai.rotateSpeed.AddModifier(modifier);
                        }
                    } else {
                        if (ai.rotateSpeed.HasModifier()) {
                            ai.rotateSpeed.RemoveModifier(modifier);
                        }
                    }

                    CreatureAction.RotateToward(ai, ai.cTransform.position, ai.targetCreature.cTransform.position);
                    SwimForward();

                    // Counts down only on ticks that reach here with a target.
                    timeLeft -= lastActionInterval;
                } else {
                    ai.SetState(CreatureState.Idle);
                }
            }
        }
    }
}
