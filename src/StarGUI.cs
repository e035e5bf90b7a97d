/*
 * Shows progress on the level's three quests as stars with status text. Start fills the texts from
 * LevelManager's quests. OnQuestProgressed updates one text and its star's fill, and
 * OnQuestCompleted turns the matching star yellow; both events pick the star by questNumber.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace SolveTec
{
    public class StarGUI : MonoBehaviour
    {
        public Image star1;
        public Image star2;
        public Image star3;

        public TextMeshProUGUI status1;
        public TextMeshProUGUI status2;
        public TextMeshProUGUI status3;

        void Start()
        {
            status1.text = LevelManager.Instance.quest1.QuestStatus();
            status2.text = LevelManager.Instance.quest2.QuestStatus();
            status3.text = LevelManager.Instance.quest3.QuestStatus();
        }

        private void OnEnable()
        {
            Quest.OnQuestCompleted += DisplayStar;
            Quest.OnQuestProgressed += UpdateStatus;
        }

        private void OnDisable()
        {
            Quest.OnQuestCompleted -= DisplayStar;
            Quest.OnQuestProgressed -= UpdateStatus;
        }

        private void DisplayStar(Quest q)
        {
            // Quest numbers other than 1, 2 and 3 match no case and change nothing.
            switch (q.questNumber)
            {
                case 1:
                    star1.color = Color.yellow;
                    break;
                case 2:
                    star2.color = Color.yellow;
                    break;
                case 3:
                    star3.color = Color.yellow;
                    break;
            }
        }

        private void UpdateStatus(Quest q)
        { 
            switch(q.questNumber)
            {
                case 1:
                    StarEffect(status1, star1, q);                 
                    break;
                case 2:
                    StarEffect(status2, star2, q);
                    break;
                case 3:
                    StarEffect(status3, star3, q);
                    break;
            }
        }

        private void StarEffect(TextMeshProUGUI text, Image star, Quest quest)
        { 
            text.text = quest.QuestStatus();
            Sequence s = DOTween.Sequence();
            // The text grows to size 20 and then tweens back to 14, while over the same first 0.2
            // s the star fill moves to Progress divided by untilComplete.
            s.Insert(0, text.DOFontSize(20, 0.2f)).Insert(0, star.DOFillAmount(quest.Progress / quest.untilComplete, 0.2f)).Append(text.DOFontSize(14,0.3f));
        }
    }
}
