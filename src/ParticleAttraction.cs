using System.Collections.Generic;
using UnityEngine;

namespace SolveTec
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleAttraction : MonoBehaviour {
        public Transform target;
        private ParticleSystem system; // reference to shuriken particle system
        /// <summary>
        /// GetCollisionEvents fills this list, so it must exist before the first particle
        /// collision.
        /// </summary>
        public List<ParticleCollisionEvent> collisionEvents;

        public float speed = 100f;

        void Start()
        {
            collisionEvents = new List<ParticleCollisionEvent>();
        }

        // Update is called once per frame
        void Update () {
            // store reference to the particle system
            if (system == null)
            {
                // Looked up lazily, so a collision before the first Update would find system
                // unset.
                system = GetComponent<ParticleSystem>();
            }

            // if there's no target transform, stop and return
            if(target == null)
            {
                return;
            }

            //each frame, fill the static array with the current particles
            int num = system.GetParticles(particles);
            for (int i = 0; i < num; i++)
            {
                // for each particle, get the current instance
                ParticleSystem.Particle particle = particles[i];

                // move the particle toward the target
                float step = speed * Time.deltaTime;
                // Moves at a fixed speed that does not depend on frame rate and stops exactly on
                // the target without overshooting.
                particle.position = Vector3.MoveTowards(particle.position, target.position, step);

                // store the updated instance
                particles[i] = particle;
            }

            // update the shuriken system with new values
            system.SetParticles(particles, num);
        }

        void OnParticleCollision(GameObject other)
        {
            int numCollisionEvents = system.GetCollisionEvents(other, collisionEvents);
            Player player = other.GetComponent<Player>();
            if (player)
            {
                // Every particle hit on a Player adds one point: one per collision event of the
                // call.
                for (int i = 0; i < numCollisionEvents; i++)
                {
                    player.AddScore(1);
                }
            }
        }


        /// <summary>
        /// Using a static variable to avoid recreating the array each frame
        /// </summary>
        static private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];
    }
}
