/*
 * On a physical collision, damages each Destructible found on the contact colliders, using each
 * contact point as the hit position.
 */
using UnityEngine;

namespace SolveTec {
    public class CollisionAttack : Attack {
        void OnCollisionEnter2D(Collision2D collision) {
            // Several contacts on the same object lead to one DealDamage call per contact.
            foreach (var item in collision.contacts) {
                Destructible destructible = item.collider.gameObject.GetComponent<Destructible>();

                if (destructible != null) {
                    DealDamage(destructible, item.point);
                }
            }
        }
    }
}
