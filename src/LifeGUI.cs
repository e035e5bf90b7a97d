/*
 * Shows the player's life as a row of heart objects. Start finds the scene's PlayerLife and
 * creates one heart per point of MaxLife, and each OnPlayerLifeChanged event turns hearts on or
 * off to match the new value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace SolveTec
{
    public class LifeGUI : MonoBehaviour
    {
        private PlayerLife playerLife;
        public GameObject heart;
        public List<GameObject> hearts;

        void Start()
        {
            playerLife = FindObjectOfType<PlayerLife>();
            InitLife();
        }

        void OnEnable()
        {
            PlayerLife.OnPlayerLifeChanged += UpdateLife;
        }

        void OnDisable()
        {
            PlayerLife.OnPlayerLifeChanged -= UpdateLife;
        }

        public void InitLife()
        {
            // Each call appends MaxLife more hearts to the list; hearts already in the list are
            // kept.
            for (int i = 0; i < playerLife.MaxLife; i++)
            {
                GameObject go = Instantiate(heart, this.transform);
                hearts.Add(go);
            }
        }

        public void UpdateLife(int currentLife)
        {
            // The first currentLife hearts in list order stay active and the rest are hidden: with
            // 5 hearts and a life of 3, hearts 1 to 3 show and hearts 4 and 5 hide.
            foreach (GameObject heartObject in hearts)
            {
                if (currentLife <= 0)
                {
                    heartObject.SetActive(false);
                }
                else
                {
                    heartObject.SetActive(true);
                }

                currentLife--;
            }
        }
    }
}
