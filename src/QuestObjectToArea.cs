/*
 * Completes when the key object enters this trigger and ignores every other collider.
 */
using UnityEngine;

namespace SolveTec {
    public class QuestObjectToArea : Quest {
        public GameObject key;

        void OnTriggerEnter2D(Collider2D collision) {
            if (collision.gameObject == key) {
                IsCompleted = true;
            }
        }
    }
}
