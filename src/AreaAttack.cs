/*
 * Damages any Destructible that enters this trigger, using the attack's own position as the hit
 * point, and fires the owner's Attack animation.
 */
using UnityEngine;

namespace SolveTec {
    public class AreaAttack : Attack {
        void OnTriggerEnter2D(Collider2D collision) {
            Destructible destructible = collision.gameObject.GetComponent<Destructible>();

            if (destructible != null) {
                DealDamage(destructible, transform.position);
                creature.animator.SetTrigger("Attack");
            }
        }
    }
}
