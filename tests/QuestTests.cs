/*
 * Tests for quests, level completion records and power-ups. Eat and Touch place the player so that
 * one frame of contact lands a bite or pickup. The tests then read quest state from LevelManager's
 * quest1 to quest3, the HUD star images, and the saved LevelProgress record. Quest's static events
 * are added and removed within try/finally so handlers don't stay attached.
 */
using System.Linq;
using SolveTec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Quests.</summary>
    public class QuestTests : GameTest
    {
        /// <summary>
        /// Player at the origin facing +x with the creature 1.2 units ahead, so one frame lands the
        /// bite.
        /// </summary>
        static void Eat(string creature)
        {
            Place(Player.gameObject, 0, 0);
            Player.transform.rotation = Quaternion.identity;
            Place(Find(creature), 1.2f, 0);
            EngineHost.Frame();
        }

        /// <summary>
        /// Places the player on the named object so the next frame triggers its contact.
        /// </summary>
        static void Touch(string name)
        {
            Place(Player.gameObject, Find(name).transform.position.x, Find(name).transform.position.y);
            EngineHost.Frame();
        }

        /// <summary>
        /// Returns the color of the named star image.
        /// </summary>
        static Color Yellow(string star) => Find<Image>(star).color;

        [Fact]
        public void EatingAndCollectingCountDownThenStarAndPopup()
        {
            Load("Level 1");
            // Eating one of two fish shows "1/2" and a green "1 left". After 1.1 s the first star
            // is half filled (0.5).
            Eat("Small Fish 1");
            Assert.Equal("1/2", Text("Status1"));
            Assert.Contains(Object.FindObjectsOfType<EffectLabel>(), l => l.label.text == "1 left" && l.label.color == Color.green);
            EngineHost.Run(1.1f);
            Assert.Equal(0.5f, Find<Image>("Star1").fillAmount, 3);
            // The second fish completes quest1. The star turns yellow, and the popup shows the
            // quest name with a starfish effect. The popup closes within 2.1 s.
            Eat("Small Fish 2");
            Assert.True(LevelManager.Instance.quest1.IsCompleted);
            Assert.Equal(Color.yellow, Yellow("Star1"));
            Assert.True(Find("QuestCompletePopup").activeSelf);
            Assert.Equal("Eat two fish", Find<Text>("QuestName").text);
            Assert.Contains(Object.FindObjectsOfType<EffectParticle>(), e => e.name == "Starfish(Clone)");
            EngineHost.Run(2.1f);
            Assert.False(Find("QuestCompletePopup").activeSelf);

            // A touched shell is deactivated and counted toward quest2.
            Touch("Shell 1");
            Assert.False(Find("Shell 1").activeSelf);
            Assert.Equal("1/2", Text("Status2"));
            Touch("Shell 2");
            Assert.Equal(Color.yellow, Yellow("Star2"));
            Assert.NotEqual(Color.yellow, Yellow("Star3"));
        }

        [Fact]
        public void EliminateSizeAndMultiAreaQuests()
        {
            Load("Level 2");
            var crate = Find<ObstacleLife>("Crate");
            // Two bites 0.3 s apart break the crate, which completes quest1.
            crate.TakeDamage(Player.biteAttack);
            EngineHost.Run(0.3f);
            crate.TakeDamage(Player.biteAttack);
            EngineHost.Frame();
            Assert.True(LevelManager.Instance.quest1.IsCompleted);

            // Three points complete quest2. A fourth leaves its progress at 3, so progress stops
            // at the target.
            for (int i = 0; i < 3; i++) Player.AddScore(1);
            Assert.True(LevelManager.Instance.quest2.IsCompleted);
            Player.AddScore(1);
            Assert.Equal(3, LevelManager.Instance.quest2.Progress);

            // One cave leaves quest3 open, and the second completes it. The popup shows its name,
            // and all three stars are yellow.
            Touch("Cave 1");
            Assert.False(LevelManager.Instance.quest3.IsCompleted);
            Assert.NotEqual(Color.yellow, Yellow("Star3"));
            Touch("Cave 2");
            Assert.True(LevelManager.Instance.quest3.IsCompleted);
            Assert.Equal("Visit both caves", Find<Text>("QuestName").text);
            Assert.Equal(Color.yellow, Yellow("Star1"));
            Assert.Equal(Color.yellow, Yellow("Star2"));
            Assert.Equal(Color.yellow, Yellow("Star3"));
        }

        [Fact]
        public void AreaObjectToAreaAndEatingOnlyThePlayersKills()
        {
            Load("Level 3");
            EngineHost.Frame();
            Assert.False(LevelManager.Instance.quest1.IsCompleted);
            // Touching the wreck area completes quest1. For quest2, the player alone in the area
            // does nothing. The pearl moved to (-20, -6) while the player is far away completes
            // it, so the object counts, not the player.
            Touch("Find the wreck");
            Assert.True(LevelManager.Instance.quest1.IsCompleted);

            Touch("Bring the pearl home");
            Assert.False(LevelManager.Instance.quest2.IsCompleted);
            Place(Player.gameObject, 40, 40);
            Place(Find("Pearl"), -20, -6);
            EngineHost.Frame();
            Assert.True(LevelManager.Instance.quest2.IsCompleted);

            // The tuna's last attacker belongs to the Whale. Reporting its death leaves quest3 at
            // 0, so only the player's kills count.
            var tuna = Find<CreatureLife>("Tuna");
            var stranger = Find<CreatureAI>("Whale");
            var attack = new GameObject("Other bite").AddComponent<AreaAttack>();
            attack.creature = stranger;
            attack.damage = 1;
            tuna.lastAttacker = attack;
            LevelManager.Instance.quest3.GetComponent<QuestEat>().OnTargetDestroyed(tuna);
            Assert.Equal(0, LevelManager.Instance.quest3.Progress);
        }

        [Fact]
        public void CompletionIsRaisedOnlyOnTheChangeAndProgressOnEverySet()
        {
            var quest = new GameObject("Quest").AddComponent<Quest>();
            int completed = 0, progressed = 0;
            Quest.QuestComplete onComplete = q => completed++;
            Quest.QuestProgress onProgress = q => progressed++;
            Quest.OnQuestCompleted += onComplete;
            Quest.OnQuestProgressed += onProgress;
            try
            {
                // Setting true, true, false, true raises completion twice: once per change from
                // false to true. Setting Progress to 1 twice raises progress twice, even though
                // the value is the same.
                quest.IsCompleted = true;
                quest.IsCompleted = true;
                quest.IsCompleted = false;
                quest.IsCompleted = true;
                quest.Progress = 1;
                quest.Progress = 1;
            }
            finally
            {
                Quest.OnQuestCompleted -= onComplete;
                Quest.OnQuestProgressed -= onProgress;
            }
            Assert.Equal((2, 2), (completed, progressed));
        }

        [Fact]
        public void TimeQuestCountsAtItsLimitAndThenExpires()
        {
            Load("Level 1");
            var quest = (QuestTime)LevelManager.Instance.quest3;
            // At 45 the objective reads "0 seconds left", and reaching the goal at (60, 0)
            // completes the quest. At 46 it reads "Time expired" and does not complete, so 45 is
            // the last passing value.
            quest.Progress = 45;
            Assert.Equal("0 seconds left", quest.QuestObjective());
            Place(Player.gameObject, 60, 0);
            EngineHost.Frame();
            Assert.True(quest.IsCompleted);

            Load("Level 1");
            quest = (QuestTime)LevelManager.Instance.quest3;
            quest.Progress = 46;
            Assert.Equal("Time expired", quest.QuestObjective());
            Place(Player.gameObject, 60, 0);
            EngineHost.Frame();
            Assert.False(quest.IsCompleted);
        }
    }

    /// <summary>Reaching the goal and records.</summary>
    public class GoalTests : GameTest
    {
        [Fact]
        public void ReachingTheGoalCompletesTheLevelCountsTheScoreAndSavesTheRecord()
        {
            Load("Level 1");
            // Score 12 plus 10 s of play, then the goal at x 60. Completion freezes time, while
            // the 15 s run lets the result panel finish.
            Player.AddScore(12);
            EngineHost.Run(10);
            Place(Player.gameObject, 60, 0);
            EngineHost.Frame();

            Assert.Equal(GameState.LevelCompleted, GameManager.State);
            Assert.Equal(0, Time.timeScale);
            Assert.True(Find("Highscore Panel").activeSelf);
            Assert.False(Find("Interface Panel").activeSelf);
            Assert.Equal("Level 1", Text("LevelName"));
            EngineHost.Run(15);
            Assert.Equal(Color.yellow, Find<Image>("ResultStar3").color);
            Assert.NotEqual(Color.yellow, Find<Image>("ResultStar1").color);
            Assert.Equal("Total Score", Text("ResultScoreFrom"));
            // The total is 12 + 50 + 100 = 162. It is saved along with 1 star and about 10 s,
            // marked as a new record, and read back on the next load.
            Assert.Equal((12 + 50 + 100).ToString(), Text("ResultScore"));
            Assert.Equal(Color.yellow, Find<Image>("RecordScoreImage").color);
            Assert.True(Find("RecordTimeImage").activeSelf);
            Assert.Equal("00:10", Text("ResultTime"));

            var saved = LocalRepository.Instance.GetAll<LevelProgress>().Single();
            Assert.Equal(("Level 1", 162, 1, true), (saved.levelKey, saved.bestScore, saved.stars, saved.isCompleted));
            Assert.Equal(10, saved.bestTime, 1);
            Assert.Equal("Level 1", GameSettings.Instance.LastPlayedLevel);

            Load("Level 1");
            Assert.Equal(162, LevelManager.Instance.recordScore);
            Assert.Equal(10, LevelManager.Instance.recordTime, 1);
        }

        [Fact]
        public void BestValuesOnlyImproveAndTheRecordIsInsertedOnceThenUpdated()
        {
            Load("Level 1");
            var lm = LevelManager.Instance;
            // CompleteLevel takes score, time, stars and size. A worse second run keeps the old
            // bests, with lower times counting as better. A better run replaces all four, and the
            // record is updated rather than inserted again.
            lm.CompleteLevel(100, 30, 2, 1.5f);
            Load("Level 1");
            lm = LevelManager.Instance;
            lm.CompleteLevel(80, 40, 1, 1.25f);
            var saved = LocalRepository.Instance.GetAll<LevelProgress>().Single();
            Assert.Equal((100, 30f, 2, 1.5f), (saved.bestScore, saved.bestTime, saved.stars, saved.size));
            lm.CompleteLevel(120, 20, 3, 2);
            saved = LocalRepository.Instance.GetAll<LevelProgress>().Single();
            Assert.Equal((120, 20f, 3, 2f), (saved.bestScore, saved.bestTime, saved.stars, saved.size));

            // A stored bestTime of 0 counts as having no time, so 55 replaces it.
            LevelManager.levelProgress.bestTime = 0;
            lm.CompleteLevel(0, 55, 0, 0);
            Assert.Equal(55, LevelManager.levelProgress.bestTime);

            // A null or unfinished quest gives 0 points and a completed one 100. Two completed
            // quests give 2 stars and 200 in total.
            Assert.Equal(0, lm.GetStarPoints(null));
            Assert.Equal(0, lm.GetStarPoints(lm.quest1));
            lm.quest1.CompleteQuest();
            lm.quest3.CompleteQuest();
            Assert.Equal(100, lm.GetStarPoints(lm.quest1));
            Assert.Equal(2, lm.GetNumberOfStarsCompleted());
            Assert.Equal(200, lm.GetAllStarPoints());
        }

        [Fact]
        public void ABeatenRecordIsNotFlaggedAgain()
        {
            // The existing record of 1000 points and 5 s beats this run. Nothing is gained,
            // neither record marker is shown, and the saved score stays 1000.
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 1", bestScore = 1000, bestTime = 5 });
            Load("Level 1");
            EngineHost.Run(10);
            Place(Player.gameObject, 60, 0);
            EngineHost.Frame();
            EngineHost.Run(15);
            Assert.Equal("0", Text("Gained"));
            Assert.Equal(Color.white, Find<Image>("RecordScoreImage").color);
            Assert.False(Find("RecordTimeImage").activeSelf);
            Assert.Equal(1000, LocalRepository.Instance.GetAll<LevelProgress>().Single().bestScore);
        }
    }

    /// <summary>Power-ups.</summary>
    public class PowerupTests : GameTest
    {
        /// <summary>
        /// Puts the player on the named power-up so the next frame picks it up.
        /// </summary>
        static void Touch(string name)
        {
            Place(Player.gameObject, Find(name).transform.position.x, Find(name).transform.position.y);
            EngineHost.Frame();
        }

        [Fact]
        public void LifeSpeedAndTimePowerups()
        {
            Load("Level 1");
            // Lifeup raises life from 1 to 2, hides itself, and shows "+ 1". Called directly with
            // value 5 from 2, it gives 3, which is capped at max life.
            Player.playerLife.Life = 1;
            Touch("Lifeup");
            Assert.Equal(2, Player.playerLife.Life);
            Assert.False(Find("Lifeup").activeSelf);
            Assert.Contains(Object.FindObjectsOfType<EffectLabel>(), l => l.label.text == "+ 1");

            Find<Lifeup>("Lifeup").value = 5;
            Find<Lifeup>("Lifeup").GetPower(Player);
            Assert.Equal(3, Player.playerLife.Life);

            EngineHost.Run(1.1f);
            // Timeup adds 10 s to the label and raises the limit to 70.
            var before = int.Parse(Text("TimeLabel"));
            Touch("Timeup");
            Assert.Equal(before + 10, int.Parse(Text("TimeLabel")));
            Assert.Equal(70, LevelManager.Instance.GetTime());

            // Speedup lifts speed from 30 to 50 and attaches a trail. After 3.1 s speed is 30
            // again and the Modifier component is gone.
            Touch("Speedup");
            Assert.Equal(50, Player.movementSpeed.GetValue());
            Assert.Contains(Object.FindObjectsOfType<EffectTrail>(), t => t.transform.parent == Player.transform);
            EngineHost.Run(3.1f);
            Assert.Equal(30, Player.movementSpeed.GetValue());
            Assert.Null(Player.GetComponent<Modifier>());
        }
    }
}
