/*
 * Loads Level 1 and follows it from start to timeout. The level manager picks up quests numbered 1
 * to 3, the game goes Active with the level's music and header, and the countdown label runs down
 * from 60. The label is yellow by 7 seconds, and at zero the game is over with no engine errors
 * logged.
 */
using System.Linq;
using DoozyUI;
using SolveTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelStartTests : GameTest
    {
        [Fact]
        public void LoadingALevelFindsItsQuestsGoesActiveAndCountsDown()
        {
            Load("Level 1");

            var lm = LevelManager.Instance;
            Assert.Equal(new[] { 1, 2, 3 }, new[] { lm.quest1, lm.quest2, lm.quest3 }.Select(q => q.questNumber));
            Assert.Equal(GameState.Active, GameManager.State);
            Assert.Equal("Level 1 music", SoundManager.Instance.musicSource.clip.name);
            Assert.Equal("Level 1", Text("HeaderLabel"));
            Assert.Equal("0/2", Text("Status1"));

            // 3 s into the 60 s limit the label reads "57". At 53.5 s it reads "07", and a single
            // GUI label shows frame time and fps.
            EngineHost.Run(3);
            Assert.Equal("57", Text("TimeLabel"));
            EngineHost.Run(50.5f);
            Assert.Equal("07", Text("TimeLabel"));
            Assert.Equal(Color.yellow, Find<TMPro.TMP_Text>("TimeLabel").color);
            Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.labels.Single());

            EngineHost.Run(7.5f);
            Assert.Equal(GameState.GameOver, GameManager.State);
            Assert.True(Find("Gameover Panel").activeSelf);
            Assert.Equal("gameover", SoundManager.Instance.musicSource.clip.name);
            // The assert message joins all logged engine errors, so a failure prints them.
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
    }
}
