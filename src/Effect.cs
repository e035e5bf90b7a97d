using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Base class for all effects
    /// </summary>
    public abstract class Effect : MonoBehaviour
    {
        // <summary>
        // Duration of the effect.
        // If 0, effect will never be disabled.
        // </summary>
        public float displayDuration;

        // <summary>
        // Name used for the effect pool
        // </summary>
        public string cgName;

        //<summary>
        //effect pool
        //</summary>
        public ObjectPooler pool;

        /// <summary>
        /// Deactivation is how an instance goes back to the pool, as the pool hands out inactive
        /// objects.
        /// </summary>
        public void StopEffect()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// used to create a pool if not defined yet
        /// </summary>
        public ObjectPooler GetPool(Transform parentTransform = null)
        {
            // The pool is made once and cached; the parent passed on later calls is ignored once
            // it exists.
            if (pool == null)
                pool = ObjectPooler.CreatePool(gameObject, cgName, parentTransform);
            
            return pool;
        }

        /// <summary>
        /// Runs each time the pool reactivates the object, so the timer restarts on every reuse.
        /// </summary>
        public virtual void OnEnable()
        {
            // A duration of exactly zero keeps the effect on until StopEffect or something else
            // turns it off.
            if (displayDuration != 0)
                StartCoroutine(SetDisable()); 
        }

        /// <summary>
        /// disables effect after duration is over
        /// </summary>
        IEnumerator SetDisable()
        {
            yield return new WaitForSeconds(displayDuration);

            gameObject.SetActive(false);
        }
    }
}
