using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Effect that happens when the player gets scaled.
    /// </summary>
    public class ScaleEffect : Effect
    {
        /// <summary>
        /// Object that the gui is linked to
        /// </summary>
        public GameObject linkedObject;

        /// <summary>
        /// Same tracking as the emoji effect, driven in the physics step.
        /// </summary>
        private void FixedUpdate()
        {
            Track();
        }

        private void Track()
        {
            if (linkedObject != null)
            {
                transform.position = linkedObject.transform.position;
            }
        }

        /// <summary>
        /// This reads an EffectEmoji from the pooled object, so the pooled prefab must carry that
        /// component.
        /// </summary>
        public virtual void StartEffect(GameObject linkedObject)
        {
            GameObject effectGameObject = GetPool().GetPooledObject();

            if (effectGameObject != null)
            {
                EffectEmoji e = effectGameObject.GetComponent<EffectEmoji>();

                e.linkedObject = linkedObject;
                e.pool = pool;

                effectGameObject.SetActive(true);
            }
        }
    }
}
