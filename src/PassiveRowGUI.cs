/*
 * Drives one row of a passive-upgrade shop for the stat named by statType. UpdateRow reloads the
 * row's purchases from PlayerStats and redraws the price buttons, the icon slots and the stat
 * summary. It runs on enable and whenever PlayerStats.OnStatUpdate fires. Adding spends an
 * adaption and records a purchase priced by the current count. Removing takes back the
 * highest-priced purchase and returns the adaption. Both actions raise OnPassiveAddButtonClicked
 * so listeners can refresh.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace SolveTec
{
    public class PassiveRowGUI : MonoBehaviour
    {
        public delegate void PassiveAddButtonClicked();
        /// <summary>
        /// Raised after both a purchase and a removal, despite its name.
        /// </summary>
        public static event PassiveAddButtonClicked OnPassiveAddButtonClicked;
      
        public Transform iconContainer;
        public GameObject iconPrefab;

        public AudioClip onClickSound;
        public AudioClip onFailSound;
        public Player player;

        public string statType;
        public TextMeshProUGUI nextPriceLabel;
        public TextMeshProUGUI previousPriceLabel;
        public Button addButton;
        public Button removeButton;
        public TextMeshProUGUI adaptionText;
        public TextMeshProUGUI infoText;
        public TextMeshProUGUI scoreText;

        public List<PassiveStat> statList;
        /// <summary>
        /// maxCount caps the purchases per row and also sets how many icon slots are drawn.
        /// </summary>
        public const int maxCount = 5;
        public const float startCost = 150f;
        public const float multiplier = 1.5f;

        private void OnEnable()
        {      
            // Refreshes before subscribing, so the row is correct when shown even if no stat
            // update arrives.
            UpdateRow();
            PlayerStats.OnStatUpdate += UpdateRow;
        }

        private void OnDisable()
        {
            PlayerStats.OnStatUpdate -= UpdateRow;  
        }

        public void UpdateRow()
        {              
            statList = PlayerStats.GetPassiveStats(statType);
            UpdateButtonsColumn();
            UpdateValuesColumn();
            UpdateInfoColumn();
        }

        public void UpdateButtonsColumn()
        {
            int nextCost = GetNextPassiveStatCost();
            PassiveStat lastPassive = GetLastPassiveStat();
          
            if(lastPassive != null)
            {
                // The last purchase's price is shown as "+ price" and the next cost as "- cost".
                previousPriceLabel.text = string.Format("+ {0}", lastPassive.price);
                removeButton.interactable = true;
            }
            else
            {
                previousPriceLabel.text = string.Empty;
                removeButton.interactable = false;
            }

            // At five purchases the add button is disabled and labelled Max; the remove button
            // stays available whenever any purchase exists.
            if (statList.Count >= maxCount)
            {
                nextPriceLabel.text = "Max";
                addButton.interactable = false;
            }
            else
            {
                nextPriceLabel.text = string.Format("- {0}", nextCost);
                addButton.interactable = true;
            }
        }

        public void UpdateValuesColumn()
        {
            // Destroy is deferred to the end of the frame, so the old icons remain for this frame
            // while the new set is added beside them.
            foreach(Transform child in iconContainer)
            {
                Destroy(child.gameObject);
            }

            int totalPassiveCount = statList.Count();
         
            // Always draws maxCount icons; the first statList.Count keep the prefab colour and the
            // rest are dimmed. With 2 purchases, slots 1 and 2 stay lit and slots 3 to 5 are dim.
            for (int i = 0; i < maxCount; i++)
            {
                GameObject passiveIcon = Instantiate(iconPrefab, iconContainer);
                totalPassiveCount--;

                if(totalPassiveCount < 0)
                {
                    passiveIcon.GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f, 0.3f);
                }             
            }
        }

        public void UpdateInfoColumn()
        {
            string text = string.Empty;

            // Each stat shows its base plus the purchase count: Life starts at 3, Attack adds 1
            // per purchase to the bite damage, Speed adds speedMultiplier per purchase, and Size
            // shows sizeMultiplier times the count as a percentage. Any other statType leaves the
            // text empty.
            switch(statType)
            {
                case "Life":
                    text = string.Format("{0}: {1}", statType, 3 + statList.Count());           
                    break;
                case "Attack":
                    text = string.Format("{0}: {1}", statType, player.biteAttack.damage + statList.Count());
                    break;
                case "Speed":
                    text = string.Format("{0}: {1}", statType, player.movementSpeed.GetValue() + (player.speedMultiplier * statList.Count()));
                    break;
                case "Size":
                    text = string.Format("{0}: {1} %", statType, player.sizeMultiplier * statList.Count());
                    break;
            }

            infoText.text = text;       
        }

        public PassiveStat GetLastPassiveStat()
        {
            // Takes the highest price; because each new price grows with the count, this is the
            // purchase made at the largest count, and null when the list is empty.
            return statList.OrderByDescending(x => x.price).FirstOrDefault();
        }

        public int GetNextPassiveStatCost()
        {
            // Cost is 150 multiplied by 1.5 once per existing purchase, then truncated: 150, 225,
            // 337, 506 and 759 for 0 to 4 purchases.
            float cost = startCost;

            foreach (PassiveStat stat in statList)
            {            
                cost = cost * multiplier;
            }

            return (int)cost;
        }

        public void AddButtonClick()
        {
            // Checks run in order: no adaptions left flashes the adaption text red, then too
            // little gold flashes the score text red; the purchase is made only when both checks
            // pass.
            if (GameSettings.Instance.AdaptionsLeft == 0)
            {
                SoundManager.PlaySingle(onFailSound);
                Sequence s = DOTween.Sequence();
                s.Append(adaptionText.DOColor(Color.red, 0.3f)).Append(adaptionText.DOColor(Color.white, 0.2f)).SetEase(Ease.InSine);
            }
            else if (PlayerStats.GetAvailableGold() < GetNextPassiveStatCost())
            {
                SoundManager.PlaySingle(onFailSound);
                Sequence s = DOTween.Sequence();
                s.Append(scoreText.DOColor(Color.red, 0.3f)).Append(scoreText.DOColor(Color.white, 0.2f)).SetEase(Ease.InSine);
            }         
            else
            {         
                SoundManager.PlaySingle(onClickSound);
                // The price is computed before the stat is added, so it equals the cost shown on
                // the button.
                PassiveStat stat = new PassiveStat { type = statType, price = GetNextPassiveStatCost() };
                PlayerStats.AddPassiveStat(stat);
                GameSettings.Instance.AdaptionsLeft--;
                UpdateRow();

                if(OnPassiveAddButtonClicked != null)
                {
                    OnPassiveAddButtonClicked();
                }
            }          
        }

        public void RemoveButtonClick()
        {
            Debug.Log(GetLastPassiveStat());
            // UpdateButtonsColumn disables the remove button when the list is empty, which is the
            // case where GetLastPassiveStat would return null.
            PlayerStats.RemovePassiveStat(GetLastPassiveStat());         
            // The adaption that the add used is given back, and the add's listeners show it.
            GameSettings.Instance.AdaptionsLeft++;
            UpdateRow();
            OnPassiveAddButtonClicked?.Invoke();
        }
    }
}
