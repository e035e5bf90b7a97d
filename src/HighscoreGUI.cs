/*
 * Runs the end-of-level results screen. When Goal.OnGoalCompleted fires, InitHighscore sets the
 * game state to LevelCompleted and swaps the visible panels. It fills in the record fields,
 * computes the total score and passes it to LevelManager.CompleteLevel. It then starts a chain of
 * coroutines: HighscoreRoutine reveals the three quest stars and adds their points to
 * currentScore, ScoreSequence counts the level score and time bonus up from there, and TimeRoutine
 * reveals the completion time. The chain shares currentScore, isRecordScore and recordScore, and
 * uses real-time waits throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DoozyUI;

namespace SolveTec
{
    public class HighscoreGUI : MonoBehaviour
    {
        [Header("Header")]
        public TextMeshProUGUI levelName;
        public string levelKey;

        [Header("Star")]
        public Image star1;
        public Image star2;
        public Image star3;

        [Header("Score")]
        public TextMeshProUGUI scoreText;
        public TextMeshProUGUI scoreFromText;
        public TextMeshProUGUI recordScoreText;
        public TextMeshProUGUI apGained;
        public Image recordScoreImage;       

        [Header("Time")]
        public TextMeshProUGUI timeText;
        public TextMeshProUGUI recordTimeText;
        public TextMeshProUGUI timeDifference;
        /// <summary>
        /// Seconds since the level loaded at the moment the goal was reached; TimeRoutine compares
        /// it against the stored record.
        /// </summary>
        public float timeCompleted;
        public Image recordTimeImage;

        [Header("Clips")]
        public AudioClip countClip;
        public AudioClip timeClip;      
        public AudioClip recordClip;
        public AudioClip highscoreClip;
        public AudioClip starFailClip;
        public AudioClip starSuccessClip;
        public AudioSource audioSource;

        [Header("Bonus")]
        public int bonusPoints;
        public TextMeshProUGUI buttonLabel;

        /// <summary>
        /// Whole seconds left on the level timer, truncated toward zero, so each remaining second
        /// is worth one point.
        /// </summary>
        private int timeLeftBonus;
        private int totalScore;
        /// <summary>
        /// Sum of the star points added by HighscoreRoutine; ScoreSequence counts upward from it
        /// and never writes it.
        /// </summary>
        private int currentScore;
        private Player player;
        /// <summary>
        /// Set the first time the counter passes recordScore, so the record highlight plays once
        /// across both counting passes.
        /// </summary>
        private bool isRecordScore;
        /// <summary>
        /// Captured before CompleteLevel runs, so the counter compares against the best score as it
        /// stood before this run.
        /// </summary>
        private int recordScore;
        private bool timeHasPlayed;
  
        void Awake()
        {
            // Subscribed for the object's whole lifetime rather than only while enabled; OnDestroy
            // removes the handler so the static event drops it with the object.
            Goal.OnGoalCompleted += InitHighscore;
        }

        void OnDestroy()
        {
            Goal.OnGoalCompleted -= InitHighscore;
        }

        public void Start()
        {
            levelKey = LevelManager.Instance.level.levelKey;
            levelName.text = LevelManager.Instance.level.levelKey;
        }

        public void InitHighscore(Player player)
        {
            // The state changes before the null test, so it is set even when this component is
            // already destroyed. Unity's overloaded == makes a destroyed component compare equal
            // to null, and the method then returns before touching any UI.
            GameManager.State = GameState.LevelCompleted;

            if (this == null)
            {
                return;
            }

            // Tweens created from here on ignore Time.timeScale, in line with the
            // WaitForSecondsRealtime delays the coroutines use.
            DOTween.defaultTimeScaleIndependent = true;
            this.player = player;
            recordScore = LevelManager.Instance.recordScore;

            UIManager.ShowUiElement("Highscore Panel", "Player GUI");      
            UIManager.HideUiElement("Interface Panel", "Player GUI");
            UIManager.HideUiElement("Controls Panel", "Player GUI");
          
            timeCompleted = Time.timeSinceLevelLoad;
            recordTimeText.text = LevelManager.Instance.recordTime.FloatToFormattedTime();          
            timeLeftBonus = (int)LevelManager.Instance.GetTimeLeft();
            // Shows the gap to the record without a sign: finishing in 75 s or in 85 s against an
            // 80 s record both display 5 s.
            timeDifference.text = Mathf.Abs(timeCompleted - LevelManager.Instance.recordTime).FloatToFormattedTime();                
            recordScoreText.text = LevelManager.Instance.recordScore.ToString();
            // This figure is the one stored; the animation below builds its shown figure from the
            // star points, player score and time bonus separately.
            totalScore = (player.GetScore() + timeLeftBonus + LevelManager.Instance.GetAllStarPoints());  

            LevelManager.Instance.CompleteLevel(totalScore, timeCompleted, LevelManager.Instance.GetNumberOfStarsCompleted(), player.GetSize());

            // A gain is shown only when it is positive: a total of 1200 against a record of 1000
            // reads "+ 200", and a total of 900 reads "0".
            apGained.text = ((totalScore - LevelManager.Instance.recordScore) > 0) ? "+ " + (totalScore - LevelManager.Instance.recordScore).ToString() : "0";              
            StartCoroutine(HighscoreRoutine(player));
        }

        private void StarCompleteEffect(Quest quest, Image starImage)
        {
            // The punch plays for every star; only the colour and sound distinguish success from
            // failure, and a failed star fades to translucent white.
            starImage.rectTransform.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f, 2, 1);           
    
            if(quest != null && quest.IsCompleted)
            {
                starImage.DOColor(Color.yellow, 0.3f);               
                SoundManager.PlaySingle(starSuccessClip);
                // The score text jumps to the running star total only on success, so a failed
                // quest leaves the previous figure on screen.
                scoreText.text = currentScore.ToString();
            }
            else
            {
                starImage.DOColor(new Color(1, 1, 1, 0.2f), 0.3f);
                SoundManager.PlaySingle(starFailClip);
            }
        }

        private IEnumerator HighscoreRoutine(Player player)
        {
            yield return new WaitForSecondsRealtime(0.1f);

            // Quest 1
            yield return new WaitForSecondsRealtime(1.3f);
            // Stars appear 1.4 s after the panel opens and then every 0.3 s; each star's points
            // are added before its effect, so a successful star shows a sum that includes itself.
            currentScore += LevelManager.Instance.GetStarPoints(LevelManager.Instance.quest1);
         
            StarCompleteEffect(LevelManager.Instance.quest1,star1);

            // Quest 2
            yield return new WaitForSecondsRealtime(0.3f);
            currentScore += LevelManager.Instance.GetStarPoints(LevelManager.Instance.quest2);
            StarCompleteEffect(LevelManager.Instance.quest2,star2);

            // Quest 3
            yield return new WaitForSecondsRealtime(0.3f);
            currentScore += LevelManager.Instance.GetStarPoints(LevelManager.Instance.quest3);
            StarCompleteEffect(LevelManager.Instance.quest3,star3);

            yield return new WaitForSecondsRealtime(0.9f);                  
            // Started rather than yielded, so this routine ends while the score counting carries
            // on.
            StartCoroutine(ScoreSequence());
        }

        private IEnumerator ScoreSequence()
        {
            // Two counting passes: the first rises from the star total by the player's score, the
            // second by the time bonus; each yield waits until its counter reaches the target.
            yield return StartCoroutine(ScoreRoutine(currentScore, currentScore + player.GetScore(), "Level Score"));
            yield return new WaitForSecondsRealtime(0.5f);
            yield return StartCoroutine(ScoreRoutine(currentScore + player.GetScore(), currentScore + player.GetScore() + timeLeftBonus, "Time Bonus"));
            yield return new WaitForSecondsRealtime(1f);
            scoreFromText.text = "Total Score";

            StartCoroutine(TimeRoutine());
        }
        
        /// <summary>
        /// Counts from fromScore to toScore in growing steps, one tick every 0.1 s, with the step
        /// rising by 5 after each tick. Tracing 0 to 30: shows 3 (step becomes 8), then 11 (step
        /// 13); since 24 + 13 reaches 30, it snaps to 30 and stops. The stop test looks one step
        /// ahead, so the last figure is exactly toScore, and at least one tick runs even when both
        /// ends are equal.
        /// </summary>
        private IEnumerator ScoreRoutine(int fromScore, int toScore, string label)
        {
            int interval = 3;
            bool countingComplete = false;
            int scoreCount = fromScore;
            scoreFromText.text = label;

            audioSource.clip = countClip;
            audioSource.Play();

            while (!countingComplete)
            {             
                scoreCount += interval;

                if (scoreCount + interval >= toScore)
                {
                    scoreCount = toScore;
                    countingComplete = true;
                    scoreText.text = scoreCount.ToString();
                }
                else
                {
                    if (!countingComplete)
                    {
                        interval += 5;
                    }

                    scoreText.text = scoreCount.ToString();
                }

                // Checked on every tick of both passes, so the record effect fires on whichever
                // pass first pushes the count above the previous record.
                if(!isRecordScore && scoreCount > recordScore)
                {
                    isRecordScore = true;
                    scoreText.DOColor(Color.yellow, 0.3f);
                    recordScoreImage.DOColor(Color.yellow, 0.3f);
                    recordScoreImage.rectTransform.DOPunchScale(new Vector3(1.5f, 1.5f, 1.5f), 1f, 3, 1);
                    SoundManager.PlayRandomSfx(recordClip);
                }
                yield return new WaitForSecondsRealtime(0.1f);
            }

            // Stops the count clip started at the top of this routine.
            audioSource.Stop();
        }

        private IEnumerator TimeRoutine()
        {
            // A record time of zero counts as no record yet, so any completion time then becomes
            // the new record.
            float recordTime = LevelManager.Instance.recordTime;
            audioSource.clip = timeClip;
            audioSource.PlayOneShot(timeClip);
      
            // Scrambles numerals into the formatted time over 3 s; the wait below has the same
            // length, so the record check follows the reveal.
            timeText.DOText(timeCompleted.FloatToFormattedTime(), 3f, false, ScrambleMode.Numerals); 
            yield return new WaitForSecondsRealtime(3f);

            if (timeCompleted < recordTime || recordTime == 0)
            {
                timeText.DOColor(Color.yellow, 0.3f);
                recordTimeImage.gameObject.SetActive(true);
                recordTimeImage.DOColor(Color.yellow, 0.3f);
                recordTimeImage.rectTransform.DOPunchScale(new Vector3(1.5f, 1.5f, 1.5f), 1f, 3, 1);
                SoundManager.PlayRandomSfx(recordClip);
            }

            yield return new WaitForSecondsRealtime(0.5f);
            timeText.DOScale(1f, 0.5f);
            timeHasPlayed = true;
        }
    }
}
