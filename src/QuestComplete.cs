/*
 * Shows a banner whenever any quest raises its completion event. The container appears, the
 * particles play and the quest name is set. The container then hides after duration seconds
 * through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolveTec
{
    public class QuestComplete : MonoBehaviour {

        public ParticleSystem particleEffect;
        public Image starFish;
        public Text questName;
        public GameObject container;
        public float duration;

        // Use this for initialization
        void Start () {
            // Removed in OnDestroy, so a destroyed instance leaves the static event.
            Quest.OnQuestCompleted += QuestCompleteEffect;
        }

        void OnDestroy () {
            Quest.OnQuestCompleted -= QuestCompleteEffect;
        }

        public void QuestCompleteEffect(Quest quest)
        {
            container.SetActive(true);
            particleEffect.Play();
            questName.text = quest.questName;
            // Each completion schedules its own hide, and none cancels an earlier one.
            Invoke("DeActivate", duration);
        }

        void DeActivate()
        {
            container.SetActive(false);
        }
    }
}
