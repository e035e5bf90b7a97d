/*
 * Lets a child part find its owning Creature by searching up the hierarchy at Awake.
 */
using UnityEngine;

namespace SolveTec
{
    public class CreatureLimb : MonoBehaviour
    {
        public Creature creature;

        private void Awake()
        {
            creature = GetComponentInParent<Creature>();
        }
    }

}
