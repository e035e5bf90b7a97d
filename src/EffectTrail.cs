using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Trail Effect that is prefixed to the player e.g. silf speed / power ups
    /// </summary>
    public class EffectTrail : Effect
    {
        public void StartEffect(Transform parent, float duration)
        {
            GameObject effectGameObject = GetPool(parent).GetPooledObject();

            EffectTrail e = effectGameObject.GetComponent<EffectTrail>();

            // The duration is set before activation because OnEnable reads it to start the disable
            // timer.
            e.displayDuration = duration;

            // Placed at the origin of its pool parent, so it follows the transform that made the
            // pool.
            effectGameObject.transform.localPosition = Vector3.zero;

            effectGameObject.SetActive(true);
        }
    }
}
