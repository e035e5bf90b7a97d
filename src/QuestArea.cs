using UnityEngine;

namespace SolveTec {
    public class QuestArea : Quest {
        public QuestMultiArea multiAreaQuest;
        public bool isVisited = false;

        void OnTriggerEnter2D(Collider2D collision) {
            // A lone area completes on any trigger entry; inside a group the group completes once
            // every area in it has been entered.
            if (multiAreaQuest == null) {
                IsCompleted = true;
            } else {
                isVisited = true;
                multiAreaQuest.IsCompleted = multiAreaQuest.CheckAreaQuests();
            }
        }
    }
}
