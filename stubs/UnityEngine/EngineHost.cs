// The host's side of the engine stand-in: what Unity's player does around the game's code (scene builders, frames, pointer input, prefab assets, reset).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Exceptions thrown by messages and errors logged, in order.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>Loads a scene at once, as the player does at start-up.</summary>
        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Engine.EndOfFrame();
        }

        /// <summary>Runs one frame of the given length in unscaled seconds.</summary>
        public static void Frame(float seconds = 1f / 60) => Engine.Frame(seconds);

        /// <summary>Runs frames of 1/60 s for the given unscaled time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60);
            for (int i = 0; i < n; i++) Engine.Frame(1f / 60);
        }

        /// <summary>Runs the builder as a scene file would load: Awake and OnEnable wait until it is done.</summary>
        public static void Build(Action builder) => Engine.Build(builder);

        /// <summary>Makes the object a prefab asset: no messages, no physics, not found, kept across loads.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.asset = true;
            foreach (Transform child in go.transform) MakePrefab(child.gameObject);
            return go;
        }

        public static void SetPointer(bool down, Vector2 screenPoint)
        {
            Input.mouseDown = down;
            Input.mouse = screenPoint;
        }

        public static string PersistentDataPath { get => Application.dataPath; set => Application.dataPath = value; }

        public static IEnumerable<GameObject> SceneObjects => Engine.LiveGameObjects();

        /// <summary>Finds an object of the scene by name, active or not.</summary>
        public static GameObject Find(string name) => Engine.LiveGameObjects().FirstOrDefault(g => g.name == name);

        /// <summary>Destroys every object, clears time, input, scenes and records.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            SceneManager.Reset();
            Input.mouseDown = false;
            Input.touchList = new Touch[0];
            Errors.Clear();
            GUI.labels.Clear();
            Analytics.Analytics.events.Clear();
            Advertisements.Advertisement.ready = true;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
            Advertisements.Advertisement.shown = 0;
            Application.quitRequested = false;
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Every object of the type in the loaded scenes, active or not.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Component
            => Engine.components.OfType<T>().Where(c => !c.destroyed && !c.gameObject.asset).ToArray();
    }
}
