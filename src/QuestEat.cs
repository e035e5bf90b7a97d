/*
 * Counts destroyed targets whose last attacker's creature is a Player, completing at untilComplete
 * and otherwise showing the remaining count below the target.
 */
using UnityEngine;

namespace SolveTec {
    public class QuestEat : Quest {
        public void OnTargetDestroyed(Destructible destructible) {
            // lastAttacker is dereferenced, so it must be set.
            if (destructible.lastAttacker.creature is Player) {
                Progress++;

                if (Progress >= untilComplete) {
                    CompleteQuest();
                } else {
                    EffectManager.Instance.labelEffect.StartEffect(QuestObjective(), destructible.cTransform.position, null, EffectColor.Green, 2f, Direction.Down);
                }
            }
        }

        public override string QuestObjective() {
            // For example, untilComplete 5 with Progress 2 gives "3 left".
            return string.Format("{0} left", untilComplete - Progress);
        }
    }
}
