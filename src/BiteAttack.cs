/*
 * Bites creatures whose CreatureLife enters the trigger, dealing damage at this attack's position
 * and playing the Attack animation. When sizeDoesMatter is set, a bite lands only if the biter is
 * strictly heavier.
 */
using UnityEngine;

namespace SolveTec {
    public class BiteAttack : Attack {
        public Rigidbody2D body;
        public bool sizeDoesMatter = true;

        void OnTriggerEnter2D(Collider2D collision) {
            CreatureLife creatureLife = collision.gameObject.GetComponent<CreatureLife>();

            if (creatureLife != null) {
                if (sizeDoesMatter) {
                    // Equal masses do not bite; for example, 2 against 2 fails.
                    if (body.mass > creatureLife.cRigidbody2D.mass) {
                        DealDamage(creatureLife, cTransform.position);
                        creature.animator.SetTrigger("Attack");
                    }
                } else {
                    DealDamage(creatureLife, cTransform.position);
                    creature.animator.SetTrigger("Attack");
                }
            }
        }
    }
}
