/*
 * Idle fish that decides when to change state. It flees from heavier hostile creatures and
 * players, seeks friendly creatures and players of equal or lower mass, and turns away from or
 * toward neutral creatures by mass. An attack always makes it flee from the attacker.
 */
using UnityEngine;

namespace SolveTec {
    public class FishIdle : Behavior {
        /// <summary>
        /// Flees from the creature that owns the attack, whatever its mass.
        /// </summary>
        public void OnAttacked(Attack attack) {
            ai.SetState(CreatureState.Fleeing, attack.creature);
        }

        public override void OnHostileInVision(Creature targetCreature) {
            // Only a strictly lighter fish flees; at equal mass it stays idle.
            if (ai.cRigidBody2D.mass < targetCreature.cRigidBody2D.mass) {
                ai.SetState(CreatureState.Fleeing, targetCreature);
            }
        }

        public override void OnNeutralInVision(Creature target) {
            if (ai.cRigidBody2D.mass < target.cRigidBody2D.mass) {
                CreatureAction.RotateAway(ai, ai.cTransform.position, target.cTransform.position);
            } else {
                CreatureAction.RotateToward(ai, ai.cTransform.position, target.cTransform.position);
            }

            // Passes 0 instead of lastActionInterval. Because a neutral creature does not end the
            // scan, later targets are still handled.
            CreatureAction.MoveForward(ai, 0f);
        }

        public override void OnFreindlyInVision(Creature targetCreature) {
            ai.SetState(CreatureState.Seeking, targetCreature);
        }

        public override void OnPlayerInVision(Creature targetCreature) {
            // Equal mass does not count as lighter, so the fish seeks the player.
            if (ai.cRigidBody2D.mass < targetCreature.cRigidBody2D.mass) {
                ai.SetState(CreatureState.Fleeing, targetCreature);
            } else {
                ai.SetState(CreatureState.Seeking, targetCreature);
            }
        }
    }
}
