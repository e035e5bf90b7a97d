/*
 * Base for anything that can be damaged. It holds life, an armor gate and a short window in which
 * further hits are refused. TakeDamage accepts a hit only outside that window, when isDamageable
 * is set, and when the attack type meets the armor (or armor is ignored). It then lowers life
 * through the virtual Life property and calls Destroyed at zero or below, or the subclass's
 * DamageTaken otherwise. Setting RecentlyDamaged to true starts a coroutine that clears the flag
 * after damageInterval.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace SolveTec
{
    [System.Serializable]
    public class AttackedEvent : UnityEvent<Attack> { }

    [System.Serializable]
    public class DestroyedEvent : UnityEvent<Destructible> { }

    [RequireComponent(typeof(Collider2D))]
    public abstract class Destructible : MonoBehaviour
    {

        [HideInInspector]
        public Transform cTransform;

        public AttackedEvent OnAttacked;
        public DestroyedEvent OnDestroyed;

        [SerializeField]
        protected int life;

        [SerializeField]
        private int maxLife;

        public ArmorType armorType;
        public AudioClip destroyedSfx;
        public Attack lastAttacker;
        private bool recentlyDamaged;

        public bool isDamageable = true;
        public float damageInterval = 0.2f;

        /// <summary>
        /// This is virtual so a subclass can filter writes; PlayerLife rejects values above
        /// MaxLife.
        /// </summary>
        public virtual int Life
        {
            get { return this.life; }
            set { this.life = value; }
        }

        public int MaxLife
        {
            get { return this.maxLife; }
            set { this.maxLife = value; }
        }

        public bool RecentlyDamaged
        {
            get { return this.recentlyDamaged; }
            set
            {
                this.recentlyDamaged = value;

                // Only the setter starts the reset coroutine. The coroutine writes the field
                // directly, so clearing the flag does not start another one.
                if (recentlyDamaged)
                    StartCoroutine(this.onDamageRoutine());
            }
        }

        private void Awake()
        {
            cTransform = GetComponent<Transform>();


        }

        protected virtual IEnumerator onDamageRoutine()
        {
            yield return new WaitForSeconds(this.damageInterval);
            this.recentlyDamaged = false;
        }

        #region Damage

        public virtual bool TakeDamage(Attack attack, bool ignoreArmor = false)
        {
            // if already damaged or is not damageable 
            if (RecentlyDamaged == false && this.isDamageable && (attack.attackType >= armorType || ignoreArmor))
            {
                // The flag is set before life changes, so a second hit within damageInterval (0.2
                // s by default) is refused.
                this.RecentlyDamaged = true;
                // Going through Life lets overrides such as PlayerLife's filter the new value.
                this.Life -= attack.damage;
                lastAttacker = attack;
                if (Life <= 0)
                {
                    Destroyed(attack);
                }
                else
                {
                    DamageTaken(attack);
                }
                // This returns true for a killing hit as well as an ordinary one.
                return true;
            }
            return false;

        }

        protected abstract void DamageTaken(Attack attack);

        #endregion

        #region Death

        public virtual void Destroyed(Attack attack)
        {
            // The sound and the OnDestroyed listeners run before Destroy, which only takes effect
            // at the end of the frame.
            SoundManager.PlaySingle(destroyedSfx);
            OnDestroyed?.Invoke(this);
            Destroy(gameObject);
        }

        #endregion

    }

}
