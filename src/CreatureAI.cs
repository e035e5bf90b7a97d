using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// AI-driven creature that runs a timed behavior loop for its current state and sleeps when
    /// unseen.
    /// </summary>
    public class CreatureAI : Creature
    {

        [SerializeField]
        private CreatureState state = CreatureState.Idle;
        public List<Attack> attacks;

        [Header("AI Behavior")]
        public SpawnPoint spawnPoint;
        public GameObject emojiPosition;
        public Creature targetCreature; // this creature's target
        /// <summary>
        /// How far ahead a target's position is predicted.
        /// </summary>
        public float predictionTime; // how far away the creature can predict a target position
        public float stuckDuration;
        public float stuckTime;
        /// <summary>
        /// When true, an idle creature that is off camera disables itself and hands its position to
        /// its spawn point.
        /// </summary>
        public bool deActivateCreature = true; // deactivates the creature when it's off camera and is in idle state
        public Behavior activeBehavior;
        public Behavior seekingBehavior;
        public Behavior idleBehavior;
        public Behavior fleeingBehavior;

        private int targetMasks;
        private int platformMasks;

        [Header("Vision")]
        public bool hasVision = true;
        [Range(0, 100f)]
        public float viewRadius;
        [Range(0, 360f)]
        public float viewAngle;
        [Range(0, 100f)]
        public float obstacleRange;

        /// <summary>
        /// Masks must exist before any vision query, and the spawn point must exist before the
        /// first deactivation.
        /// </summary>
        public override void Awake()
        {
            InitCache();
            InitMasks();
            CreateSpawnPoint();
        }

        public void OnEnable()
        {
            // Restarts the behavior loop each time the object is re-enabled, since disabling stops
            // its coroutines.
            InitAI();
        }

        public void EnableAttacks(bool attackEnabled)
        {
            foreach (Attack a in attacks)
            {
                a.gameObject.SetActive(attackEnabled);
            }
        }

        #region Spawning 

        /// <summary>
        /// Copies only public instance fields; properties and private fields are left at their
        /// defaults.
        /// </summary>
        public T CopyComponent<T>(T original, GameObject destination) where T : Component
        {
            System.Type type = original.GetType();
            Component copy = destination.AddComponent(type);
            System.Reflection.FieldInfo[] fields = type.GetFields();
            foreach (System.Reflection.FieldInfo field in fields)
            {
                field.SetValue(copy, field.GetValue(original));
            }
            return copy as T;
        }

        // Create an spawn trigger point if one isn't specified
        public void CreateSpawnPoint()
        {
            // The generated point uses the creature's sprite at twice its scale with zero alpha,
            // so it is invisible but still triggers visibility callbacks.
            if (this.spawnPoint == null)
            {
                GameObject go = new GameObject();
                go.name = "SpawnPoint: " + gameObject.name;
                SpawnPoint sp = go.AddComponent<SpawnPoint>();
                sp.sr = go.AddComponent<SpriteRenderer>();
                sp.sr.sprite = cSpriteMeshInstace.spriteMesh.sprite;
                sp.ai = this;
                sp.transform.position = cTransform.position;
                sp.transform.localScale = cTransform.localScale * 2;
                sp.sr.color = new Color32(0, 0, 0, 0);

                // These Set calls write to local copies of the bounds structs, so the renderer's
                // bounds stay unchanged. The skinned mesh renderer is optional.
                if (this.cSkinnedMeshRenderer != null)
                {
                    var center = sp.sr.bounds.center;
                    center.Set(this.cSkinnedMeshRenderer.bounds.center.x, this.cSkinnedMeshRenderer.bounds.center.y, this.cSkinnedMeshRenderer.bounds.center.z);

                    var extents = sp.sr.bounds.extents;
                    extents.Set(this.cSkinnedMeshRenderer.bounds.extents.x, this.cSkinnedMeshRenderer.bounds.extents.y, this.cSkinnedMeshRenderer.bounds.extents.z);
                }

                this.spawnPoint = sp;
            }
        }

        #endregion

        #region Behavior

        public CreatureState GetState()
        {
            return this.state;
        }

        /**
        * Set the state of the creature.
        * This will execute the understanding behavior based of the state.
        **/
        public bool SetState(CreatureState newState, Creature target = null)
        {
            // Safety precaution -- if creature is not idle and doesn't have a target return false
            if (newState != CreatureState.Idle && target == null)
                return false;

            // Safety precaution -- if the state doesn't have a behavior attached return false
            if (this.GetStateBehavior(newState) == null)
                return false;

            // State, target and behavior are set before StartBehavior so the behavior sees the new
            // target.
            this.state = newState; // set the creature states
            this.targetCreature = target; // the target the creature is going to be fleeing or seeking out
            this.activeBehavior = this.GetStateBehavior(this.state); // set the creatures behavior
            this.activeBehavior.StartBehavior();
            return true;
        }

        // Returns a behavior script state maps to
        private Behavior GetStateBehavior(CreatureState state)
        {
            // Returns null when the mapped behavior is unassigned; only Seeking, Idle and Fleeing
            // are mapped.
            switch (state)
            {
                case CreatureState.Seeking:
                    if (this.seekingBehavior != null) return this.seekingBehavior;

                    Debug.Log("seekingBehavior is not set on - " + gameObject.name);
                    break;
                case CreatureState.Idle:
                    if (this.idleBehavior != null) return this.idleBehavior;
                    Debug.Log("idleBehavior is not set on - " + gameObject.name);
                    break;
                case CreatureState.Fleeing:
                    if (this.fleeingBehavior != null) return this.fleeingBehavior;
                    Debug.Log("fleeingBehavior is not set on - " + gameObject.name);
                    break;
            }
            Debug.Log("state is not mapped to behavior on - " + gameObject.name);
            return null;
        }

        private IEnumerator OnStateRoutine()
        {
            // The loop ends when the object is disabled or no behavior is set; InitAI starts it
            // again.
            while (gameObject.activeSelf && this.activeBehavior != null)
            {
                // Stores the random wait so the behavior can read how long it waited before this
                // step.
                this.activeBehavior.lastActionInterval = this.activeBehavior.actionRangeInterval.GetRandomValue();
                yield return new WaitForSeconds(this.activeBehavior.lastActionInterval);

                this.activeBehavior.ExecuteBehavior();

                if (this.cSkinnedMeshRenderer != null)
                {
                    // The spawn point is moved to the last position so the creature reappears
                    // where it left the screen.
                    if (!cSkinnedMeshRenderer.isVisible && state == CreatureState.Idle && deActivateCreature)
                    {
                        this.spawnPoint.transform.position = this.cTransform.position;
                        this.gameObject.SetActive(false);
                    }
                }

            }
        }


        // Start the state behavior
        public virtual void InitAI()
        {
            StartCoroutine(OnStateRoutine());
        }

        #endregion

        #region AI Vision

        // init the target masks once
        // init the platform masks once
        private void InitMasks()
        {
            this.targetMasks = LayerMask.GetMask("Player", "Creature", "Object");
            this.platformMasks = LayerMask.GetMask("Obstacle");
        }

        public List<Transform> GetVisibleTargets()
        {
            List<Transform> targets = new List<Transform>();
            // Search radius grows by twice the x scale, so larger creatures see farther.
            Collider2D[] targetsInRadius = Physics2D.OverlapCircleAll(cTransform.position, this.addScaleX(this.viewRadius), this.targetMasks);
            for (int i = 0; i < targetsInRadius.Length; i++)
            {
                Transform target = targetsInRadius[i].transform;
                Vector2 dirToTarget = (target.position - cTransform.position);
                // Half the view angle on each side of facing, e.g. 90 degrees covers 45 degrees
                // each way; the creature's own collider is not a target.
                if (target != cTransform && Vector2.Angle(cTransform.right, dirToTarget) < this.viewAngle / 2)
                {
                    float dstToTarget = Vector2.Distance(cTransform.position, target.position);
                    // Only targets with no obstacle on the straight line between them count.
                    if (!Physics2D.Raycast(cTransform.position, dirToTarget, dstToTarget, this.platformMasks))
                    {
                        targets.Add(target);
                    }
                }

            }
            return targets;
        }

        public bool HasObstacleInRange()
        {
            RaycastHit2D checkForObstacle = Physics2D.Raycast(this.cTransform.position, this.cTransform.right, this.addScaleX(this.obstacleRange), this.platformMasks);

            if (checkForObstacle.transform != null)
            {
                return true;
            }
            return false;
        }

        public float addScaleX(float value)
        {
            // Adds twice the x scale, e.g. 5 with scale 1.5 gives 8; a negative (flipped) scale
            // shrinks the result.
            return value + this.cTransform.localScale.x * 2;
        }

        public Vector2 DirFromAngle(float angleInDegrees, bool angleIsGlobal)
        {
            if (!angleIsGlobal)
            {
                // A local angle is measured from the creature's current z rotation.
                angleInDegrees += cTransform.eulerAngles.z;
            }
            return new Vector2(Mathf.Cos(angleInDegrees * Mathf.Deg2Rad), Mathf.Sin(angleInDegrees * Mathf.Deg2Rad));
        }

        #endregion

    }

}
