/*
 * Runs one level: its time limit, quests, saved progress and the level-map star unlocks. Awake
 * publishes the static Instance and clamps the ProCamera2D bounds between the tagged walls. When a
 * non-Home scene loads, it loads saved LevelProgress, finds the three quests and sets the game
 * Active. A one-second coroutine checks the time limit and raises OnTimerTick. CompleteLevel and
 * BonusUpdate merge results into the static levelProgress and write it to LocalRepository.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Plugins.SmartLevelsMap.Scripts;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Com.LuisPedroFonseca.ProCamera2D;
using DoozyUI;

namespace SolveTec
{
    public class LevelManager : MonoBehaviour
    {
        public delegate void TimerTick (float time);
        public static event TimerTick OnTimerTick;

        public delegate void LevelProgressLoaded ();
        public static event LevelProgressLoaded OnLevelProgressLoaded;

        public delegate void LevelTimeChanged(float time);
        public static event LevelTimeChanged OnLevelTimeChanged;

        public delegate void StartTimeChanged(float time);
        public static event StartTimeChanged OnStartTimeChanged;
        
        /// <summary>
        /// Set in Awake; the last LevelManager to wake is the one that Timeup and GetAllStarPoints
        /// reach.
        /// </summary>
        public static LevelManager Instance;

        public Transform leftWall;
        public Transform rightWall;

        public Level level;
        public int recordScore;
        public float recordTime;
        public AudioClip levelMusic;
        
        /// <summary>
        /// Time limit in seconds, measured against Time.timeSinceLevelLoad; AddTime extends it.
        /// </summary>
        [SerializeField]private float levelTime;
        public float timeUntilStart = 3f;

        public Quest quest1;
        public Quest quest2;
        public Quest quest3;

        /// <summary>
        /// Static, so the loaded record is shared by every LevelManager; LoadLevelProgress replaces
        /// it.
        /// </summary>
        public static LevelProgress levelProgress;
        /// <summary>
        /// True when no saved record matched, which makes CompleteLevel insert rather than update.
        /// </summary>
        public bool isNewProgress = false;
        public TextMeshProUGUI starLabel;

        void Awake()
        {
            Instance = this;
            
            // Both tagged walls must exist, because FindWithTag returns null and reading transform
            // then throws.
            leftWall = GameObject.FindWithTag("LeftWall").transform;
            rightWall = GameObject.FindWithTag("RightWall").transform;

            // Keeps the camera 5 units inside each wall: walls at x -50 and 50 give bounds of -45
            // and 45. Requires a ProCamera2DNumericBoundaries on the main camera.
            Camera.main.GetComponent<ProCamera2DNumericBoundaries>().LeftBoundary = leftWall.position.x + 5f;
            Camera.main.GetComponent<ProCamera2DNumericBoundaries>().RightBoundary = rightWall.position.x - 5f;
        }
        
        private void Start()
        {
            // Started once and runs until the GameObject is deactivated or destroyed.
            StartCoroutine(LevelTimer());
        }

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            GameManager.OnStateChanged += OnStateChanged;
            Quest.OnQuestCompleted += OnQuestCompleted;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            Quest.OnQuestCompleted -= OnQuestCompleted;
            GameManager.OnStateChanged -= OnStateChanged;
        }

        public void AddTime(float extraTime)
        {
            // The added seconds extend the limit directly, and listeners receive the new total,
            // not the amount added.
            levelTime += extraTime;
            
            if (OnLevelTimeChanged != null)
                OnLevelTimeChanged(levelTime);
        }
        
        public float GetTime()
        {
            return levelTime;
        }
        
        public float GetTimeLeft()
        {
            // Rounds to whole seconds and may go negative: a 60 s limit 12.6 s after load gives
            // 47.
            return Mathf.RoundToInt(levelTime - Time.timeSinceLevelLoad);
        }

        public void CheckTime()
        {
            // Only an Active game can time out, so a paused or completed level is not turned into
            // GameOver.
            if (levelTime - Time.timeSinceLevelLoad <= 0 && GameManager.State == GameState.Active)
            {
                GameManager.State = GameState.GameOver;
            }
        }

        public int GetStarPoints(Quest quest)
        {
            // A missing or unfinished quest scores 0, and each completed one adds
            // GameSettings.questScore. With a score of 10, two completed quests give 20 in
            // GetAllStarPoints.
            if (quest != null && quest.IsCompleted)
            {
                return Singleton<GameSettings>.Instance.questScore;
            }

            return 0;
        }

        public int GetNumberOfStarsCompleted()
        {
            // Unlike GetStarPoints, this reads all three quest fields directly, so each must be
            // set.
            return new[] { quest1.IsCompleted, quest2.IsCompleted, quest3.IsCompleted}.Count(x => x == true);
        }
        
        public int GetAllStarPoints()
        {
            // Reads the quests of the static Instance, not of this object.
            return GetStarPoints(Instance.quest1) + GetStarPoints(Instance.quest2) + GetStarPoints(Instance.quest3);
        }
        
        IEnumerator LevelTimer()
        {
            while (true)
            {
                // CheckTime runs only while something listens to OnTimerTick.
                if (OnTimerTick != null)
                {
                    CheckTime();
                    // A time-out hides the timer, whose handler leaves the event, so it is read again.
                    OnTimerTick?.Invoke(Time.timeSinceLevelLoad);
                }

                // WaitForSeconds uses scaled time, so ticks stop while timeScale is 0.
                yield return new WaitForSeconds(1);
            }
        }

        public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Debug.Log("OnSceneLoaded - name: " + scene.name + " mode: " + mode.ToString());

            // Scenes other than Home load progress before quests and only then go Active. Music
            // restarts with levelMusic for every scene, Home included.
            if (scene.name != "Home")
            {
                LoadLevelProgress();
                LoadQuests();
                GameManager.State = GameState.Active;                   
            }

            Singleton<SoundManager>.Instance.musicSource.Stop();
            Singleton<SoundManager>.Instance.PlayMusic(levelMusic, true);
        }
        
        /// <summary>
        /// Counts down in real time, so it also runs while timeScale is 0, and it decreases
        /// timeUntilStart itself. From 3, listeners get 2, 1 and 0; from 2.5 they get 1.5, 0.5 and
        /// -0.5. Then the Quest Panel hides and the game goes Active. A second run starts at 0 or
        /// below and goes Active at once.
        /// </summary>
        IEnumerator StartTimer()
        {
            while (timeUntilStart > 0)
            {
                Debug.Log(timeUntilStart);
                yield return new WaitForSecondsRealtime(1);
                timeUntilStart--;
                
                if (OnStartTimeChanged != null)
                    OnStartTimeChanged(timeUntilStart);
            }

            UIManager.HideUiElement("Quest Panel", "Player GUI");
            GameManager.State = GameState.Active;
        }

        public void OnStateChanged(GameState newState)
        {
            switch (newState)
            {
                case GameState.Start:
                    break;
                case GameState.GameOver:
                    break;
                case GameState.Active:
                    break;
                case GameState.Paused:
                    break;
                case GameState.LevelCompleted:
                    break;
            }
        }

        public void LoadLevelProgress()
        {
            // First saved record whose levelKey matches this level's key, or null.
            levelProgress = LocalRepository.Instance.SearchFor<LevelProgress>(x => x.levelKey == level.levelKey).FirstOrDefault();

            if (levelProgress == null)
            {
                levelProgress = new LevelProgress();
                levelProgress.levelKey = level.levelKey;
                isNewProgress = true;
            }
            else
            {
                isNewProgress = false;
            }

            // Copied before OnLevelProgressLoaded so listeners can read the loaded records; a new
            // record supplies its defaults.
            recordScore = levelProgress.bestScore;
            recordTime = levelProgress.bestTime;

            if (OnLevelProgressLoaded != null)
                OnLevelProgressLoaded();
            
            Debug.Log("isNewProgress: " + isNewProgress);
        }

        public void LoadQuests()
        {
            // FindObjectsOfType returns only active Quest objects. If two share a number,
            // whichever comes first is used, and a missing one stays null.
            quest1 = FindObjectsOfType<Quest>()
                .Where(x => x.questNumber == 1)
                .FirstOrDefault();
            
            if (quest1 == null)
                Debug.Log("Quest1 not found");

            quest2 = FindObjectsOfType<Quest>()
                .Where(x => x.questNumber == 2)
                .FirstOrDefault();
            
            if (quest2 == null)
                Debug.Log("Quest2 not found");

            quest3 = FindObjectsOfType<Quest>()
                .Where(x => x.questNumber == 3)
                .FirstOrDefault();
            
            if (quest3 == null)
                Debug.Log("Quest3 not found");
        }
        
        public void OnQuestCompleted(Quest quest)
        {
            if (quest.playEffect)
            {

            }
        }

        /// <summary>
        /// Merges a finished run into levelProgress, keeping the best of each value, then saves it.
        /// </summary>
        public void CompleteLevel(int totalScore, float timeCompleted, int stars, float size)
        {
            if (levelProgress != null)
            {
                // A best time of 0 counts as unset: from 0, a 42.5 s run stores 42.5, and a later
                // 50 s run leaves it there.
                if (levelProgress.bestTime > timeCompleted || levelProgress.bestTime == 0)
                {
                    levelProgress.bestTime = timeCompleted;
                }
            
                // Score, stars and size keep the highest value seen.
                if (levelProgress.bestScore < totalScore)
                {
                    levelProgress.bestScore = totalScore;
                }

                if (levelProgress.stars < stars)
                {
                    levelProgress.stars = stars;
                }
            
                if (levelProgress.size < size)
                {
                    levelProgress.size = size;
                }
                
                levelProgress.isCompleted = true;
                
                // Analytics
                string eventName = "LEVEL COMPLETED";

                var parameters = new System.Collections.Generic.Dictionary<string, object>();

                parameters.Add("score", totalScore);
                parameters.Add("time", timeCompleted);
                parameters.Add("stars", stars);
                parameters.Add("size", size);
                parameters.Add("levelKey", level.levelKey);
                
                Analytics.CustomEvent(eventName, parameters);
            }
            else
            {
                Debug.Log("CompleteLevel: levelProgress is null...?");
            }

            // New records are inserted; loaded ones are updated.
            if (isNewProgress)
            {
                LocalRepository.Instance.Insert<LevelProgress>(levelProgress);
            }
            else
            {
                LocalRepository.Instance.Update<LevelProgress>(levelProgress);
            }

            Singleton<GameSettings>.Instance.LastPlayedLevel = level.levelKey;
        }

        public void BonusUpdate(int totalScore)
        {
            // Saves only when the score beats the stored best, and always through Update.
            if (levelProgress != null)
            {
                if (levelProgress.bestScore < totalScore)
                {
                    levelProgress.bestScore = totalScore;
                    LocalRepository.Instance.Update<LevelProgress>(levelProgress);
                }
            }
            else
            {
                Debug.Log("CompleteLevel: levelProgress is null...?");
            }
        }

        /// <summary>
        /// Unlocks a map level once the player's total stars reach its starsRequired, for example
        /// 12 stars against 12 required.
        /// </summary>
        public void StarUnlockLevel(MapLevel mapLevel)
        {
            if (PlayerStats.GetTotalStars() >= mapLevel.level.starLock.starsRequired)
            {
                // A separate record marked isStarUnlocked; the static levelProgress is left as it
                // is.
                var levelProgress = new LevelProgress();
                levelProgress.levelKey = mapLevel.level.levelKey;
                levelProgress.isStarUnlocked = true;
                LocalRepository.Instance.Insert<LevelProgress>(levelProgress);
                mapLevel.LevelIcon.sprite = mapLevel.level.spriteIcon;
                mapLevel.LevelIcon.color = Color.white;
                mapLevel.NameLabel.text = mapLevel.level.levelKey;
                mapLevel.NameLabel.color = Color.white;
                mapLevel.level.starLock.unlockEffect.StartEffect(mapLevel.transform.position);
                mapLevel.level.starLock.isLocked = false;
                SoundManager.PlayRandomSfx(mapLevel.level.starLock.unlockClip);
                mapLevel.UpdateState(levelProgress, false);
            }
            else
            {
                // With too few stars, the star label flashes red for 0.3 s and returns to white
                // over 0.2 s.
                var sequence = DOTween.Sequence();
                sequence.Append(starLabel.DOColor(Color.red, 0.3f))
                    .Append(starLabel.DOColor(Color.white, 0.2f)).SetEase(Ease.InSine);
            }
        }
    }
}
