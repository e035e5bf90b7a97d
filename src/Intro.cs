/*
 * Runs a scripted tutorial on first play. Start checks GameSettings.ShowTutorial: at 1 it starts
 * the tutorial, freezing time and hiding the interface, controls and quest panels, and otherwise
 * it ends the tutorial at once. Each Player-tagged trigger entry advances sequence. PlayNext then
 * sets input, timeScale and the TutorialMaster step for steps 1 to 3.
 */
using UnityEngine;
using DoozyUI;
using HardCodeLab.TutorialMaster;

namespace SolveTec
{
    public class Intro : MonoBehaviour
    {
        public InputController controller;
        public TutorialMasterManager tutorial;

        public bool hasEnded = false;
        public bool isPaused = false;
        public GameObject startPanel;
        public GameObject tutorialPanel;
        public int tutorialId;

        public int sequence = 0;
        
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Player")
            {
                NextTutorial();
            }
        }

        private void Start()
        {
            if (Singleton<GameSettings>.Instance.ShowTutorial == 1)
            {
                StartTutorial();
                UnityEngine.Analytics.Analytics.CustomEvent("TUTORIAL_START");
            }
            else
            {
                EndTutorial();
            }
        }

        public void StartTutorial()
        {
            tutorial.Start(2, true);
            startPanel.SetActive(false);
            tutorialPanel.SetActive(true);
            UIManager.HideUiElement("Interface Panel", "Player GUI");
            UIManager.HideUiElement("Controls Panel", "Player GUI");
            UIManager.HideUiElement("Quest Panel", "Player GUI");
            // Scaled time stays at 0 until PlayNext reaches step 1 or the tutorial ends.
            Time.timeScale = 0;
        }

        public void NextTutorial()
        {
            // While isPaused is set, or once the tutorial has ended, triggers do not advance it.
            if (!isPaused && !hasEnded)
            {
                sequence++;
                // Steps alternate: 1 and 3 enable control and run time, while 2 stops both and
                // shows the panels; any other value ends the tutorial.
                PlayNext();   
            }
        }

        public void PlayNext()
        {
            switch (sequence)
            {
                case 1:
                    controller.enabled = true;
                    Time.timeScale = 1;
                    // The indices passed to TutorialMaster run 2, 1, 0 and 3 in play order, as
                    // given.
                    tutorial.Start(1, false);
                    break;
                
                case 2:
                    controller.enabled = false;
                    Time.timeScale = 0;
                    UIManager.ShowUiElement("Interface Panel", "Player GUI");
                    UIManager.ShowUiElement("Controls Panel", "Player GUI");
                    tutorial.Start(0, false);
                    break;
                
                case 3:
                    controller.enabled = true;
                    Time.timeScale = 1;
                    tutorial.Start(3, false);
                    break;
                
                // Reached from step 4 onward, for example on the fourth advance, and also for 0 or
                // negative values. EndTutorial then sets sequence back to 0, and hasEnded blocks
                // NextTutorial.
                default:
                    EndTutorial();
                    break;
            }            
        }

        /// <summary>
        /// Clears the flag so later loads skip the tutorial, restores UI, time and input, resets
        /// sequence to 0 and marks the tutorial ended.
        /// </summary>
        public void EndTutorial()
        {
            Time.timeScale = 1;
            Singleton<GameSettings>.Instance.ShowTutorial = 0;
            UIManager.ShowUiElement("Interface Panel", "Player GUI");
            UIManager.ShowUiElement("Controls Panel", "Player GUI");
            controller.enabled = true;
            startPanel.SetActive(true);
            tutorialPanel.SetActive(false);
            UnityEngine.Analytics.Analytics.CustomEvent("TUTORIAL_END");
            tutorial.Stop();
            sequence = 0;
            hasEnded = true;
        }
    }
}
