using System.Collections.Generic;
using Anima2D;
using SolveTec;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The prefab assets that the scenes refer to, made once and kept as Unity keeps assets.
    /// </summary>
    public static class Prefabs
    {
        static GameObject root;
        static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

        static T Get<T>(string key, System.Func<T> make) where T : Object
        {
            if (root == null) made.Clear();
            if (!made.TryGetValue(key, out var o) || o == null) made[key] = o = make();
            if (root == null) root = EngineHost.MakePrefab(new GameObject("Prefab assets"));
            return (T)o;
        }

        public static GameObject Asset(string name)
        {
            var go = new GameObject(name);
            EngineHost.MakePrefab(go);
            return go;
        }

        public static AudioClip Clip(string name) => Get(name + ".clip", () => AudioClip.Create(name));
        public static Sprite Sprite(string name) => Get(name + ".sprite", () => UnityEngine.Sprite.Create(name));

        public static EffectParticle Particle(string cgName, int count = 5) => Get(cgName, () =>
        {
            var go = Asset(cgName);
            var ps = go.AddComponent<ParticleSystem>();
            var main = ps.main;
            main.maxParticles = count;
            main.startLifetime = 1;
            var effect = go.AddComponent<EffectParticle>();
            effect.cgName = cgName;
            effect.displayDuration = 1;
            return effect;
        });

        public static EffectEmoji Emoji(string cgName) => Get(cgName, () =>
        {
            var go = Asset(cgName);
            go.AddComponent<SpriteRenderer>().sprite = Sprite(cgName);
            var effect = go.AddComponent<EffectEmoji>();
            effect.cgName = cgName;
            effect.displayDuration = 1.5f;
            return effect;
        });

        public static EffectLabel Label() => Get("Label", () =>
        {
            var go = Asset("Label");
            var effect = go.AddComponent<EffectLabel>();
            effect.spriteRenderer = go.AddComponent<SpriteRenderer>();
            effect.label = go.AddComponent<TextMeshPro>();
            effect.cgName = "Label";
            effect.displayDuration = 2;
            return effect;
        });

        public static EffectTrail Trail() => Get("Trail", () =>
        {
            var go = Asset("Trail");
            var effect = go.AddComponent<EffectTrail>();
            effect.cgName = "Trail";
            return effect;
        });

        /// <summary>The death effect: its orbs (root, drawn to the target) and a child cloud.</summary>
        public static EffectCreatureDeath CreatureDeath() => Get("CreatureDeath", () =>
        {
            var go = Asset("CreatureDeath");
            var effect = go.AddComponent<EffectCreatureDeath>();
            effect.root = go.AddComponent<ParticleSystem>();
            var main = effect.root.main;
            main.maxParticles = 5;
            main.startLifetime = 3;
            var attraction = go.AddComponent<ParticleAttraction>();
            attraction.speed = 100;
            var clouds = new GameObject("Clouds");
            clouds.transform.SetParent(go.transform);
            effect.clouds = clouds.AddComponent<ParticleSystem>();
            effect.cgName = "CreatureDeath";
            effect.displayDuration = 3;
            return effect;
        });

        public static GameObject Heart() => Get("Heart", () =>
        {
            var go = Asset("Heart");
            go.AddComponent<Image>().sprite = Sprite("heart");
            return go;
        });

        public static GameObject Pip() => Get("Pip", () =>
        {
            var go = Asset("Pip");
            go.AddComponent<Image>().sprite = Sprite("pip");
            return go;
        });

        public static GameObject Shell() => Get("Shell", () =>
        {
            var go = Asset("Shell");
            go.layer = LayerMask.NameToLayer("Object");
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            var c = go.AddComponent<Collectable>();
            c.type = CollectableType.Shell;
            c.collectEffect = Particle("Collect");
            c.soundEffect = Clip("collect");
            return go;
        });

        /// <summary>A mine: its countdown, explosion and the attack it explodes with.</summary>
        public static GameObject Mine() => Get("Mine", () =>
        {
            var go = Asset("Mine");
            go.layer = LayerMask.NameToLayer("Obstacle");
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            var mine = go.AddComponent<MineLife>();
            mine.spriteRenderer = go.AddComponent<SpriteRenderer>();
            mine.explosionEffect = Particle("Explosion");
            mine.timerEffect = Label();
            mine.timerClip = Clip("tick");
            mine.explosionClip = Clip("explosion");
            mine.audioSource = go.AddComponent<AudioSource>();
            mine.explosionRadius = 6;
            mine.MaxLife = 3;
            mine.Life = 3;
            var blast = new GameObject("Blast");
            blast.transform.SetParent(go.transform);
            blast.SetActive(false);
            mine.attack = blast.AddComponent<AreaAttack>();
            mine.attack.damage = 1;
            mine.attack.attackType = AttackType.Heavy;
            mine.attack.attackHitEffect = Particle("AttackHit");
            return go;
        });

        /// <summary>The player: body, life, input, and the bite in front of its mouth.</summary>
        public static Player Player() => Get("Player", () =>
        {
            var go = Asset("Player");
            go.tag = "Player";
            go.layer = LayerMask.NameToLayer("Player");
            var body = go.AddComponent<Rigidbody2D>();
            body.mass = 2;
            body.drag = 1.5f;
            body.angularDrag = 5;
            go.AddComponent<CircleCollider2D>().radius = 0.5f;
            var player = go.AddComponent<Player>();
            player.behaviour = CreatureBehaviour.Player;
            player.movementSpeed.AddValue(30);
            player.rotateSpeed.AddValue(5);
            player.levelCaps = new float[] { 20, 50, 100 };
            player.sizeLevelEffect = Emoji("SizeLevel");
            player.starEffect = Particle("Starfish");
            player.sizeLevelSFX = Clip("size level");
            player.starSFX = Clip("star");
            player.cSkinnedMeshRenderer = go.AddComponent<SkinnedMeshRenderer>();
            player.animator = go.AddComponent<Animator>();
            var life = go.AddComponent<PlayerLife>();
            life.MaxLife = 3;
            life.Life = 3;
            life.creatureDeathEffect = CreatureDeath();
            life.destroyedSfx = Clip("player death");
            var input = go.AddComponent<InputController>();
            input.clickEffect = Particle("Click");
            input.clickSFX = Clip("click");
            input.player = player;

            var bite = new GameObject("Bite");
            bite.layer = go.layer;
            bite.transform.SetParent(go.transform);
            bite.transform.localPosition = new Vector3(0.6f, 0);
            bite.AddComponent<CircleCollider2D>().isTrigger = true;
            player.biteAttack = bite.AddComponent<BiteAttack>();
            player.biteAttack.creature = player;
            player.biteAttack.body = body;
            player.biteAttack.damage = 1;
            player.biteAttack.attackHitEffect = Particle("AttackHit");
            player.biteAttack.attackHitSfx = new[] { Clip("bite") };
            return player;
        });
    }
}
