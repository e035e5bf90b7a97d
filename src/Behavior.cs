/*
 * Base for AI behaviours. ExecuteBehavior is the per-tick entry point: it first keeps the sprite
 * upright, then handles an obstacle, or makes a random erratic turn, or runs BehaviorAction, and
 * after the last two it swims forward. StartBehavior shows the emoji and switches attacks on or
 * off. The default BehaviorAction sends each visible creature to a category handler, which
 * subclasses override. All state is read from and written to the CreatureAI on the same object,
 * and lastActionInterval serves as the time step.
 */
using UnityEngine;

namespace SolveTec {
    [RequireComponent(typeof(CreatureAI))]
    public abstract class Behavior : MonoBehaviour {
        /// <summary>
        /// Fetched in Awake; RequireComponent makes sure a CreatureAI is present on the same
        /// object.
        /// </summary>
        protected CreatureAI ai;
        public EffectEmoji emoji;

        public bool canAttack;

        [Range(0.0f, 100.0f)]
        public float erraticValue;
        [MinMaxRange(0f, 10f)]
        public MinMaxRange actionRangeInterval;
        /// <summary>
        /// While true, ExecuteBehavior does nothing at all.
        /// </summary>
        public bool isProcessing;
        /// <summary>
        /// Time step for each action: it is added to the stuck timer, passed to MoveForward and
        /// subtracted from the timers in subclasses.
        /// </summary>
        public float lastActionInterval = .01f;

        private void Awake() {
            ai = GetComponent<CreatureAI>();
        }

        protected void SwimForward() {
            CreatureAction.MoveForward(ai, lastActionInterval);
        }

        public virtual void ExecuteBehavior() {
            if (!isProcessing) {
                FixRotation();

                if (ai.HasObstacleInRange()) {
                    OnObstacleInRange();
                } else {
                    // For example, erraticValue 25.5 is greater than rolls 0 to 25, so 26 of 100
                    // ticks are erratic; 0 never is, and 100 always is.
                    if (erraticValue > Random.Range(0, 100)) {
                        OnErratic();
                        SwimForward();
                    } else {
                        BehaviorAction();
                        SwimForward();
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses call this first, then set their own timers.
        /// </summary>
        public virtual void StartBehavior() {
            emoji.StartEffect(ai.emojiPosition);

            ai.EnableAttacks(canAttack);
        }

        /// <summary>
        /// While an obstacle is in range, each call adds lastActionInterval to stuckTime, and the
        /// creature flips once stuckTime exceeds stuckDuration. For example, with a duration of 1
        /// and an interval of 0.25, the flip happens on the sixth call, because 1.0 is not greater
        /// than 1. The flip call does not swim.
        /// </summary>
        public virtual void OnObstacleInRange() {
            if (ai.stuckTime > ai.stuckDuration) {
                ai.stuckTime = 0;
                CreatureAction.FlipHorizontally(ai);
            } else {
                ai.stuckTime += lastActionInterval;

                if (ai.targetCreature != null) {
                    // A positive dot product means the target lies on the side the creature's up
                    // vector points to.
                    if (Vector3.Dot(ai.cTransform.up, ai.targetCreature.cTransform.position - ai.cTransform.position) > 0) {
                        CreatureAction.RotateForward(ai);
                    } else {
                        CreatureAction.RotateBackward(ai);
                    }
                } else {
                    CreatureAction.RotateForward(ai);
                }

                SwimForward();
            }
        }

        /// <summary>
        /// Makes the Y scale negative while the up vector points below horizontal and positive
        /// while it points above it. When up is exactly horizontal, neither branch changes
        /// anything.
        /// </summary>
        public virtual void FixRotation() {
            if (Vector3.Dot(ai.cTransform.up, Vector3.down) > 0) {
                if (ai.cTransform.localScale.y > 0) {
                    ai.cTransform.localScale = new Vector3(ai.cTransform.localScale.x, ai.cTransform.localScale.y * -1, ai.cTransform.localScale.z);
                }
            } else if (Vector3.Dot(ai.cTransform.up, Vector3.up) > 0) {
                if (ai.cTransform.localScale.y < 0) {
                    ai.cTransform.localScale = new Vector3(ai.cTransform.localScale.x, ai.cTransform.localScale.y * -1, ai.cTransform.localScale.z);
                }
            }
        }

        public virtual void OnErratic() {
            // Values 51 to 99 pass, which is 49 of 100, so a backward turn is slightly more likely
            // than a forward one.
            if (Random.Range(0, 100) > 50) {
                CreatureAction.RotateForward(ai);
            } else {
                CreatureAction.RotateBackward(ai);
            }
        }

        public virtual void OnHostileInVision(Creature target) {
            Debug.Log("OnHostileInVision not implemented - " + gameObject.name);
        }

        public virtual void OnNeutralInVision(Creature target) {
            Debug.Log("OnHostileInVision not implemented - " + gameObject.name);
        }

        public virtual void OnFreindlyInVision(Creature target) {
            Debug.Log("OnHostileInVision not implemented - " + gameObject.name);
        }

        public virtual void OnPlayerInVision(Creature target) {
            Debug.Log("OnPlayerInVision not implemented - " + gameObject.name);
        }

        /// <summary>
        /// Only creatures with cached set count. A player or hostile creature ends the scan through
        /// return, so only the first one is handled. Neutral and friendly creatures only break the
        /// switch, so the loop goes on. Without vision nothing happens.
        /// </summary>
        public virtual void BehaviorAction() {
            if (ai.hasVision) {
                foreach (var target in ai.GetVisibleTargets()) {
                    Creature creature = target.GetComponent<Creature>();

                    if (creature != null && creature.cached) {
                        switch (creature.behaviour) {
                            case CreatureBehaviour.Player:
                                OnPlayerInVision(creature);
                                return;
                            case CreatureBehaviour.Hostile:
                                OnHostileInVision(creature);
                                return;
                            case CreatureBehaviour.Neutral:
                                OnNeutralInVision(creature);
                                break;
                            case CreatureBehaviour.Freindly:
                                OnFreindlyInVision(creature);
                                break;
                        }
                    }
                }
            }
        }
    }
}
