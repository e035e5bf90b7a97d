/*
 * Base creature component: it holds the behaviour category and the movement and rotation stats. In
 * Awake it caches its Transform, Rigidbody2D and Animator, then sets cached so other code can tell
 * that this has happened.
 */
using UnityEngine;

namespace SolveTec {
    [RequireComponent(typeof(Rigidbody2D))]
    public class Creature : MonoBehaviour {
        [Header("Creature Detail")]
        public CreatureBehaviour behaviour;

        [Header("Movement")]
        public Stat movementSpeed;
        public Stat rotateSpeed;

        [HideInInspector]
        public Transform cTransform;
        [HideInInspector]
        public Rigidbody2D cRigidBody2D;

        public SkinnedMeshRenderer cSkinnedMeshRenderer;
        public Anima2D.SpriteMeshInstance cSpriteMeshInstace;

        public bool mouthIsOrigin;

        [HideInInspector]
        public bool cached;

        public Animator animator;

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or the cache stays empty.
        /// </summary>
        public virtual void Awake() {
            InitCache();
        }

        public void InitCache() {
            cTransform = GetComponent<Transform>();
            cRigidBody2D = GetComponent<Rigidbody2D>();
            // Replaces any Animator assigned in the Inspector with the one on this object.
            animator = GetComponent<Animator>();
            cached = true;
        }
    }
}
