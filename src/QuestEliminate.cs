/*
 * Counts every destroyed target, whoever destroyed it, and shows how many remain until
 * untilComplete.
 */
using UnityEngine;

namespace SolveTec {
    public class QuestEliminate : Quest {
        public void OnTargetDestroyed(Destructible destructible) {
            Progress++;

            if (Progress >= untilComplete) {
                CompleteQuest();
            } else {
                EffectManager.Instance.labelEffect.StartEffect(QuestObjective(), destructible.cTransform.position, null, EffectColor.Green, 2f, Direction.Down);
            }
        }

        public override string QuestObjective() {
            // For example, 10 with Progress 7 gives "3 remaining".
            return string.Format("{0} remaining", untilComplete - Progress);
        }
    }
}
