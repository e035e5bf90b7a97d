/*
 * Timed mine. Contact from an Attack collider starts a one-second countdown when the attacker is a
 * Player. Each tick removes one life, flashes the sprite red and shows the remaining count. At
 * zero it explodes once: it damages and knocks back the player, destroys every other Destructible
 * in range, and asks its parent spawner, if any, for a new mine. The Player who set it off is
 * credited through lastAttacker; otherwise the mine's own attack is used.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace SolveTec
{
    public class MineLife : Destructible
    {
        public SpriteRenderer spriteRenderer;
        public EffectParticle explosionEffect;
        public EffectLabel timerEffect;
        public Attack attack;
        public AudioClip timerClip;
        public AudioClip explosionClip;
        public AudioSource audioSource;
        public MineSpawner spawner;
        public float explosionRadius = 10;
        public float force = 10;

        private bool isTicking;
        private bool isDestroyed;

        #region Collision
        public void Start()
        {
            // The spawner is looked up only through the direct parent; a mine with no parent has
            // no spawner.
            if (this.cTransform.parent != null)
            {
                spawner = this.cTransform.parent.GetComponent<MineSpawner>();
            }
        }
        public void OnTriggerEnter2D(Collider2D collision)
        {
            var attack = collision.gameObject.GetComponent<Attack>();

            // The RecentlyDamaged window limits contact handling to once per damageInterval.
            if (attack != null && !RecentlyDamaged)
            {
                RecentlyDamaged = true;
                // This calls DamageTaken directly instead of TakeDamage, so contact never lowers
                // life or checks armor; only the timer does.
                DamageTaken(attack);
                // Plays the attack animation on the creature that touched the mine.
                attack.creature.animator.SetTrigger("Attack");
            }

        }
        #endregion  

        #region Damage
        public override void Destroyed(Attack attack)
        {
            // isDestroyed makes the explosion run once even if Destroyed is reached again before
            // the object is gone.
            if (!isDestroyed)
            {
                isDestroyed = true;
                explosionEffect.StartEffect(cTransform.position, null);
                ExplosionForce();
                SoundManager.PlayRandomSfx(explosionClip);
                if (spawner != null)
                {
                    spawner.SpawnMine();
                }
                

                Destroy(gameObject);
            }
        }

        public void ExplosionForce()
        {
            // The layers include Obstacle, so obstacles with a Destructible in range are also
            // destroyed.
            Collider2D[] targetsInRadius = Physics2D.OverlapCircleAll(cTransform.position, explosionRadius, LayerMask.GetMask("Player", "Creature", "Obstacle"));
            for (int i = 0; i < targetsInRadius.Length; i++)
            {
                var destructible = targetsInRadius[i].GetComponent<Destructible>();

                if (destructible != null)
                {
                    if (lastAttacker != null)
                    {
                        ExplosionDamage(destructible, lastAttacker);
                    }
                    else
                    {
                        ExplosionDamage(destructible, attack);
                    }
                }
            }
        }

        private void ExplosionDamage(Destructible destructible, Attack attacker)
        {
            // Only the player goes through TakeDamage, so its armor check and invulnerability
            // window still apply.
            if (destructible is PlayerLife)
            {
                destructible.TakeDamage(attacker);

                var rigidBody2D = destructible.GetComponent<Rigidbody2D>();
                if (rigidBody2D != null)
                {
                    // Add Force to Player
                    rigidBody2D.AddForce((destructible.cTransform.position - cTransform.position) * (force + rigidBody2D.mass), ForceMode2D.Impulse);
                }
            }
            else
            {
                // Any other Destructible is destroyed outright, regardless of its life, with the
                // kill credited to lastAttacker.
                destructible.Destroyed(lastAttacker);
            }
        }

        protected override void DamageTaken(Attack attack)
        {

            // Only Player attacks arm the timer, and isTicking keeps a single countdown running.
            if (attack.creature is Player)
            {
                lastAttacker = attack;
                if (!isTicking)
                {
                    StartCoroutine(StartTimer());
                    isTicking = true;
                }
            }

        }


        #endregion

        #region Timer

        private IEnumerator StartTimer()
        {
            // The loop runs once per second until the object is deactivated or destroyed.
            while (gameObject.activeSelf)
            {
                this.TimerTick(1);
                yield return new WaitForSeconds(1);
            }
        }

        private void TimerTick(int secondsReduced)
        {
            // With life 3, the first tick shows 2, the next shows 1, and the third explodes, about
            // 2 seconds after the first contact.
            Life -= secondsReduced;
            if (Life <= 0)
            {
                // ExplosionForce still credits lastAttacker when it is set.
                Destroyed(attack);
            }
            else
            {
                DamageEffect();
            }
        }
        #endregion

        #region Effect

        private void DamageEffect()
        {
            // The remaining life floats up as a red label.
            timerEffect.StartEffect(Life.ToString(), cTransform.position, null, EffectColor.Red, 2, Direction.Up);
            var sequence = DOTween.Sequence();
            // The sprite fades to red over 0.3 s, then back to white over 0.7 s.
            sequence
            .Insert(0, spriteRenderer.DOColor(Color.red, 0.3f))
           .Append(spriteRenderer.DOColor(Color.white, 0.7f))
            .SetEase(Ease.InSine);
            sequence.Play();
            audioSource.PlayOneShot(timerClip);
        }

        #endregion


    }


}
