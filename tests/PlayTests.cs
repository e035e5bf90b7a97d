/*
 * Tests for steering, pausing, retrying with ads, sharing, the outro, and small time rules.
 * Pointer input is scripted through Host.Run with "press x y" in screen pixels and "release", and
 * buttons are pressed with Host.Click. Ad, share and analytics results are read from or set on
 * static fields of those classes. Several tests reach game over through TimeOut, which runs past
 * the 60 s level limit.
 */
using System.IO;
using System.Linq;
using Example;
using SolveTec;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    /// <summary>Steering, pause, retry, share and outro.</summary>
    public class PlayTests : GameTest
    {
        [Fact]
        public void PressingRightSwimsThereAndGlidesAfterRelease()
        {
            Load("Level 1");
            var start = Player.transform.position.x;
            // Holding the press at (900, 360) for 1 s moves the player more than 1 unit in x, with
            // the z angle within 1 degree of level.
            Host.Run("press 900 360");
            EngineHost.Run(1);
            Assert.True(Player.transform.position.x > start + 1);
            Assert.InRange(Player.transform.eulerAngles.z, -1, 1);

            Host.Run("release");
            EngineHost.Frame();
            Assert.Contains(Object.FindObjectsOfType<EffectParticle>(), e => e.name == "Click(Clone)");
            Assert.Equal("click", SoundManager.Instance.sfxSource.oneShots.Last().name);
            // The target is the press point converted to world space at depth 30. The player keeps
            // gliding after release and ends within 4.5 units of it after 4 s.
            var point = Camera.main.ScreenToWorldPoint(new Vector3(900, 360, 30));
            EngineHost.Run(4);
            Assert.InRange(Vector2.Distance(Player.transform.position, point), 0, 4.5f);

            // A press at (640, 100) makes the player's y scale negative in one frame.
            Host.Run("press 640 100");
            EngineHost.Frame();
            Assert.True(Player.transform.localScale.y < 0);
            Host.Run("release");
        }

        [Fact]
        public void ControlButtonsMoveTurnAndFlipThePlayer()
        {
            Load("Level 1");
            var body = Player.GetComponent<Rigidbody2D>();
            // Forward gives positive x velocity, and rotating forward gives positive angular
            // velocity. Two backward presses come before the check that the spin has turned
            // negative. Flip changes the z angle by 180 degrees, give or take 2.
            Host.Click("ForwardButton");
            Assert.True(body.velocity.x > 0);
            Host.Click("RotateForwardButton");
            Assert.True(body.angularVelocity > 0);
            Host.Click("RotateBackwardButton");
            Host.Click("RotateBackwardButton");
            Assert.True(body.angularVelocity < 0);
            var angle = Player.transform.eulerAngles.z;
            Host.Click("FlipButton");
            Assert.InRange(Mathf.Abs(Mathf.Abs(Player.transform.eulerAngles.z - angle) - 180), 0, 2);
        }

        [Fact]
        public void PauseFreezesTimeAndIgnoresThePointerUntilResumed()
        {
            Load("Level 1");
            EngineHost.Run(2.1f);
            // While paused, 3 s of holding the pointer changes neither the time label nor the
            // player's position.
            Host.Click("PauseButton");
            Assert.Equal(GameState.Paused, GameManager.State);
            var label = Text("TimeLabel");
            var at = Player.transform.position;
            Host.Run("press 900 360");
            EngineHost.Run(3);
            Host.Run("release");
            Assert.Equal(label, Text("TimeLabel"));
            Assert.Equal(at, Player.transform.position);

            // Resume sets timeScale back to 1, and the countdown moves again.
            Host.Click("ResumeButton");
            Assert.Equal(1, Time.timeScale);
            EngineHost.Run(2);
            Assert.NotEqual(label, Text("TimeLabel"));
        }

        static void TimeOut()
        {
            // 61.2 s is past the 60 s limit, which leads to GameOver.
            EngineHost.Run(61.2f);
            Assert.Equal(GameState.GameOver, GameManager.State);
        }

        [Fact]
        public void RetryUsesARetryThenAnAdThenGoesBelowZeroWithoutAnAd()
        {
            Load("Level 1");
            // With one retry left, Retry uses it (1 to 0) and restarts the level, so
            // timeSinceLevelLoad is under 0.1 s.
            GameSettings.Instance.RetryLeft = 1;
            TimeOut();
            Host.Click("RetryButton");
            Assert.Equal(0, GameSettings.Instance.RetryLeft);
            Assert.Equal(GameState.Active, GameManager.State);
            Assert.InRange(Time.timeSinceLevelLoad, 0, 0.1f);

            // A frame is advanced after each restart so the reloaded level is running before
            // TimeOut.
            EngineHost.Frame();
            TimeOut();
            // With no retries left, Retry shows an ad. Afterwards RetryLeft reads 5 and the level
            // has restarted.
            Host.Click("RetryButton");
            Assert.Equal(1, Advertisement.shown);
            Assert.Equal(5, GameSettings.Instance.RetryLeft);
            Assert.InRange(Time.timeSinceLevelLoad, 0, 0.1f);

            GameSettings.Instance.RetryLeft = 0;
            EngineHost.Frame();
            TimeOut();
            // A skipped ad counts as shown (2 in total) but grants nothing, and the game stays
            // over. When no ad is ready, Retry restarts anyway, drops RetryLeft to -1, and shows
            // no ad.
            Advertisement.result = ShowResult.Skipped;
            Host.Click("RetryButton");
            Assert.Equal((2, 0, GameState.GameOver), (Advertisement.shown, GameSettings.Instance.RetryLeft, GameManager.State));
            Advertisement.ready = false;
            Host.Click("RetryButton");
            Assert.Equal(-1, GameSettings.Instance.RetryLeft);
            Assert.Equal(2, Advertisement.shown);
            Assert.InRange(Time.timeSinceLevelLoad, 0, 0.1f);
        }

        [Fact]
        public void ShareWritesAScreenshotAndSharesItWithTheLevelText()
        {
            Load("Level 1");
            Find("Highscore Panel").SetActive(true);
            Host.Click("ShareButton");
            EngineHost.Run(0.2f);
            // The screenshot is written to persistentDataPath/screenshot.png. The single share
            // pairs that file with a text naming the level, and a "SHARE-Level 1" analytics event
            // is recorded.
            var path = Path.Combine(Application.persistentDataPath, "screenshot.png");
            Assert.True(File.Exists(path));
            var (text, file) = NativeShare.shared.Single();
            Assert.Contains("Level 1", text);
            Assert.Equal(path, file);
            Assert.Contains(UnityEngine.Analytics.Analytics.events, e => e.name == "SHARE-Level 1");

            // The text-only share sends a fixed message.
            Host.Click("ShareTextButton");
            EngineHost.Run(0.2f);
            Assert.Equal("Come and swim with me!", NativeShare.shared.Last().text);
        }

        [Fact]
        public void OutroShowsTotalsAndItsMusic()
        {
            // Totals across records: time 75 + 50 = 125 s shows as "02:05", gold 400 + 100 − 150
            // spent shows as "350", and stars 2 + 1 shows as "3".
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 1", bestScore = 400, bestTime = 75, stars = 2 });
            LocalRepository.Instance.Insert(new LevelProgress { levelKey = "Level 2", bestScore = 100, bestTime = 50, stars = 1 });
            LocalRepository.Instance.Insert(new PassiveStat { type = "Life", price = 150 });
            Load("Level 1");
            Find("Highscore Panel").SetActive(true);
            Host.Click("OutroButton");
            Assert.True(Find("Outro Panel").activeSelf);
            Assert.False(Find("Interface Panel").activeSelf);
            Assert.False(Find("Highscore Panel").activeSelf);
            Assert.Equal("outro", SoundManager.Instance.musicSource.clip.name);
            Assert.Equal("02:05", Text("TotalTime"));
            Assert.Equal("350", Text("TotalGold"));
            Assert.Equal("3", Text("TotalStars"));
        }

        [Fact]
        public void TimeFormatsAndTimeLeftRules()
        {
            // Format is minutes:seconds with the fraction dropped. 3661 s gives "61:01", so
            // minutes don't roll into hours. The MS form adds milliseconds, where float error
            // makes 699 or 700.
            Assert.Equal("02:05", 125.7f.FloatToFormattedTime());
            Assert.Equal("61:01", 3661f.FloatToFormattedTime());
            Assert.Matches("^02:05:(699|700)$", 125.7f.FloatToFormattedTimeMS());

            Load("Level 1");
            // After 10.4 s of a 60 s limit, 50 whole seconds are left.
            EngineHost.Run(10.4f);
            Assert.Equal(50, LevelManager.Instance.GetTimeLeft());
            // timeScale is set back to 1 so time still passes while Paused. CheckTime leaves a
            // paused game alone even past the limit, and only ends the game once the state is
            // Active.
            GameManager.State = GameState.Paused;
            Time.timeScale = 1;
            EngineHost.Run(55);
            LevelManager.Instance.CheckTime();
            Assert.Equal(GameState.Paused, GameManager.State);
            Assert.True(LevelManager.Instance.GetTimeLeft() < 0);
            GameManager.State = GameState.Active;
            LevelManager.Instance.CheckTime();
            Assert.Equal(GameState.GameOver, GameManager.State);
        }

        [Fact]
        public void EachStateSetsItsTimeScale()
        {
            // Select is lazy, so Assert.Equal drives it: each state is set in order and timeScale
            // is read right after. Paused gives 0, Active 1, LevelCompleted 0, and GameOver 1.
            var scales = new[] { GameState.Paused, GameState.Active, GameState.LevelCompleted, GameState.GameOver }
                .Select(s => { GameManager.State = s; return Time.timeScale; });
            Assert.Equal(new float[] { 0, 1, 0, 1 }, scales);
        }

        [Fact]
        public void CooldownLetsAMoveThroughAfterAReleaseOrOnceTheWaitHasPassed()
        {
            Load("Level 1");
            var input = Player.GetComponent<InputController>();
            // The first Cooldown call passes. After a press, the component is disabled so only the
            // test's own calls reach Cooldown.
            Assert.True(input.Cooldown());
            Host.Run("press 900 360");
            EngineHost.Frame();
            input.enabled = false;
            // calls counts the first check after the press. A result of 10 means nine refusals and
            // a pass on the tenth call, and the next call is refused again.
            int calls = 1;
            while (!input.Cooldown()) calls++;
            Assert.Equal(10, calls);
            Assert.False(input.Cooldown());
            Host.Run("release");
        }
    }
}
