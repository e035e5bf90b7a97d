/*
 * Checks eating, scoring, growth and stat modifiers in EatingTests, and effect pools in
 * EffectTests, against loaded levels. InFrontOfMouth sets up a bite: it places the player at the
 * origin and the named creature at (1.2, 0), then runs one frame so the contact is handled. The
 * tests then read score, size level, scale, labels and pool contents. They often run the engine
 * for set seconds so combos lapse or effects expire.
 */
using System.Collections.Generic;
using System.Linq;
using SolveTec;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Eating, growing and orbs.</summary>
    public class EatingTests : GameTest
    {
        /// <summary>Puts the creature in front of the player's mouth.</summary>
        static void InFrontOfMouth(string creature)
        {
            Place(Player.gameObject, 0, 0);
            Place(Find(creature), 1.2f, 0);
            EngineHost.Frame();
        }

        [Fact]
        public void BitingALighterFishKillsItScoresAndItsOrbsFlyToThePlayer()
        {
            Load("Level 1");
            // Life starts at 2 so that reaching size level 1 can be seen raising it to 3.
            Player.playerLife.Life = 2;
            InFrontOfMouth("Small Fish 1");

            // The bite leaves a label reading 5 with the gold sprite, and one death effect. The
            // death effect's particles are drawn to the player, its clouds hold at most 5
            // particles, and the fish itself is gone.
            var label = Object.FindObjectsOfType<EffectLabel>().Single(l => l.label.text == "5");
            Assert.Equal("gold", label.spriteRenderer.sprite.name);
            var death = Object.FindObjectsOfType<EffectCreatureDeath>().Single();
            Assert.Equal(Player.transform, death.GetComponent<ParticleAttraction>().target);
            Assert.Equal(5, death.clouds.main.maxParticles);
            Assert.Null(Find("Small Fish 1"));

            // The five orbs reach the player at once, each adding 1 and the combo.
            Assert.Equal(0, death.root.particleCount);
            // Worked total: the bite's 5 plus orbs worth 2, 3, 4, 5 and 6 gives 25, which
            // ScoreLabel must show.
            Assert.Equal(5 + 2 + 3 + 4 + 5 + 6, Player.GetScore());
            Assert.Equal("25", Text("ScoreLabel"));
            // At 25 points the player is size level 1, scaled to 1.25, with Life 3, movement speed
            // 40 and SizeLabel 1.
            Assert.Equal(1, Player.GetSizeLevel());
            Assert.Equal(1.25f, Player.transform.localScale.x, 3);
            Assert.Equal(3, Player.playerLife.Life);
            Assert.Equal(40, Player.movementSpeed.GetValue());
            Assert.Equal("1", Text("SizeLabel"));
        }

        [Fact]
        public void AHeavierFishIsNotBitten()
        {
            Load("Level 1");
            // Half a second at the mouth must leave Big Fish at Life 1 and the score at 0.
            InFrontOfMouth("Big Fish");
            EngineHost.Run(0.5f);
            Assert.Equal(1, Find<CreatureLife>("Big Fish").Life);
            Assert.Equal(0, Player.GetScore());
        }

        [Fact]
        public void ScoreCombosWithinTwoSecondsCapAtFiveAndGrowOneLevelPerCall()
        {
            Load("Level 1");
            var player = Player;
            // Seven quick AddScore(1) calls are expected to count 1, 2, 3, 4, 5, 6 and again 6, so
            // the bonus stops rising after the sixth call. The 27 points reach size level 1 only.
            for (int i = 0; i < 7; i++) player.AddScore(1);
            Assert.Equal(1 + 2 + 3 + 4 + 5 + 6 + 6, player.GetScore());
            Assert.Equal(1, player.GetSizeLevel());
            // After 2.2 s the combo has lapsed. AddScore(100) then raises the size level only to
            // 2, and one more point to 3, so a single call grows at most one level. comboPoints
            // reads 1 afterwards.
            EngineHost.Run(2.2f);
            Assert.False(player.isCombo);
            player.AddScore(100);
            Assert.Equal(2, player.GetSizeLevel());
            player.AddScore(1);
            Assert.Equal(3, player.GetSizeLevel());
            Assert.Equal(1, player.comboPoints);
        }

        [Fact]
        public void GrowingKeepsAFlippedSignAndTheSizeFillIsWithinTheBand()
        {
            Load("Level 1");
            var player = Player;
            // A negative y scale keeps its sign through growth: AddSize(25) from (1, -1, 1) must
            // give (1.25, -1.25, 0), and GetSize 1.25.
            player.transform.localScale = new Vector3(1, -1, 1);
            player.AddSize(25);
            Assert.Equal(new Vector3(1.25f, -1.25f, 0), player.transform.localScale);
            Assert.Equal(1.25f, player.GetSize());

            // 20 points, then 10 more 1.5 s later, must end strictly between 30 and 50. So the
            // second call counted for more than its 10.
            player.AddScore(20);
            EngineHost.Run(1.5f);
            player.AddScore(10);
            EngineHost.Run(0.5f);
            Assert.Equal(1, player.GetSizeLevel());
            Assert.True(player.GetScore() > 30 && player.GetScore() < 50);
            // At size level 1 the icon fill is (score − 20) / 30; for example a score of 35 gives
            // 0.5.
            Assert.Equal((player.GetScore() - 20f) / 30f, Find<UnityEngine.UI.Image>("SizeIcon").fillAmount, 3);
        }

        [Fact]
        public void StatModifiersAddRemoveAndClear()
        {
            // From a base of 10, modifiers 3 and -1 give 12 and the null modifier adds nothing.
            // Removing the 3 gives 9. Clear leaves no modifiers and the base 10.
            var stat = new Stat();
            stat.AddValue(10);
            var three = new Modifier { value = 3 };
            var minusOne = new Modifier { value = -1 };
            stat.AddModifier(three);
            stat.AddModifier(minusOne);
            stat.AddModifier(null);
            Assert.Equal(12, stat.GetValue());
            stat.RemoveModifier(three);
            Assert.Equal(9, stat.GetValue());
            stat.Clear();
            Assert.False(stat.HasModifier());
            Assert.Equal(10, stat.GetValue());
        }

        [Fact]
        public void BiteNeedsAStrictlyLighterBodyUnlessSizeDoesNotMatter()
        {
            Load("Level 1");
            // With Small Fish 1's mass set to 2, the bite fails and its Life stays 1. With
            // sizeDoesMatter off, the player then eats Big Fish outright.
            Find<Rigidbody2D>("Small Fish 1").mass = 2;
            InFrontOfMouth("Small Fish 1");
            Assert.Equal(1, Find<CreatureLife>("Small Fish 1").Life);

            Player.biteAttack.sizeDoesMatter = false;
            InFrontOfMouth("Big Fish");
            Assert.Null(Find("Big Fish"));
        }

        [Fact]
        public void DamageIsIgnoredWithinTheImmunityWindow()
        {
            Load("Level 2");
            var shark = Find<CreatureLife>("Shark");
            var bite = Player.biteAttack;
            // A second bite with no time passed is refused and Life stays 4. After 0.25 s a bite
            // lands again and Life drops to 3.
            Assert.True(shark.TakeDamage(bite));
            Assert.False(shark.TakeDamage(bite));
            Assert.Equal(4, shark.Life);
            EngineHost.Run(0.25f);
            Assert.True(shark.TakeDamage(bite));
            Assert.Equal(3, shark.Life);
        }
    }

    /// <summary>Effects and pools.</summary>
    public class EffectTests : GameTest
    {
        [Fact]
        public void EffectsShowFromTheirPoolsAndTurnOffAfterTheirDuration()
        {
            Load("Level 1");
            var label = EffectManager.Instance.labelEffect;
            // The label takes its one pooled copy from the Label pool, the same object
            // ObjectManager holds under that name, with the given text, green colour and gold
            // icon.
            label.StartEffect("+ 3", new Vector3(5, 5), EffectManager.Instance.goldIcon, EffectColor.Green, 2, Direction.Right);
            var copy = label.pool.pooledObjects.Single().GetComponent<EffectLabel>();
            Assert.True(copy.gameObject.activeSelf);
            Assert.Equal(("+ 3", Color.green, "gold"), (copy.label.text, copy.label.color, copy.spriteRenderer.sprite.name));
            Assert.Same(ObjectManager.Instance.ObjectPools["Label"], label.pool);
            // After 1 s the copy has drifted to x of at least 5, and by 2.1 s, past its duration
            // of 2, it is off. A new label then reuses that copy, while a second one started while
            // the first is still on makes the pool grow to 2.
            EngineHost.Run(1);
            Assert.True(copy.transform.position.x >= 5);
            EngineHost.Run(1.1f);
            Assert.False(copy.gameObject.activeSelf);
            label.StartEffect("again", Vector3.zero);
            Assert.Single(label.pool.pooledObjects);
            label.StartEffect("busy", Vector3.zero);
            Assert.Equal(2, label.pool.pooledObjects.Count);

            var emoji = EffectManager.Instance.emojiHappy;
            // The emoji follows its linked object: after the player moves to (3, 4) and a frame
            // runs, it sits at the same spot.
            emoji.StartEffect(Player.gameObject);
            var shown = emoji.pool.pooledObjects.Single().GetComponent<EffectEmoji>();
            Player.transform.position = new Vector3(3, 4);
            EngineHost.Frame();
            Assert.Equal(new Vector3(3, 4), shown.transform.position);

            var trail = Find<Speedup>("Speedup").trailEffect;
            // The trail copy is parented to the player's transform and is off 0.6 s later, past
            // its 0.5 s duration.
            trail.StartEffect(Player.transform, 0.5f);
            var trailCopy = trail.pool.pooledObjects.Single();
            Assert.Equal(Player.transform, trailCopy.transform.parent);
            EngineHost.Run(0.6f);
            Assert.False(trailCopy.activeSelf);

            var particle = EffectManager.Instance.fishDeath;
            // Started with true as the last argument, fishDeath's pooled copy must hold 5
            // particles at once.
            particle.StartEffect(new Vector3(1, 1), null, true);
            Assert.Equal(5, particle.pool.pooledObjects.Single().GetComponent<ParticleSystem>().particleCount);
        }

        [Fact]
        public void GuiAndScaleEffectsFollowTheirTargets()
        {
            Load("Level 1");
            // A GUI effect built at run time on a prefab asset shows the given text. After 1.9 of
            // its 2 seconds, its copy sits more than 20 units above the player.
            var gui = Example.Prefabs.Asset("Gui Label");
            gui.AddComponent<TextMeshProUGUI>();
            var effectGUI = gui.AddComponent<EffectGUI>();
            effectGUI.cgName = "Gui Label";
            effectGUI.displayDuration = 2;
            effectGUI.StartEffect("Level up", Player.transform);
            var copy = effectGUI.pool.pooledObjects.Single();
            Assert.Equal("Level up", copy.GetComponent<TextMeshProUGUI>().text);
            EngineHost.Run(1.9f);
            Assert.True(copy.transform.position.y > Player.transform.position.y + 20);

            var scale = Example.Prefabs.Asset("Scale");
            scale.AddComponent<EffectEmoji>();
            // The scale effect's copy carries an EffectEmoji, which must end up linked to the
            // player object.
            var scaleEffect = scale.AddComponent<ScaleEffect>();
            scaleEffect.cgName = "Scale";
            scaleEffect.StartEffect(Player.gameObject);
            Assert.Equal(Player.gameObject, scaleEffect.pool.pooledObjects.Single().GetComponent<EffectEmoji>().linkedObject);
        }

        [Fact]
        public void APoolReusesAnInactiveCopyGrowsOrGivesNull()
        {
            Load("Level 1");
            var template = Example.Prefabs.Asset("Bubble");
            // Pool of one copy that cannot grow. A second CreatePool under the name Bubble returns
            // the same pool even with another template. The same inactive copy comes back until it
            // is activated, then null. Once canGrow is set, a new copy is made and handed out
            // already active.
            var pool = ObjectPooler.CreatePool(template, "Bubble", null, 1, false);
            Assert.Same(pool, ObjectPooler.CreatePool(Example.Prefabs.Asset("Other"), "Bubble"));
            var first = pool.GetPooledObject();
            Assert.Same(first, pool.GetPooledObject());
            first.SetActive(true);
            Assert.Null(pool.GetPooledObject());
            pool.canGrow = true;
            var grown = pool.GetPooledObject();
            Assert.NotSame(first, grown);
            Assert.True(grown.activeSelf);
        }

        [Fact]
        public void LabelDirectionsStayOnTheirSide()
        {
            Load("Level 1");
            var label = EffectManager.Instance.labelEffect;
            // Repeated twenty times so any variation between calls is covered. Each direction must
            // stay on its side, with Up's x within ±10 for a magnitude of 10.
            for (int i = 0; i < 20; i++)
            {
                var up = label.GetDirectionVector(Vector3.zero, Direction.Up, 10);
                var down = label.GetDirectionVector(Vector3.zero, Direction.Down, 10);
                var right = label.GetDirectionVector(Vector3.zero, Direction.Right, 10);
                var left = label.GetDirectionVector(Vector3.zero, Direction.Left, 10);
                Assert.True(up.y >= 0 && down.y <= 0 && right.x >= 0 && left.x <= 0);
                Assert.InRange(up.x, -10, 10);
            }
            // An undefined Direction, 9, gives straight up with y 10, and an undefined
            // EffectColor, 9, falls back to white.
            Assert.Equal(10, label.GetDirectionVector(Vector3.zero, (Direction)9, 10).y);
            var colours = new[] { EffectColor.White, EffectColor.Yellow, EffectColor.Red, (EffectColor)9 }.Select(c =>
            {
                label.StartEffect("x", Vector3.zero, null, c);
                return label.pool.pooledObjects.Last().GetComponent<EffectLabel>().label.color;
            });
            Assert.Equal(new[] { Color.white, Color.yellow, Color.red, Color.white }, colours);
        }
    }
}
