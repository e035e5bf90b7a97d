/*
 * Counts whole seconds since level load into Progress while the quest is incomplete. It completes
 * when OnGoalCompleted fires and Progress is still within untilComplete.
 */
using UnityEngine;

namespace SolveTec {
    public class QuestTime : Quest {
        private float nextSecond = 1;

        void OnEnable() {
            Goal.OnGoalCompleted += CheckTime;
        }

        void OnDisable() {
            Goal.OnGoalCompleted -= CheckTime;
        }

        void Update() {
            // nextSecond moves by at most one per frame, so after a frame longer than a second,
            // Progress catches up one step per frame.
            if (Time.timeSinceLevelLoad >= nextSecond) {
                if (!IsCompleted) {
                    nextSecond += 1;
                    Progress += 1;
                }
            }
        }

        void CheckTime(Player player) {
            // Reaching the goal at exactly untilComplete still counts.
            if (Progress <= untilComplete) {
                CompleteQuest();
            }
        }

        public override string QuestObjective() {
            // For example, untilComplete 60 with Progress 45 gives "15 seconds left", and Progress
            // 61 gives "Time expired".
            if (untilComplete - Progress >= 0) {
                return string.Format("{0} seconds left", untilComplete - Progress);
            } else {
                return "Time expired";
            }
        }
    }
}
