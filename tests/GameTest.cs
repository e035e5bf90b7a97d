/*
 * Gives each xUnit test a fresh game: the constructor resets the engine and every static or stored
 * state a test could leave behind, then registers the scenes, and Dispose resets the engine again.
 * The attribute below turns off parallel runs because all of that state is shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using SolveTec;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Resets the engine and the stored data before each test and registers the example's scenes.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// Static, so every test in the run uses one folder; the stored rows are deleted instead.
        /// </summary>
        static readonly string DataPath = Path.Combine(Path.GetTempPath(), "sea-tests-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = DataPath;
            DG.Tweening.DOTween.defaultTimeScaleIndependent = false;
            NativeShare.shared.Clear();
            PlayerPrefs.DeleteAll();
            // Tests start with the tutorial off; the stored default is 1.
            PlayerPrefs.SetInt("ShowTutorial", 0);
            // ToList takes the rows first, so deleting does not change what is being enumerated.
            foreach (var p in LocalRepository.Instance.GetAll<LevelProgress>().ToList()) LocalRepository.Instance.Delete(p);
            foreach (var p in LocalRepository.Instance.GetAll<PassiveStat>().ToList()) LocalRepository.Instance.Delete(p);
            typeof(PlayerStats).GetField("passiveStatList", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            GameManager.State = GameState.Start;
            // A fixed seed makes random values repeat from test to test.
            UnityEngine.Random.InitState(7);
            Scenes.Register();
        }

        public void Dispose() => EngineHost.Reset();

        /// <summary>Loads a scene as the game does and runs its first frame.</summary>
        protected static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Frame();
        }

        protected static GameObject Find(string name) => EngineHost.Find(name);
        protected static T Find<T>(string name) => Find(name).GetComponent<T>();
        protected static string Text(string name) => Find<TMPro.TMP_Text>(name).text;
        protected static Player Player => UnityEngine.Object.FindObjectOfType<Player>();

        /// <summary>Puts an object at a place; the next physics step sees it there.</summary>
        protected static void Place(GameObject go, float x, float y)
        {
            go.transform.position = new Vector3(x, y);
            var body = go.GetComponent<Rigidbody2D>();
            // Zeroing the velocity keeps the body from carrying its old speed to the new place.
            if (body != null) body.velocity = Vector2.zero;
        }
    }
}
