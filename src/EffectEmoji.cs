/*
 * Shows a pooled emoji that follows a given object. StartEffect gives a pooled copy the link and
 * this template's pool. On each physics step the copy moves to the linked object's position.
 */
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Shows the emojis for creatures
    /// </summary>
    public class EffectEmoji : Effect
    {
        /// <summary>
        /// Object that the gui is linked to
        /// </summary>
        public GameObject linkedObject;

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

        public virtual void StartEffect(GameObject linkedObject)
        {
            GameObject effectGameObject = GetPool().GetPooledObject();

            // Nothing is shown if the pool returns no object.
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
