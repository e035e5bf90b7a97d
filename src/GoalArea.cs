/*
 * Completes its goal when a Player-tagged collider with a Player component enters while the game
 * is Active. Otherwise it logs, including when only the state blocks it.
 */
using UnityEngine;

namespace SolveTec
{
    public class GoalArea : Goal
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.tag == "Player")
            {
                player = collision.GetComponent<Player>();

                if (player != null && GameManager.State == GameState.Active)
                {
                    GoalCompleted = true;
                }
                else
                {
                    Debug.Log("OnTriggerEnter2D: Player is null");
                }
            }
        }
    }
}
