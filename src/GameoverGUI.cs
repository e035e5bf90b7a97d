using DoozyUI;
using UnityEngine;

namespace SolveTec
{
    public class GameoverGUI : MonoBehaviour
    {
        public AudioClip gameoverClip;

        /// <summary>
        /// Subscribed in Awake and removed in OnDestroy so a disabled panel still hears about game
        /// over.
        /// </summary>
        private void Awake()
        {
            PlayerLife.OnPlayerDeath += InitGameover;
            GameManager.OnStateChanged += InitGameover;
        }

        private void OnDestroy()
        {
            PlayerLife.OnPlayerDeath -= InitGameover;
            GameManager.OnStateChanged -= InitGameover;
        }

        private void Init()
        {
            //stop gameplay sound & play gameover sound
            SoundManager.Instance.PlayMusic(gameoverClip, true);

            //show this
            UIManager.ShowUiElement("Gameover Panel", "Player GUI");

            //hide this
            UIManager.HideUiElement("Interface Panel", "Player GUI");
            UIManager.HideUiElement("Controls Panel", "Player GUI");
        }

        /// <summary>
        /// Both a player death and a GameOver state change can fire, so Init can run twice for one
        /// game over.
        /// </summary>
        public void InitGameover(Player player)
        {
            Init();
        }

        public void InitGameover(GameState state)
        {
            //make sure its the game over state
            if (state == GameState.GameOver)
            {
                Init();
            }
        }
    }
}
