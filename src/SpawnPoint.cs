/*
 * Marker kept where a CreatureAI was deactivated. When the marker becomes visible to a camera or
 * is reached by a SpawnRange, it reactivates the creature and runs its current behavior once. If
 * the creature no longer exists, the marker destroys itself.
 */
using DG.Tweening.Plugins;
using UnityEngine;

namespace SolveTec
{
    public class SpawnPoint : MonoBehaviour
    {
        public CreatureAI ai;
        public SpriteRenderer sr;

        private void OnBecameVisible()
        {
            this.SpawnAI();
        }

        public void SpawnAI()
        {
            if (ai == null) { Destroy(gameObject); return; }

            // Only an inactive creature is revived; reactivating it triggers its OnEnable, which
            // restarts its AI loop.
            if (!ai.gameObject.activeSelf)
            {
                ai.gameObject.SetActive(true);
                ai.activeBehavior.ExecuteBehavior();
            }
        }

    }
}
