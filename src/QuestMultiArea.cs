/*
 * Groups area quests. CheckAreaQuests is true only when every listed area has been visited, and it
 * is also true for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolveTec {
    public class QuestMultiArea : Quest {
        public List<QuestArea> areaQuests;

        public bool CheckAreaQuests() {
            foreach (QuestArea qa in areaQuests) {
                if (!qa.isVisited) {
                    return false;
                }
            }

            return true;
        }
    }
}
