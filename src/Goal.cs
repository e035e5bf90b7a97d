/*
 * Base for goals: setting GoalCompleted to true raises the static OnGoalCompleted with the stored
 * player, and does so again on each further true; setting false only clears the flag.
 */
using UnityEngine;

namespace SolveTec
{
    public abstract class Goal : MonoBehaviour
    {
        public delegate void GoalComplete(Player player);
        public static event GoalComplete OnGoalCompleted;
        
        public Player player;

        [SerializeField] private bool goalCompleted = false;
        
        public bool GoalCompleted
        {
            get { return goalCompleted; }
            set
            {
                goalCompleted = value;

                if (goalCompleted)
                {
                    if (OnGoalCompleted != null)
                        OnGoalCompleted(player);
                }
            }
        }
    }
}
