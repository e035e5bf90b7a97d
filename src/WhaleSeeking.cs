/*
 * Whale chase: on start it plays a sound, sets the Animator's Open flag, enables the sucking-force
 * object and starts a timer. Each tick it turns toward the target, swims, and pulls every visible
 * Rigidbody2D toward the sucking-force object. When the timer ends it returns to Idle, closes the
 * mouth and disables the force.
 */
using UnityEngine;

namespace SolveTec {
    public class WhaleSeeking : Behavior {
        public AudioClip clip;
        public float duration;
        private float timeLeft;

        public GameObject suckingForce;
        public float forcePower = 10;

        /// <summary>
        /// Fetched from the AI's object on the first StartBehavior and reused, so BehaviorAction
        /// needs StartBehavior to have run first.
        /// </summary>
        private Animator animator;

        public void OnAttacked(Attack attack) {
            ai.SetState(CreatureState.Seeking, attack.creature);
        }

        public override void StartBehavior() {
            base.StartBehavior();

            SoundManager.PlayRandomSfx(clip);

            if (animator == null) {
                animator = ai.GetComponent<Animator>();
            }

            animator.SetBool("Open", true);
            suckingForce.SetActive(true);

            timeLeft = duration;
        }

        /// <summary>
        /// Follows the base flow but has no SwimForward after the erratic turn or BehaviorAction,
        /// so only BehaviorAction itself swims.
        /// </summary>
        public override void ExecuteBehavior() {
            if (!isProcessing) {
                FixRotation();

                if (ai.HasObstacleInRange()) {
                    OnObstacleInRange();
                } else {
                    if (erraticValue > Random.Range(0, 100)) {
                        OnErratic();
                    } else {
                        BehaviorAction();
                    }
                }
            }
        }

        public override void BehaviorAction() {
            // Only this branch closes the mouth and disables the force object.
            if (timeLeft <= 0) {
                ai.SetState(CreatureState.Idle);
                animator.SetBool("Open", false);
                suckingForce.SetActive(false);
                return;
            } else {
                // Without vision or a target, nothing happens and the timer does not advance.
                if (ai.hasVision) {
                    if (ai.targetCreature != null) {
                        CreatureAction.RotateToward(ai, ai.cTransform.position, ai.targetCreature.cTransform.position);
                        SwimForward();

                        timeLeft -= lastActionInterval;

                        foreach (var target in ai.GetVisibleTargets()) {
                            Rigidbody2D body = target.GetComponent<Rigidbody2D>();

                            if (body != null) {
                                // The offset to the force object is scaled by a random factor
                                // between forcePower and forcePower times mass, so farther and
                                // heavier bodies are pulled harder. For example, forcePower 10,
                                // mass 2 and an offset of length 3 give a force between 30 and 60.
                                body.AddForce((suckingForce.transform.position - target.position) * Random.Range(forcePower, forcePower * body.mass));
                            }
                        }
                    }
                }
            }
        }
    }
}
