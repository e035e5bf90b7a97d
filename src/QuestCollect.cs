/*
 * Counts collected items of one CollectableType while enabled. Each match adds one to Progress and
 * completes the quest once Progress reaches untilComplete; otherwise the objective appears as a
 * green label at the pickup position.
 */
using UnityEngine;

namespace SolveTec {
    public class QuestCollect : Quest {
        public CollectableType questCollectType;

        /// <summary>
        /// The subscription follows the enabled state, so items collected while disabled are not
        /// counted.
        /// </summary>
        void OnEnable() {
            Collectable.OnCollected += CheckCollectable;
        }

        void OnDisable() {
            Collectable.OnCollected -= CheckCollectable;
        }

        public void CheckCollectable(CollectableType collectedType, Vector3 position) {
            if (questCollectType == collectedType) {
                Progress++;

                // The last item shows no label; for example, with untilComplete 5 the labels run
                // from 1 / 5 to 4 / 5.
                if (Progress >= untilComplete) {
                    CompleteQuest();
                } else {
                    EffectManager.Instance.labelEffect.StartEffect(QuestObjective(), position, null, EffectColor.Green, 2f, Direction.Up);
                }
            }
        }

        public override string QuestObjective() {
            return base.QuestObjective();
        }
    }
}
