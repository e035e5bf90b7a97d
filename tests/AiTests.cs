/*
 * Exercises creature AI in loaded levels by moving objects, stepping the engine and asserting on
 * CreatureAI state, emoji effects, sound one-shots and rigidbody spin. Each test loads a level by
 * name and looks creatures up by name through AI. Some tests let time pass by running frames
 * through EngineHost. Others call state and behaviour methods directly with a hand-set
 * lastActionInterval, so each call counts as that many seconds without waiting. ShowsEmoji scans
 * every EffectEmoji in the scene for one linked to the creature's emojiPosition with the given
 * name.
 */
using System.Linq;
using Example;
using SolveTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Creature AI.</summary>
    public class AiTests : GameTest
    {
        static CreatureAI AI(string name) => Find<CreatureAI>(name);

        /// <summary>
        /// Converting to Vector2 drops z, so only the x and y separation is measured.
        /// </summary>
        static float Distance(Component a, Component b) => Vector2.Distance(a.transform.position, b.transform.position);

        /// <summary>True when the named emoji is showing on the creature.</summary>
        static bool ShowsEmoji(CreatureAI ai, string emoji) =>
            Object.FindObjectsOfType<EffectEmoji>().Any(e => e.linkedObject == ai.emojiPosition && e.cgName == emoji);

        [Fact]
        public void AFishFleesAHeavierPlayerAndTheSharkSwumToWakesStaysAwakeRoarsAndBites()
        {
            Load("Level 2");
            var fish = AI("Small Fish 1");
            var player = Player;
            // With the player at (8, 4), two seconds must be enough for Small Fish 1 to switch to
            // Fleeing and show the Shocked emoji.
            Place(player.gameObject, 8, 4);
            EngineHost.Run(2);
            Assert.Equal(CreatureState.Fleeing, fish.GetState());
            Assert.True(ShowsEmoji(fish, "Shocked"));
            // This distance is the baseline: two more seconds must widen it by over half a unit,
            // so the fish is really moving off and is not just flagged as fleeing.
            float near = Distance(fish, player);
            EngineHost.Run(2);
            Assert.True(Distance(fish, player) > near + 0.5f);

            // Reloading gives a fresh copy of the level, so the shark part starts from the level's
            // initial state and not from the first part's positions.
            Load("Level 2");
            player = Player;
            var shark = AI("Shark");
            // The press at (1100, 360) lies right of the centre of the 1280 by 720 screen. Frames
            // then run until the shark's skinned mesh renderer reports visible, capped at 1200 so
            // a failure ends instead of looping forever.
            Host.Run("press 1100 360");
            for (int i = 0; i < 1200 && !shark.cSkinnedMeshRenderer.isVisible; i++) EngineHost.Frame();
            Assert.True(shark.gameObject.activeSelf);
            // Two and a half more seconds must leave the shark active, so once it has been seen it
            // does not drop back to inactive.
            EngineHost.Run(2.5f);
            Assert.True(shark.gameObject.activeSelf);
            // Again capped at 1200 frames; once Seeking is reached, the Angry emoji and a last sfx
            // one-shot named roar must both be present.
            for (int i = 0; i < 1200 && shark.GetState() != CreatureState.Seeking; i++) EngineHost.Frame();
            Assert.True(ShowsEmoji(shark, "Angry"));
            Assert.Equal("roar", SoundManager.Instance.sfxSource.oneShots.Last().name);
            // The shark's world position is turned into screen coordinates and rounded to whole
            // pixels by the 0 format. The press is sent there, and after one second the player's
            // Life must read 2.
            var toShark = Camera.main.WorldToScreenPoint(shark.transform.position);
            Host.Run($"press {toShark.x:0} {toShark.y:0}");
            EngineHost.Run(1);
            Assert.Equal(2, player.playerLife.Life);
        }

        [Fact]
        public void ABittenFishFleesItsAttacker()
        {
            Load("Level 3");
            var tuna = AI("Tuna");
            // One frame with the player at (6.8, 3) is enough: the tuna must then have Life 1, be
            // Fleeing, target the player and show Shocked.
            Place(Player.gameObject, 6.8f, 3);
            EngineHost.Frame();
            Assert.Equal(1, tuna.GetComponent<CreatureLife>().Life);
            Assert.Equal(CreatureState.Fleeing, tuna.GetState());
            Assert.Equal(Player, tuna.targetCreature);
            Assert.True(ShowsEmoji(tuna, "Shocked"));
        }

        [Fact]
        public void StatesNeedATargetAndABehaviourAndFollowTheMassRules()
        {
            Load("Level 1");
            var fish = AI("Small Fish 1");
            var idle = fish.GetComponent<FishIdle>();
            var big = AI("Big Fish");
            // Seeking without a target is refused, and with fleeingBehavior nulled Fleeing is
            // refused even with a target. The state stays Idle, and the behaviour is put back
            // before the vision checks that need it.
            Assert.False(fish.SetState(CreatureState.Seeking));
            fish.fleeingBehavior = null;
            Assert.False(fish.SetState(CreatureState.Fleeing, big));
            Assert.Equal(CreatureState.Idle, fish.GetState());
            fish.fleeingBehavior = fish.GetComponent<FishFleeing>();

            // The same sighting of the player sends the small fish to Fleeing but Big Fish to
            // Seeking.
            idle.OnPlayerInVision(Player);
            Assert.Equal(CreatureState.Fleeing, fish.GetState());
            big.GetComponent<FishIdle>().OnPlayerInVision(Player);
            Assert.Equal(CreatureState.Seeking, big.GetState());

            // Hostile sightings of creatures: Big Fish seeing Small Fish 1 seeks it, but seeing
            // itself stays Idle. The small fish seeing Big Fish flees. Each case starts from Idle,
            // set and checked through SetState's true result.
            Assert.True(fish.SetState(CreatureState.Idle));
            big.GetComponent<FishIdle>().OnHostileInVision(fish);
            Assert.Equal(CreatureState.Seeking, big.GetState());
            Assert.True(big.SetState(CreatureState.Idle));
            big.GetComponent<FishIdle>().OnHostileInVision(big);
            Assert.Equal(CreatureState.Idle, big.GetState());
            idle.OnHostileInVision(big);
            Assert.Equal(CreatureState.Fleeing, fish.GetState());

            Assert.True(fish.SetState(CreatureState.Idle));
            // Neutral sightings only turn the fish. With Big Fish at (6, 2) the angular velocity
            // goes negative, and with Small Fish 2 placed on the same spot it goes positive.
            // Either way the state stays Idle.
            Place(big.gameObject, 6, 2);
            idle.OnNeutralInVision(big);
            Assert.True(fish.cRigidBody2D.angularVelocity < 0);
            Place(AI("Small Fish 2").gameObject, 6, 2);
            idle.OnNeutralInVision(AI("Small Fish 2"));
            Assert.True(fish.cRigidBody2D.angularVelocity > 0);
            Assert.Equal(CreatureState.Idle, fish.GetState());

            // A friendly sighting makes the fish seek that creature and take it as targetCreature.
            idle.OnFreindlyInVision(big);
            Assert.Equal(CreatureState.Seeking, fish.GetState());
            Assert.Equal(big, fish.targetCreature);
        }

        [Fact]
        public void ChasingAndFleeingEndAfterTheirDurationOrWithoutATarget()
        {
            Load("Level 1");
            var fish = AI("Small Fish 1");
            var big = AI("Big Fish");
            Assert.True(fish.SetState(CreatureState.Seeking, big));
            // Entering Seeking must have activated every attack object.
            Assert.True(fish.attacks.All(a => a.gameObject.activeSelf));
            // Each BehaviorAction call counts as 3 seconds here. One call leaves the chase
            // running, but by the third it has run out and the state is Idle.
            fish.seekingBehavior.lastActionInterval = 3;
            fish.seekingBehavior.BehaviorAction();
            Assert.Equal(CreatureState.Seeking, fish.GetState());
            fish.seekingBehavior.BehaviorAction();
            fish.seekingBehavior.BehaviorAction();
            Assert.Equal(CreatureState.Idle, fish.GetState());

            Assert.True(fish.SetState(CreatureState.Fleeing, big));
            fish.fleeingBehavior.BehaviorAction();
            Assert.Equal(CreatureState.Fleeing, fish.GetState());
            // With targetCreature cleared, the very next action ends fleeing, without waiting for
            // any duration.
            fish.targetCreature = null;
            fish.fleeingBehavior.BehaviorAction();
            Assert.Equal(CreatureState.Idle, fish.GetState());
        }

        [Fact]
        public void TurnsTakeTheShortWayAndABlockedCreatureFlipsAfterStuckDuration()
        {
            Load("Level 2");
            var fish = AI("Small Fish 1");
            // Base rotate speed: each turn below must spin faster than three times this in the
            // asserted direction.
            float speed = fish.rotateSpeed.GetValue();
            // From the origin, a target at (-10, 1) gives positive spin and one at (-10, -1)
            // negative spin. So the sign follows the side of the x axis the target lies on.
            // RotateAway from (10, 1) and (10, -1) gives negative and positive spin.
            CreatureAction.RotateToward(fish, Vector3.zero, new Vector3(-10, 1));
            Assert.True(fish.cRigidBody2D.angularVelocity > speed * 3);
            CreatureAction.RotateToward(fish, Vector3.zero, new Vector3(-10, -1));
            Assert.True(fish.cRigidBody2D.angularVelocity < -speed * 3);
            CreatureAction.RotateAway(fish, Vector3.zero, new Vector3(10, 1));
            Assert.True(fish.cRigidBody2D.angularVelocity < -speed * 3);
            CreatureAction.RotateAway(fish, Vector3.zero, new Vector3(10, -1));
            Assert.True(fish.cRigidBody2D.angularVelocity > speed * 3);

            // At (-11, -2) an obstacle is in range and each ExecuteBehavior counts as 1.5 s. The
            // first call puts 1.5 into stuckTime and sets the spin to the base speed, and the
            // second leaves rotation at 0 degrees. Only the third resets stuckTime to 0 and flips
            // the fish to 180 degrees, after which no obstacle is in range.
            Place(fish.gameObject, -11, -2);
            fish.cRigidBody2D.angularVelocity = 0;
            var idle = fish.idleBehavior;
            idle.lastActionInterval = 1.5f;
            Assert.True(fish.HasObstacleInRange());
            idle.ExecuteBehavior();
            Assert.Equal(1.5f, fish.stuckTime);
            Assert.Equal(speed, fish.cRigidBody2D.angularVelocity);
            idle.ExecuteBehavior();
            Assert.Equal(0, fish.transform.eulerAngles.z, 3);
            idle.ExecuteBehavior();
            Assert.Equal(0, fish.stuckTime);
            Assert.Equal(180, fish.transform.eulerAngles.z, 3);
            Assert.False(fish.HasObstacleInRange());
        }

        [Fact]
        public void TheSharkChasesOnlyThePlayerTurnsFasterWhileFarAndSeesNothingBehindARock()
        {
            Load("Level 2");
            var shark = AI("Shark");
            var player = Player;
            // Small Fish 1 is moved away to (44, 0) and the player to the origin; one idle action
            // must leave the shark Idle.
            Place(AI("Small Fish 1").gameObject, 44, 0);
            Place(player.gameObject, 0, 0);
            EngineHost.Frame();
            shark.idleBehavior.BehaviorAction();
            Assert.Equal(CreatureState.Idle, shark.GetState());

            // Visibility is checked from three spots. From (-16, -2) the player is not listed, and
            // from (-16, 6) it is, while the shark never lists itself. From (20, 0) the player is
            // not listed again. A frame runs after each move before checking.
            Place(shark.gameObject, -16, -2);
            EngineHost.Frame();
            Assert.DoesNotContain(player.transform, shark.GetVisibleTargets());
            Place(shark.gameObject, -16, 6);
            EngineHost.Frame();
            Assert.Contains(player.transform, shark.GetVisibleTargets());
            Assert.DoesNotContain(shark.transform, shark.GetVisibleTargets());
            Place(shark.gameObject, 20, 0);
            EngineHost.Frame();
            Assert.DoesNotContain(player.transform, shark.GetVisibleTargets());

            // The shark starts the chase from (20, 0) with the player at the origin. The first
            // action adds a rotate-speed modifier and the second removes it. After moving to (5,
            // 0), an action adds none.
            Assert.True(shark.SetState(CreatureState.Seeking, player));
            var seeking = shark.seekingBehavior;
            seeking.BehaviorAction();
            Assert.True(shark.rotateSpeed.HasModifier());
            seeking.BehaviorAction();
            Assert.False(shark.rotateSpeed.HasModifier());
            Place(shark.gameObject, 5, 0);
            EngineHost.Frame();
            seeking.BehaviorAction();
            Assert.False(shark.rotateSpeed.HasModifier());
        }

        [Fact]
        public void TheWhaleOpensItsMouthPullsWhatItSeesAndClosesAfterItsDuration()
        {
            Load("Level 3");
            var whale = AI("Whale");
            var player = Player;
            // With the player at (58, 0), entering Seeking alone must open the mouth via the
            // animator bool Open, activate suckingForce, play the whale song and show Drool.
            Place(player.gameObject, 58, 0);
            EngineHost.Frame();
            var seeking = (WhaleSeeking)whale.seekingBehavior;
            Assert.True(whale.SetState(CreatureState.Seeking, player));
            Assert.True(whale.animator.GetBool("Open"));
            Assert.True(seeking.suckingForce.activeSelf);
            Assert.Equal("whale song", SoundManager.Instance.sfxSource.oneShots.Last().name);
            Assert.True(ShowsEmoji(whale, "Drool"));
            // One action plus one frame must already give the player a negative x velocity.
            seeking.BehaviorAction();
            EngineHost.Frame();
            Assert.True(player.cRigidBody2D.velocity.x < 0);

            // At 10 s per call, two calls end the seeking: the state returns to Idle, Open is
            // false and suckingForce is inactive.
            seeking.lastActionInterval = 10;
            seeking.BehaviorAction();
            seeking.BehaviorAction();
            Assert.Equal(CreatureState.Idle, whale.GetState());
            Assert.False(whale.animator.GetBool("Open"));
            Assert.False(seeking.suckingForce.activeSelf);
        }

        [Fact]
        public void ACreatureWithoutASkinnedMeshGetsASpawnPointAndActionsAimFromWhereItIs()
        {
            Load("Level 1");
            CreatureAI plain = null;
            // EngineHost.Build runs the lambda to make a creature with a Rigidbody2D and a sprite
            // mesh instance but no skinned mesh renderer. Assert.True on spawnPoint goes through
            // the object's bool conversion, so it checks that one was set.
            EngineHost.Build(() =>
            {
                plain = new GameObject("Plain Fish").AddComponent<CreatureAI>();
                plain.gameObject.AddComponent<Rigidbody2D>();
                plain.cSpriteMeshInstace = plain.gameObject.AddComponent<Anima2D.SpriteMeshInstance>();
                plain.cSpriteMeshInstace.spriteMesh = new Anima2D.SpriteMesh();
            });
            Assert.True(plain.spawnPoint);

            var fish = AI("Small Fish 1");
            // Worked numbers: from (4, 4), looking at (4, 8) is straight up, 90 degrees. The
            // expected (6, 4) is (4, 4) plus the velocity (1, 0) times 2.
            Place(fish.gameObject, 4, 4);
            CreatureAction.LookAt(fish, new Vector3(4, 8));
            Assert.Equal(90, fish.transform.eulerAngles.z, 3);
            Assert.Equal(new Vector3(6, 4), CreatureAction.TargetPrediction(fish.transform, new Vector2(1, 0), 2));
        }

        [Fact]
        public void AnIdleFishOffCameraSleepsAtItsSpawnPointAndWakesWhenSeenOrInRange()
        {
            Load("Level 3");
            var tuna = AI("Tuna");
            // Moved far up to (8, 40), the tuna is inactive after 1.1 s, sits exactly on its spawn
            // point, and y still rounds to 40 with no decimals.
            Place(tuna.gameObject, 8, 40);
            EngineHost.Run(1.1f);
            Assert.False(tuna.gameObject.activeSelf);
            Assert.Equal(tuna.transform.position, tuna.spawnPoint.transform.position);
            Assert.Equal(40, tuna.transform.position.y, 0);
            // The player ten units below at (8, 30) wakes the tuna within 0.1 s.
            Place(Player.gameObject, 8, 30);
            EngineHost.Run(0.1f);
            Assert.True(tuna.gameObject.activeSelf);

            // Far Fish starts inactive, and the player at (49, 0) wakes it within 0.1 s. With the
            // player moved on to (60, 0), it stays active for a second and its position changes.
            var far = AI("Far Fish");
            Assert.False(far.gameObject.activeSelf);
            Place(Player.gameObject, 49, 0);
            EngineHost.Run(0.1f);
            Assert.True(far.gameObject.activeSelf);
            var at = far.transform.position;
            Place(Player.gameObject, 60, 0);
            EngineHost.Run(1);
            Assert.True(far.gameObject.activeSelf);
            Assert.NotEqual(at, far.transform.position);
        }
    }
}
