/*
 * Marks a pickup that a Player collects by touching its trigger. Collect raises the static
 * OnCollected with the virtual collectable type and the player's position. It then plays the
 * effect at the pickup's own position and a sound, and deactivates the object so it cannot be
 * collected again.
 */
using UnityEngine;

namespace SolveTec
{
    public class Collectable : MonoBehaviour
    {
        public delegate void Collected(CollectableType type, Vector3 position);

        public static event Collected OnCollected;
        public CollectableType type;
        public EffectParticle collectEffect;
        public AudioClip soundEffect;

        public void Collect(Player player)
        {
            if (OnCollected != null)
                OnCollected(GetCollectableType(), player.cTransform.position);
            
            collectEffect.StartEffect(transform.position);
            SoundManager.PlaySingle(soundEffect);
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var player = collision.gameObject.GetComponent<Player>();

            if (player != null)
            {
                Collect(player);
            }
        }

        public virtual CollectableType GetCollectableType()
        {
            return type;
        }
    }
}
