/*
 * Trigger area that wakes parked creatures: when it overlaps a SpawnPoint, it asks that point to
 * respawn its creature.
 */
using UnityEngine;

namespace SolveTec
{
    public class SpawnRange : MonoBehaviour
    {
        public void OnTriggerEnter2D(Collider2D collision)
        {
            // The SpawnPoint must sit on the colliding GameObject itself; any other collider is
            // ignored.
            var spawnPoint = collision.gameObject.GetComponent<SpawnPoint>();
            if (spawnPoint != null)
            {
                Debug.Log(spawnPoint);
                spawnPoint.SpawnAI();
            }

        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            var ai = collision.gameObject.GetComponent<CreatureAI>();
            if (ai != null)
            {
            }

        }

    }

}
