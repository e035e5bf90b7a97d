/*
 * Counts each Player.OnScoreChanged as one step of Progress. The quest completes and unsubscribes
 * once Progress divided by untilComplete reaches 1.
 */
using UnityEngine;

namespace SolveTec {
    public class QuestSize : Quest {
        /// <summary>
        /// Subscribes only in Start, so re-enabling after OnDisable does not subscribe again.
        /// </summary>
        void Start() {
            Player.OnScoreChanged += CheckSizeChanged;
        }

        void OnDisable() {
            // After completion the handler is already removed.
            if (!IsCompleted) {
                Player.OnScoreChanged -= CheckSizeChanged;
            }
        }

        public void CheckSizeChanged(Player player) {
            Progress++;

            // For example, untilComplete 4 completes on the fourth change. With 0, the division
            // gives infinity, so the first change completes the quest.
            if ((Progress / untilComplete) >= 1) {
                CompleteQuest();

                Player.OnScoreChanged -= CheckSizeChanged;
            }
        }

        public override string QuestObjective() {
            return string.Format("{0}/{1}", Progress, untilComplete);
        }

        public override string QuestStatus() {
            return string.Format("{0}/{1}", Progress, untilComplete);
        }
    }
}
