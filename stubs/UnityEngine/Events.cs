// Stand-in for UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.Analytics and UnityEngine.Advertisements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    /// <summary>
    /// Delegates and events keep their runtime listeners in a list and invoke a snapshot of it, so
    /// a listener added during Invoke first runs on the next call. Scene loads are queued for the
    /// engine's end of frame.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        /// <summary>
        /// A copy keeps the runtime listeners, retargeted to the clones. Unity's Instantiate drops
        /// listeners added with AddListener, because they are not serialized.
        /// </summary>
        internal UnityEventBase Copy(Func<Delegate, Delegate> retarget)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.listeners.AddRange(listeners.Select(retarget));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction l in listeners.ToList()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in listeners.ToList()) l(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of the frame; a name with no builder is an error.</summary>
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !Engine.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.pendingScene = sceneName;
        }

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        internal static void Reset() { sceneLoaded = null; active = default; }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Records each custom event instead of sending it.</summary>
    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> events = new List<(string, IDictionary<string, object>)>();
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            events.Add((customEventName, eventData ?? new Dictionary<string, object>()));
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>No ad network: an ad is ready and ends as the host set it (by default ready, Finished).</summary>
    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;
        public static int shown;
        public static bool IsReady(string placementId = null) => ready;
        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            options?.resultCallback?.Invoke(result);
        }
    }
}
