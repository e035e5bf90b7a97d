/*
 * Base for pickups with an effect. When a collider with a Player component enters, it plays the
 * effect at the pickup and a sound, then applies the subclass's GetPower. It also shows a "+
 * value" label rising from the player and deactivates itself.
 */
using UnityEngine;

namespace SolveTec
{
    public abstract class Powerup : MonoBehaviour
    {
        public EffectParticle collectEffect;
        public Sprite icon;
        public AudioClip soundEffect;
        public Player player;
        public int value;
        public float duration;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var player = collision.gameObject.GetComponent<Player>();

            if (player != null)
            {
                collectEffect.StartEffect(transform.position);
                SoundManager.PlaySingle(soundEffect);
                GetPower(player);
                Singleton<EffectManager>.Instance.labelEffect.StartEffect("+ " + value, player.cTransform.position, icon, EffectColor.White, 2, Direction.Up);
                gameObject.SetActive(false);
            }
        }

        public abstract void GetPower(Player player);
    }
}
