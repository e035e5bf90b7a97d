/*
 * Xunit tests for damage and death, sea mines, and obstacles. They load a named scene, put objects
 * at world coordinates with Place, and advance simulated time with EngineHost.Frame or
 * EngineHost.Run. They then check components found by name. HurtTests follows life, hearts,
 * knockback and game over. MineTests covers a mine's countdown, explosion, chaining and
 * replacement. ObstacleTests covers crates, a stone thrown on the player's behalf, and the clam
 * holding a pearl.
 */
using System.Linq;
using SolveTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Getting hurt and dying.</summary>
    public class HurtTests : GameTest
    {
        /// <summary>
        /// Counts only the heart objects that are active, so it measures what the HUD shows rather
        /// than the list's length. After Life is set to 1, it yields 1.
        /// </summary>
        static int HeartsShown => Find("Hearts").GetComponent<LifeGUI>().hearts.Count(h => h.activeSelf);

        [Fact]
        public void ASharkBiteTakesAHeartAndPushesBackUntilThePlayerDies()
        {
            Load("Level 2");
            var shark = Find<CreatureAI>("Shark");
            var player = Player;
            // The shark has to accept the Seeking state with the player as its target. The next
            // assert then shows that its single attack object is switched on, and the bites in the
            // loop depend on that.
            Assert.True(shark.SetState(CreatureState.Seeking, player));
            Assert.True(shark.attacks.Single().gameObject.activeSelf);
            // The loop assumes the player starts with 3 life. The first pass expects 2, the second
            // 1, and the third pass (life 0) is the killing bite, so it skips the per-hit checks.
            for (int life = 2; life >= 0; life--)
            {
                // The shark is at x 40 facing along +x, because the rotation is reset. The player
                // is 2.2 units ahead of it, so one frame is enough for the bite to land.
                Place(shark.gameObject, 40, 0);
                shark.transform.rotation = Quaternion.identity;
                Place(player.gameObject, 42.2f, 0);
                EngineHost.Frame();
                if (life > 0)
                {
                    Assert.Equal(life, player.playerLife.Life);
                    Assert.Equal(life, HeartsShown);
                    // A positive x velocity means the knockback pushes the player away from the
                    // shark, which sits at lower x.
                    Assert.True(player.GetComponent<Rigidbody2D>().velocity.x > 0);
                    Assert.True(player.playerLife.RecentlyDamaged);
                    // Moving the player out of reach and waiting 0.3 s lets the next pass land as
                    // a separate hit. DamageNeedsTheArmorReached shows that a repeat hit made at
                    // once is refused.
                    Place(player.gameObject, 0, 0);
                    EngineHost.Run(0.3f);
                }
            }
            Assert.Equal(GameState.GameOver, GameManager.State);
            Assert.True(Find("Gameover Panel").activeSelf);
            Assert.Equal("gameover", SoundManager.Instance.musicSource.clip.name);
            // Exactly one PLAYER_DEATH analytics event must exist. It carries the level key and
            // the name of the attacker that dealt the last bite.
            var death = UnityEngine.Analytics.Analytics.events.Single(e => e.name == "PLAYER_DEATH");
            Assert.Equal("Level 2", death.data["levelKey"]);
            Assert.Equal("Shark", death.data["attack"]);
            Assert.Contains(Object.FindObjectsOfType<EffectCreatureDeath>(), e => e.gameObject.activeSelf);
            // Player reads as null once the player object has been destroyed on death.
            Assert.Null(Player);
        }

        [Fact]
        public void DamageNeedsTheArmorReachedAndLifeNeverPassesMax()
        {
            Load("Level 1");
            var fish = Find<CreatureLife>("Big Fish");
            fish.armorType = AttackType.Heavy;
            var bite = Player.biteAttack;
            // A Light bite against Heavy armor is refused. The same bite object is then made Heavy
            // and lands. The bite is the player's own and is changed in place, which is why it is
            // set back to Light below.
            Assert.False(fish.TakeDamage(bite));
            bite.attackType = AttackType.Heavy;
            Assert.True(fish.TakeDamage(bite));
            fish.armorType = AttackType.Heavy;
            bite.attackType = AttackType.Light;
            EngineHost.Run(0.3f);
            // A light bite with the extra flag kills Small Fish 3. The immediate second call
            // returns false, so the same target can't be hit again at once.
            Assert.True(Find<CreatureLife>("Small Fish 3").TakeDamage(bite, true));
            Assert.False(Find<CreatureLife>("Small Fish 3").TakeDamage(bite, true));

            var life = Player.playerLife;
            // Setting Life above the maximum clamps it: 5 becomes 3, the player's max life in
            // Level 1.
            life.Life = 5;
            Assert.Equal(3, life.Life);
            // The hearts shown follow Life both down (3 to 1) and back up (1 to 3).
            life.Life = 1;
            Assert.Equal(1, HeartsShown);
            life.Life = 3;
            Assert.Equal(3, HeartsShown);
        }
    }

    /// <summary>Sea mines.</summary>
    public class MineTests : GameTest
    {
        /// <summary>
        /// Looks up whichever mine currently exists. It yields null after the mine is destroyed,
        /// which the checks for a missing mine rely on.
        /// </summary>
        static MineLife Mine => Object.FindObjectOfType<MineLife>();

        [Fact]
        public void ATouchedMineCountsDownExplodesAndIsReplaced()
        {
            Load("Level 2");
            // The mine starts near y 12. After 3.1 s it has come to rest at exactly (20, 6), where
            // the player is then placed beside it.
            Assert.InRange(Mine.transform.position.y, 11.9f, 12);
            EngineHost.Run(3.1f);
            Assert.Equal(new Vector3(20, 6), Mine.transform.position);

            // The player is 1.2 units left of the mine and facing it. One frame of contact starts
            // the countdown: Life drops from 3 to 2 and a red "2" label appears.
            Place(Player.gameObject, 18.8f, 6);
            Player.transform.rotation = Quaternion.identity;
            EngineHost.Frame();
            Assert.Equal(2, Mine.Life);
            Assert.Contains(Object.FindObjectsOfType<EffectLabel>(), l => l.label.text == "2" && l.label.color == Color.red);
            // The player backs off to x 16, while Small Fish 1 moves 2 units right of the mine.
            // After 1.1 s the count is 1, the sprite's green is below 0.9, and two one-shot sounds
            // have played.
            Place(Player.gameObject, 16, 6);
            Place(Find("Small Fish 1"), 22, 6);
            EngineHost.Run(1.1f);
            Assert.Equal(1, Mine.Life);
            Assert.True(Mine.spriteRenderer.color.g < 0.9f);
            Assert.Equal(2, Mine.audioSource.oneShots.Count);

            // One more second ends the countdown. The mine and the nearby fish are gone, and the
            // player loses one life (3 to 2). The player is pushed toward negative x, away from
            // the mine at x 20.
            EngineHost.Run(1);
            Assert.Null(Mine);
            Assert.Null(Find("Small Fish 1"));
            Assert.Equal(2, Player.playerLife.Life);
            Assert.True(Player.GetComponent<Rigidbody2D>().velocity.x < 0);
            Assert.Contains(Object.FindObjectsOfType<EffectParticle>(), e => e.name == "Explosion(Clone)");

            // The replacement is still missing 4.8 s after the explosion. It has appeared by 5.1
            // s, and there is exactly one.
            EngineHost.Run(4.8f);
            Assert.Null(Mine);
            EngineHost.Run(0.3f);
            Assert.Single(Object.FindObjectsOfType<MineLife>());
        }

        [Fact]
        public void MinesChainAndTheSpawnerMakesOneReplacement()
        {
            Load("Level 2");
            var spawner = Object.FindObjectOfType<MineSpawner>();
            // A second mine is placed at (23, 12) so that destroying the spawner's mine can chain
            // into it.
            var second = Object.Instantiate(Example.Prefabs.Mine(), new Vector3(23, 12), Quaternion.identity);
            EngineHost.Frame();
            var first = spawner.GetComponentInChildren<MineLife>();
            // Destroyed is called twice with a null source, and SpawnMine is also called directly.
            // Both mines are gone after a frame. After 5.5 s exactly one mine exists, so these
            // repeated triggers still yield a single replacement.
            first.Destroyed(null);
            first.Destroyed(null);
            spawner.SpawnMine();
            EngineHost.Frame();
            Assert.True(first == null && second == null);
            EngineHost.Run(5.5f);
            Assert.Single(Object.FindObjectsOfType<MineLife>());
        }
    }

    /// <summary>Obstacles, stones, drops and the clam.</summary>
    public class ObstacleTests : GameTest
    {
        [Fact]
        public void ACrateBreaksWithItsEffectAndDropsItsItems()
        {
            Load("Level 2");
            var crate = Find<ObstacleLife>("Crate");
            // Counts the "drop" one-shots already played, so the later assert measures only the
            // two drops from this crate.
            var before = SoundManager.Instance.sfxSource.oneShots.Count(c => c.name == "drop");
            Assert.True(crate.TakeDamage(Player.biteAttack));
            // The crate takes the bite but leaves the player's velocity at zero, so breaking
            // obstacles gives no knockback.
            Assert.Equal(Vector2.zero, Find<Rigidbody2D>("Player").velocity);
            // The 0.3 s wait lets the second bite count as a new hit. After it and one frame, the
            // crate is destroyed.
            EngineHost.Run(0.3f);
            crate.TakeDamage(Player.biteAttack);
            EngineHost.Frame();
            Assert.Null(Find("Crate"));
            // Both dropped collectables spawn at the crate's spot (12, -6), and each plays its own
            // drop sound. The break effect appears at the same point.
            Assert.Equal(2, Object.FindObjectsOfType<Collectable>().Count(c => c.transform.position == new Vector3(12, -6)));
            Assert.Equal(before + 2, SoundManager.Instance.sfxSource.oneShots.Count(c => c.name == "drop"));
            Assert.Contains(Object.FindObjectsOfType<EffectParticle>(), e => e.name == "ObstacleBreak(Clone)" && e.transform.position == new Vector3(12, -6));
        }

        [Fact]
        public void AStoneThePlayerTouchedHurtsWhatItHitsForThePlayer()
        {
            Load("Level 2");
            var stone = Find<StoneCollision>("Stone");
            // The player at (-4, 8.9) touches the stone for one frame, which records the player as
            // the stone's creature.
            Place(Player.gameObject, -4, 8.9f);
            EngineHost.Frame();
            Assert.Same(Player, stone.creature);
            // The player is moved far off and the fish is placed in the stone's path. The stone is
            // then sent right at speed 20. The fish dies within 0.3 s, and the score of at least 5
            // goes to the player who touched the stone.
            Place(Player.gameObject, -30, -10);
            Place(Find("Small Fish 1"), 0, 8);
            EngineHost.Frame();
            stone.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
            EngineHost.Run(0.3f);
            Assert.Null(Find("Small Fish 1"));
            Assert.True(Player.GetScore() >= 5);
        }

        [Fact]
        public void APearlInTheClamIsHeldAtItsSlot()
        {
            Load("Level 2");
            var pearl = Find<Rigidbody2D>("Pearl");
            // The pearl is sent downward at speed 20. One second later it is kinematic, stopped,
            // and held at the clam's slot (-14, -7.5), and the clam animator has received "Has
            // Pearl".
            pearl.velocity = new Vector2(0, -20);
            EngineHost.Run(1);
            Assert.True(pearl.isKinematic);
            Assert.Equal(Vector2.zero, pearl.velocity);
            Assert.Equal(new Vector3(-14, -7.5f), pearl.transform.position);
            Assert.Contains("Has Pearl", Find<Animator>("Clam").triggers);
        }
    }
}
