/*
 * A stone that damages the Destructibles it touches. A player contact does no damage; instead it
 * makes that player the attack's creature for later hits.
 */
using UnityEngine;

namespace SolveTec {
    [RequireComponent(typeof(Rigidbody2D))]
    public class StoneCollision : Attack {
        Rigidbody2D cRigidBody2D;

        private void Start() {
            cRigidBody2D = GetComponent<Rigidbody2D>();
        }

        void OnCollisionEnter2D(Collision2D collision) {
            foreach (var item in collision.contacts) {
                Player player = item.collider.gameObject.GetComponent<Player>();

                // Contacts are handled in order, so within one collision a player contact changes
                // creature for the contacts after it.
                if (player != null) {
                    creature = player;
                } else {
                    Destructible destructible = item.collider.gameObject.GetComponent<Destructible>();

                    if (destructible != null) {
                        DealDamage(destructible, item.point);
                    }
                }
            }
        }
    }
}
