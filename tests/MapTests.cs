/*
 * Tests for menu navigation, the level map's star lock, the upgrade shop, the tutorial, and the
 * sea-floor terrain. They press named UI objects with Host.Click, or seed saved progress through
 * LocalRepository and settings through PlayerPrefs before Load. They then read labels, saved
 * records and the active scene's name. Records written in one scene are read back after loading
 * another; this is how a bought upgrade reaches the player at the next level start.
 */
using System.Linq;
using Assets.Plugins.SmartLevelsMap.Scripts;
using Example;
using HardCodeLab.TutorialMaster;
using SolveTec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The level map and star unlock.</summary>
    public class MapTests : GameTest
    {
        [Fact]
        public void SelectingALevelLoadsItAndBackGoesToTheMenu()
        {
            Load("Main Menu");
            var managers = Find("Managers");
            Host.Click("PlayButton");
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            Assert.True(Host.Click("Level 1"));
            // The Managers object found in Main Menu is the same instance after moving to Home and
            // clicking a level. It carries over between scenes instead of being made again.
            Assert.Same(managers, EngineHost.SceneObjects.Single(g => g.name == "Managers"));
            Assert.Equal("Level 1", Object.FindObjectOfType<LevelSelectManager>().selectedLevelKey);
            Host.Click("SelectButton");
            Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
            Assert.Equal(GameState.Active, GameManager.State);

            // Loading Home directly, Back returns to Main Menu. Quit is checked through the
            // quitRequested flag.
            Load("Home");
            Host.Click("BackButton");
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
            Host.Click("QuitButton");
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void UnlockingNeedsEnoughStars()
        {
            Load("Home");
            var level2 = Find<MapLevel>("Level 2");
            // While Level 2 is locked, selecting it leaves the active scene as Home.
            Host.Click("Level 2");
            Host.Click("SelectButton");
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            // With no stars saved, the unlock attempt tints StarLabel (green below 0.8 after 0.2
            // s). It writes no progress and leaves the lock on.
            Host.Click("Unlock Level 2");
            EngineHost.Run(0.2f);
            Assert.True(Find<TMPro.TMP_Text>("StarLabel").color.g < 0.8f);
            Assert.Empty(LocalRepository.Instance.GetAll<LevelProgress>());
            Assert.True(level2.level.starLock.isLocked);

            // Three stars on Level 1 are enough. The unlock saves a Level 2 record flagged
            // isStarUnlocked, turns the icon and name white, and plays the unlock effect and
            // sound.
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 1", stars = 3, isCompleted = true });
            Host.Click("Unlock Level 2");
            var saved = LocalRepository.Instance.GetAll<LevelProgress>().Single(p => p.levelKey == "Level 2");
            Assert.True(saved.isStarUnlocked);
            Assert.False(level2.level.starLock.isLocked);
            Assert.Equal(("Level 2 icon", Color.white), (level2.LevelIcon.sprite.name, level2.LevelIcon.color));
            Assert.Equal(("Level 2", Color.white), (level2.NameLabel.text, level2.NameLabel.color));
            Assert.Contains(Object.FindObjectsOfType<EffectParticle>(), e => e.name == "Unlock(Clone)");
            Assert.Equal("unlock", SoundManager.Instance.sfxSource.oneShots.Last().name);
            Assert.False(level2.IsLocked);

            // After a reload the map rebuilds from the saved record. The unlock object no longer
            // takes a click, and there is still only one Level 2 record.
            Load("Home");
            level2 = Find<MapLevel>("Level 2");
            Assert.False(level2.IsLocked);
            Assert.Equal(("Level 2 icon", "Level 2"), (level2.LevelIcon.sprite.name, level2.NameLabel.text));
            Assert.False(Host.Click("Unlock Level 2"));
            Assert.Single(LocalRepository.Instance.GetAll<LevelProgress>(), p => p.levelKey == "Level 2");
            Host.Click("Level 2");
            Host.Click("SelectButton");
            Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>Upgrades and adaptions.</summary>
    public class UpgradeTests : GameTest
    {
        /// <summary>
        /// Counts the child pips under "&lt;type&gt; Pips" whose color is exactly white.
        /// </summary>
        static int LitPips(string type) => Find(type + " Pips").transform.Cast<Transform>().Count(p => p.GetComponent<Image>().color == Color.white);

        [Fact]
        public void BuyingAndRemovingAnUpgradeMovesPriceGoldAndAdaptions()
        {
            // A best score of 500 becomes 500 gold, as the check after removal confirms.
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 1", bestScore = 500 });
            Load("Home");
            Assert.Equal(("- 150", ""), (Text("Life NextPrice"), Text("Life LastPrice")));
            Assert.Equal("Adaption Left: 3", Text("AdaptionLabel"));

            // Buying Life takes 150 (500 to 350) and uses one of three adaptions. The next price
            // becomes 225 and the sell-back label shows "+ 150".
            Host.Click("Life Add");
            Assert.Equal(("- 225", "+ 150"), (Text("Life NextPrice"), Text("Life LastPrice")));
            Assert.Equal(1, LitPips("Life"));
            Assert.Equal("Life: 4", Text("Life Info"));
            Assert.Equal(350, PlayerStats.GetAvailableGold());
            Assert.Equal(2, GameSettings.Instance.AdaptionsLeft);
            Assert.Equal("Adaption Left: 2", Text("AdaptionLabel"));

            // The purchase applies on level load: max life and current life are both 4, and four
            // heart objects exist.
            Load("Level 1");
            Assert.Equal((4, 4), (Player.playerLife.MaxLife, Player.playerLife.Life));
            Assert.Equal(4, Find<LifeGUI>("Hearts").hearts.Count);

            Load("Home");
            // Removing the upgrade refunds 150 and returns the adaption, so prices, pips and gold
            // are back at their starting values.
            Host.Click("Life Remove");
            Assert.Equal(("- 150", ""), (Text("Life NextPrice"), Text("Life LastPrice")));
            Assert.Equal("Adaption Left: 3", Text("AdaptionLabel"));
            Assert.Equal(0, LitPips("Life"));
            Assert.Equal(500, PlayerStats.GetAvailableGold());
        }

        [Fact]
        public void AddingFailsWithoutAdaptionsThenWithoutGoldAndTheAdGivesThree()
        {
            // With zero adaptions left, Add flashes the adaption label and adds no stat.
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 1", bestScore = 200 });
            PlayerPrefs.SetInt("AdaptionsLeft", 0);
            Load("Home");
            Host.Click("Attack Add");
            EngineHost.Run(0.2f);
            Assert.True(Find<TMPro.TMP_Text>("AdaptionLabel").color.g < 0.8f);
            Assert.Empty(PlayerStats.PassiveStatList);

            // The ad button restores three adaptions. With 200 gold the first Attack upgrade (150)
            // succeeds. The second (225) fails on gold and flashes the gold label, leaving one
            // stat and two adaptions.
            Host.Click("AdaptionsButton");
            Assert.Equal(3, GameSettings.Instance.AdaptionsLeft);
            Assert.Equal("Adaption Left: 3", Text("AdaptionLabel"));
            Host.Click("Attack Add");
            Host.Click("Attack Add");
            EngineHost.Run(0.2f);
            Assert.True(Find<TMPro.TMP_Text>("GoldLabel").color.g < 0.8f);
            Assert.Single(PlayerStats.PassiveStatList);
            Assert.Equal(2, GameSettings.Instance.AdaptionsLeft);
        }

        [Fact]
        public void PricesRiseByHalfAndStopAtFive()
        {
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 1", bestScore = 5000, stars = 2 });
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 2", bestScore = 100, stars = 1, bestTime = 30 });
            PlayerPrefs.SetInt("AdaptionsLeft", 10);
            Load("Home");
            var row = Find<PassiveRowGUI>("Speed Row");
            // Each price is read before its Add. They follow 150 × 1.5^n with the fraction
            // dropped: 337.5 becomes 337, 506.25 becomes 506, and 759.375 becomes 759.
            var prices = Enumerable.Range(0, 5).Select(i => { int p = row.GetNextPassiveStatCost(); row.AddButtonClick(); return p; }).ToList();
            Assert.Equal(new[] { 150, 225, 337, 506, 759 }, prices);
            Assert.Equal("Max", Text("Speed NextPrice"));
            Assert.False(row.addButton.interactable);
            // Gold is the sum of best scores (5000 + 100) minus what was spent. Stars (2 + 1) and
            // times also sum across records, and the first stored Speed stat keeps its price of
            // 150.
            Assert.Equal(5100 - prices.Sum(), PlayerStats.GetAvailableGold());
            Assert.Equal((3, 5100, 30f), (PlayerStats.GetTotalStars(), PlayerStats.GetTotalScore(), PlayerStats.GetTotalTime()));
            Assert.Equal(150, PlayerStats.GetPassiveStats("Speed").First().price);
        }

        [Fact]
        public void EachBoughtStatAppliesAtTheNextLevelStart()
        {
            // One stat of every type is seeded. At level start, the player's life, bite damage,
            // speed and scale read 4, 2, 40 and 1.25.
            foreach (var type in new[] { "Life", "Attack", "Speed", "Size", "Other" })
                LocalRepository.Instance.Insert(new PassiveStat { type = type, price = 150 });
            Load("Level 1");
            Assert.Equal((4, 2, 40, 1.25f), (Player.playerLife.MaxLife, Player.biteAttack.damage, Player.movementSpeed.GetValue(), Player.transform.localScale.x));
        }
    }

    /// <summary>The tutorial and the terrain.</summary>
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Moves the player to (0, 5) and then to (0, -6), with 0.05 s at each, to enter and leave
        /// the trigger the tutorial waits on.
        /// </summary>
        static void TouchTrigger()
        {
            Place(Player.gameObject, 0, 5);
            EngineHost.Run(0.05f);
            Place(Player.gameObject, 0, -6);
            EngineHost.Run(0.05f);
        }

        [Fact]
        public void TheTutorialStepsOnWithEachTouchAndIsSkippedAfterItsEnd()
        {
            // ShowTutorial set to 1 makes the tutorial start at step 2. Time is frozen, and only
            // the tutorial panel is shown.
            PlayerPrefs.SetInt("ShowTutorial", 1);
            Load("Level 1");
            var tutorial = Object.FindObjectOfType<TutorialMasterManager>();
            var input = Player.GetComponent<InputController>();
            Assert.Equal(2, tutorial.activeTutorialId);
            Assert.Equal(0, Time.timeScale);
            Assert.False(Find("Interface Panel").activeSelf || Find("Controls Panel").activeSelf);
            Assert.True(Find("Tutorial Panel").activeSelf);

            // Next resumes time and input at step 1. The trigger then pauses at step 0 with input
            // off and the controls panel shown, and Next moves to step 3.
            Host.Click("TutorialNextButton");
            Assert.Equal((1, 1f, true), (tutorial.activeTutorialId, Time.timeScale, input.enabled));
            TouchTrigger();
            Assert.Equal((0, 0f, false), (tutorial.activeTutorialId, Time.timeScale, input.enabled));
            Assert.True(Find("Controls Panel").activeSelf);
            Host.Click("TutorialNextButton");
            Assert.Equal((3, 1f), (tutorial.activeTutorialId, Time.timeScale));
            // The last touch ends the tutorial and saves ShowTutorial as 0. It shows the interface
            // and Start panels, and resets the intro sequence to 0.
            TouchTrigger();
            Assert.False(tutorial.isPlaying);
            Assert.Equal(0, GameSettings.Instance.ShowTutorial);
            Assert.True(Find("Interface Panel").activeSelf && Find("Start Panel").activeSelf);
            Assert.Equal(0, Object.FindObjectOfType<Intro>().sequence);

            // On a second load with ShowTutorial at 0, touches start no tutorial and time keeps
            // running.
            Load("Level 1");
            Assert.Equal(1, Time.timeScale);
            tutorial = Object.FindObjectOfType<TutorialMasterManager>();
            Assert.Empty(tutorial.started);
            TouchTrigger();
            TouchTrigger();
            Assert.Empty(tutorial.started);
            Assert.False(Find("TutorialNextButton").activeSelf);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void TheTerrainIsBuiltFromThreeRunsOfPoints()
        {
            Load("Level 3");
            // The collider's 12 points form three runs. Points 1 to 4 step right by 2 without
            // going down. Points 5 to 8 step down by 2 without going left. The rest step left by 2
            // without going down. The same points are also the terrain's edge.
            var points = Find<EdgeCollider2D>("Sea Floor").points;
            Assert.Equal(12, points.Length);
            for (int i = 1; i < points.Length; i++)
            {
                var step = points[i] - points[i - 1];
                if (i <= 4) Assert.True(step.x == 2 && step.y >= 0);
                else if (i <= 8) Assert.True(step.x >= 0 && step.y == -2);
                else Assert.True(step.x == -2 && step.y >= 0);
            }
            Assert.Equal(points, Find<Ferr2DT_PathTerrain>("Sea Floor").edge);
        }
    }
}
