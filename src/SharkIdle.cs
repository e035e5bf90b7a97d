/*
 * Idle shark: it switches to Seeking on the first cached player it sees. When attacked, it seeks
 * an attacker that is a player and flees any other.
 */
using UnityEngine;

namespace SolveTec {
    public class SharkIdle : Behavior {
        public void OnAttacked(Attack attack) {
            if (attack.creature is Player) {
                ai.SetState(CreatureState.Seeking, attack.creature);
            } else {
                ai.SetState(CreatureState.Fleeing, attack.creature);
            }
        }

        /// <summary>
        /// This scan has no hasVision check, so targets are scanned even without vision, and every
        /// creature that is not a player is ignored.
        /// </summary>
        public override void BehaviorAction() {
            foreach (var target in ai.GetVisibleTargets()) {
                Creature creature = target.GetComponent<Creature>();

                if (creature != null && creature.cached) {
                    switch (creature.behaviour) {
                        case CreatureBehaviour.Player:
                            OnPlayerInVision(creature);
                            return;
                    }
                }
            }
        }

        public override void OnPlayerInVision(Creature targetCreature) {
            ai.SetState(CreatureState.Seeking, targetCreature);
        }
    }
}
