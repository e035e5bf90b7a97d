/*
 * Plays a pooled particle burst at a creature's position, shaped by that creature. The cloud
 * particle cap equals its score points, the spread radius equals its effect size, and both systems
 * take its gradient. The root system's particles are pulled toward the given target through
 * ParticleAttraction.
 */
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Particle effect for creature death
    /// </summary>
    public class EffectCreatureDeath : Effect
    {
        public ParticleSystem clouds;

        public ParticleSystem root;

        public void StartEffect(CreatureLife creature, Transform target)
        {
            // Settings go on the pooled copy fetched through GetComponent, not on this template.
            // The copy is activated only after it is configured.
            GameObject effectGameObject = GetPool().GetPooledObject();

            effectGameObject.transform.position = creature.cTransform.position;

            //gameComponents
            EffectCreatureDeath e = effectGameObject.GetComponent<EffectCreatureDeath>();

            ParticleSystem.MainModule cloudsMain = e.clouds.main;


            ParticleSystem.ShapeModule cloudsShape = e.clouds.shape;

            ParticleSystem.ColorOverLifetimeModule cloudsColor = e.clouds.colorOverLifetime;

            cloudsMain.maxParticles = creature.scorePoints;

            cloudsShape.radius = creature.effectSize;

            cloudsColor.color = creature.baseGradient;

            // root color
            ParticleSystem.ColorOverLifetimeModule rootColor = e.root.colorOverLifetime;

            rootColor.color = creature.baseGradient;

            // The orbs fly to the target.
            e.root.GetComponent<ParticleAttraction>().target = target;

            effectGameObject.SetActive(true);

            e.root.Play();
        }
    }
}
