/*
 * Static movement and turning helpers that act on a Creature through its Rigidbody2D and
 * Transform. The four move methods push along the creature's local right or up axis, scaled by its
 * movement stat and its mass. RotateToward and RotateAway set angular velocity in proportion to
 * the wrapped angle still to turn. The flips rotate the transform directly, and TargetPrediction
 * extrapolates a position in a straight line.
 */
using DG.Tweening;
using UnityEngine;

namespace SolveTec
{
    /**
     * Actions available for a CreatureAI to execute
     **/
    public static class CreatureAction
    {

        #region Movement

        public static void MoveBackward(Creature creature)
        {
            // Scaling by mass gives the same acceleration for any body weight; the -1 pushes
            // opposite to the facing direction.
            creature.cRigidBody2D.AddForce(creature.cTransform.right * creature.movementSpeed.GetValue() * creature.cRigidBody2D.mass * -1);
        }

        public static void MoveForward(Creature creature, float speed = 0)
        {
            creature.cRigidBody2D.AddForce(creature.cTransform.right * creature.movementSpeed.GetValue() * creature.cRigidBody2D.mass);
            // Of the helpers here, only forward movement fires the "Swim" animator trigger, and it
            // fires on every push.
            creature.animator.SetTrigger("Swim");
        }

        public static void MoveUp(Creature creature)
        {
            creature.cRigidBody2D.AddForce(creature.cTransform.up * creature.movementSpeed.GetValue() * creature.cRigidBody2D.mass);
        }

        public static void MoveDown(Creature creature)
        {
            creature.cRigidBody2D.AddForce(creature.cTransform.up * creature.movementSpeed.GetValue() * creature.cRigidBody2D.mass * -1);
        }

        public static void RotateBackward(Creature creature)
        {
            // Each call adds to the current angular velocity rather than replacing it, so repeated
            // calls accumulate spin.
            creature.cRigidBody2D.angularVelocity -= creature.rotateSpeed.GetValue();
        }

        public static void RotateForward(Creature creature)
        {
            creature.cRigidBody2D.angularVelocity += creature.rotateSpeed.GetValue();
        }

        public static void LookAt(Creature creature, Vector3 target)
        {
            // Takes the angle of the direction from the creature's position to the target.
            Vector3 direction = target - creature.cTransform.position;
            // Atan2 gives the heading from the +x axis; for example, a target straight above gives
            // 90 degrees, so the creature's local right points at it.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            creature.cTransform.rotation = Quaternion.Euler(0, 0, angle);
        }

        public static void RotateToward(Creature creature, Vector3 fromPosition, Vector3 towardPosition)
        {
            Vector2 direction = towardPosition - fromPosition;
            var angle = Mathf.Atan2(direction.y, direction.x);
            var curRot = Mathf.Atan2(creature.cTransform.right.y, creature.cTransform.right.x);
            // Both angles are in radians here, and their difference can fall outside [-π, π).
            var deltaRot = angle - curRot;

            // These two wraps keep the turn on the short side. For example, angle 3.0 and curRot
            // -3.0 give 6.0, which becomes 6.0 - 2π ≈ -0.28, a small clockwise turn instead of
            // almost a full circle.
            if (deltaRot < -Mathf.PI)
            {
                deltaRot += 2 * Mathf.PI;
            }

            if (deltaRot >= Mathf.PI)
            {
                deltaRot -= 2 * Mathf.PI;
            }

            // The spin is proportional to the angle still to turn, so the rotation slows as the
            // creature lines up.
            creature.cRigidBody2D.angularVelocity = creature.rotateSpeed.GetValue() * deltaRot;
        }

        public static void RotateAway(Creature creature, Vector3 fromPosition, Vector3 awayPosition)
        {
            Vector2 direction = awayPosition - fromPosition;
            // Subtracting π aims the heading directly away from awayPosition. The result can drop
            // below -π, and the wraps below bring it back into range.
            var angle = Mathf.Atan2(direction.y, direction.x) - Mathf.PI;
            var curRot = Mathf.Atan2(creature.cTransform.right.y, creature.cTransform.right.x);
            var deltaRot = angle - curRot;

            if (deltaRot < -Mathf.PI)
                deltaRot += 2 * Mathf.PI;

            if (deltaRot >= Mathf.PI)
                deltaRot -= 2 * Mathf.PI;

            creature.cRigidBody2D.angularVelocity = creature.rotateSpeed.GetValue() * deltaRot;
        }


        #endregion

        #region Turn 

        public static void FlipHorizontally(Creature creature)
        {
            // A half turn about z reverses the facing direction.
            creature.cTransform.Rotate(new Vector3(0, 0, 180));

            if (creature.mouthIsOrigin)
            {
                // With the mouth as the origin, the creature tweens forward by half the mesh's
                // world width over 1 second.
                creature.cTransform.DOMove(creature.cTransform.position + creature.cTransform.right * creature.cSkinnedMeshRenderer.bounds.extents.x, 1);
            }
        }

        public static void FlipVertically(Creature creature)
        {
            // A half turn about x mirrors the creature vertically.
            creature.cTransform.Rotate(new Vector3(180, 0));
        }
        #endregion

        #region Utility

        public static Vector3 TargetPrediction(Transform transform, Vector2 velocity, float predictionTime)
        {
            // Predicted offset is velocity * predictionTime, with predictionTime in seconds; z is
            // dropped.
            return new Vector2(transform.position.x, transform.position.y) + velocity * predictionTime;
        }


        #endregion

    }
}
