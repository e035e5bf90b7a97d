/*
 * Plays a pooled particle system at a given position, optionally under a parent. For orbs it can
 * also add an expanding DOTween spiral around the forward axis, which runs for 3 seconds on the
 * pooled copy's transform.
 */
using DG.Tweening;
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// general particle effects - used for orbs .
    /// </summary>
    public class EffectParticle : Effect
    {
        public void StartEffect(Vector3 effectPosition, Transform parent = null, bool spiral = false)
        {
            GameObject effectGameObject = GetPool(parent).GetPooledObject();

            effectGameObject.SetActive(true);

            effectGameObject.transform.position = effectPosition;

            ParticleSystem ps = effectGameObject.GetComponent<ParticleSystem>();

            ps.Play();

            //used for orbs
            if (spiral)
            {
                //do spiral animation
                effectGameObject.transform.DOSpiral(3f, Vector3.forward, SpiralMode.Expand, 1f, 10f);
            }
        }
    }
}
