/*
 * Base quest component: it tracks progress toward untilComplete and a completion flag, and reports
 * both through static events shared by every quest, passing the quest itself as the argument.
 * Subclasses raise Progress from their own triggers and call CompleteQuest once the goal is met.
 */
using UnityEngine;

namespace SolveTec {
    public class Quest : MonoBehaviour {
        public delegate void QuestComplete(Quest quest);
        public delegate void QuestProgress(Quest quest);
        /// <summary>
        /// Because these events are static, a subscriber hears from every quest and must
        /// unsubscribe itself.
        /// </summary>
        public static event QuestComplete OnQuestCompleted;
        public static event QuestProgress OnQuestProgressed;

        public string questName;
        public string description;
        public int questNumber;
        public bool playEffect = false;
        public float untilComplete;

        [SerializeField]
        float progress;
        public float Progress {
            get {
                return progress;
            }

            set {
                // Each set raises OnQuestProgressed, even when the value is unchanged.
                progress = value;

                if (OnQuestProgressed != null) {
                    OnQuestProgressed(this);
                }
            }
        }

        [SerializeField]
        bool isCompleted;
        public bool IsCompleted {
            get {
                return isCompleted;
            }

            set {
                // Fires only on a change from false to true; setting true again, or setting false,
                // raises nothing. The event runs before the field is written, so a handler reading
                // IsCompleted still sees false.
                if (value && isCompleted != value) {
                    if (OnQuestCompleted != null) {
                        OnQuestCompleted(this);
                    }
                }

                isCompleted = value;
            }
        }

        /// <summary>
        /// Progress is a float, so 3 of 5 shows as "3 / 5" here and as "3/5" in QuestStatus.
        /// </summary>
        public virtual string QuestObjective() {
            return string.Format("{0} / {1}", Progress, untilComplete);
        }

        public virtual string QuestStatus() {
            return string.Format("{0}/{1}", Progress, untilComplete);
        }

        public void CompleteQuest() {
            IsCompleted = true;
        }
    }
}
