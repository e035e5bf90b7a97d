// Stand-in for Unity's player loop: object lifecycle, messages, coroutines, Instantiate, Destroy, scene loading and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Components register in one shared list, and each Behaviour is reconciled at once: Awake
    /// once, then OnEnable or OnDisable as its enabled flag and hierarchy change. Inside Build or
    /// Instantiate, deferDepth is above zero, so that reconciling is held back and flushed only
    /// when the outermost call ends, after every field has been copied. Frame runs pending Starts,
    /// the fixed steps, Update, coroutines and Invokes, LateUpdate and OnGUI. EndOfFrame then runs
    /// queued destroys until none are left, then the endOfFrame actions, then any pending scene
    /// load.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Behaviour> deferred = new List<Behaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> messages = new Dictionary<(Type, string, Type), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        internal static int deferDepth, frameCount;
        internal static string pendingScene;
        static double fixedAccumulator;

        internal static IEnumerable<GameObject> LiveGameObjects() => gameObjects.Where(g => !g.destroyed && !g.asset).ToList();
        internal static IEnumerable<T> Live<T>() where T : Component
            => components.OfType<T>().Where(c => !c.destroyed && !c.gameObject.asset && c.gameObject.activeInHierarchy).ToList();

        #region Lifecycle
        internal static void Created(Component c)
        {
            components.Add(c);
            FillSerializedFields(c);
            if (c is Behaviour b)
            {
                if (deferDepth > 0) { b.deferred = true; deferred.Add(b); }
                else Reconcile(b);
            }
        }

        static void Flush()
        {
            var list = deferred.ToList();
            deferred.Clear();
            foreach (var b in list) b.deferred = false;
            foreach (var b in list) Reconcile(b);
        }

        internal static void Reconcile(Behaviour b)
        {
            if (b.destroyed || b.deferred || b.gameObject.asset || !(b is MonoBehaviour mb)) return;
            if (!b.gameObject.activeInHierarchy)
            {
                if (b.live) Disable(mb);
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(mb, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(mb, "OnEnable");
            }
            else if (!b.enabled && b.live) Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.live = false;
            StopCoroutines(mb);
            Send(mb, "OnDisable");
        }

        internal static void HierarchyActivityChanged(GameObject go, bool nowActive)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Reconcile(b);
            foreach (Transform child in go.transform) HierarchyActivityChanged(child.gameObject, nowActive);
        }

        internal static bool IsLive(Behaviour b) => b.live && !b.destroyed;
        #endregion

        #region Messages
        static MethodInfo FindMessage(Type type, string name, Type arg)
        {
            var key = (type, name, arg);
            if (messages.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (arg == null ? m.GetParameters().Length == 0
                        : m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(arg)));
                if (found != null) break;
            }
            return messages[key] = found;
        }

        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMessage(mb.GetType(), name, args.Length == 0 ? null : args[0]?.GetType() ?? typeof(object));
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            EngineHost.Errors.Add(e.ToString());
            Console.WriteLine("Exception: " + e);
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; LogException(e); return; }
            int frame = frameCount;
            switch (co.routine.Current)
            {
                case WaitForSeconds w:
                    double at = Time.timeD + w.seconds;
                    co.ready = () => Time.timeD >= at - 1e-6;
                    break;
                case WaitForSecondsRealtime w:
                    double rt = Time.realtimeD + w.seconds;
                    co.ready = () => Time.realtimeD >= rt - 1e-6;
                    break;
                case Coroutine child:
                    co.ready = () => child.done;
                    break;
                // Every other yielded value resumes on the next frame. Unity resumes
                // WaitForFixedUpdate after the physics step and WaitForEndOfFrame after rendering,
                // but here both are only one-frame waits.
                default:
                    co.ready = () => frameCount > frame;
                    break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.timeD + time));

        static void RunCoroutinesAndInvokes()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.ready()) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.ToList())
            {
                if (Time.timeD < inv.at - 1e-6) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed && inv.owner.gameObject.activeInHierarchy) Send(inv.owner, inv.method);
            }
        }
        #endregion

        #region Instantiate and Destroy
        internal static T Instantiate<T>(T original, Transform parent, (Vector3, Quaternion)? place) where T : Object
        {
            var source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject copy;
            try
            {
                copy = Clone(source, map, true);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
                copy.transform.SetParent(parent, false);
                if (place != null) { copy.transform.position = place.Value.Item1; copy.transform.rotation = place.Value.Item2; }
            }
            finally { deferDepth--; }
            if (deferDepth == 0) Flush();
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map, bool root)
        {
            var copy = new GameObject(root ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                Created(n);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
            foreach (Transform child in source.transform)
            {
                var cc = Clone(child.gameObject, map, false);
                cc.transform.SetParent(t, false);
            }
            return copy;
        }

        static readonly Type[] baseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && !baseTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>
        /// Every instance field below the engine base types is copied, public or private,
        /// serialized or not. Unity's Instantiate carries only serialized fields and leaves the
        /// rest at their initial values. Fields that are not arrays, generic lists or
        /// [Serializable] classes, such as dictionaries, end up sharing the original's object.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Delegate d: return Retarget(d, map);
                case UnityEventBase e: return e.Copy(x => Retarget(x, map));
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) nl.Add(CopyValue(item, map));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        static Delegate Retarget(Delegate d, Dictionary<object, object> map)
        {
            if (d == null) return null;
            var parts = d.GetInvocationList().Select(p => p.Target != null && map.TryGetValue(p.Target, out var t)
                ? Delegate.CreateDelegate(p.GetType(), t, p.Method) : p);
            return Delegate.Combine(parts.ToArray());
        }

        static void FillSerializedFields(object c, int depth = 0)
        {
            if (depth > 5) return;
            foreach (var f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized) continue;
                var t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract
                    || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)
                    || t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                        && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var value = Activator.CreateInstance(t);
                    f.SetValue(c, value);
                    if (!(value is UnityEventBase) && !(value is IList)) FillSerializedFields(value, depth + 1);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                gameObjects.Remove(go);
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour mb)
            {
                if (mb.live) Disable(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
            components.Remove(comp);
        }
        #endregion

        #region Frames and scenes
        internal static void Frame(float dt)
        {
            frameCount++;
            Time.Advance(dt);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var mb in LiveBehaviours()) Send(mb, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            foreach (var mb in LiveBehaviours())
            {
                if (!mb.started) { mb.started = true; Send(mb, "Start"); }
                if (IsLive(mb)) Send(mb, "Update");
            }
            RunCoroutinesAndInvokes();
            foreach (var mb in LiveBehaviours()) Send(mb, "LateUpdate");
            ParticleSystem.UpdateAll(Time.deltaTime);
            Renderer.UpdateVisibility();
            GUI.labels.Clear();
            // OnGUI is sent once per frame here. Unity sends it at least twice per frame, once for
            // layout and once for repaint.
            foreach (var mb in LiveBehaviours()) Send(mb, "OnGUI");
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            foreach (var a in endOfFrame.ToList()) a();
            endOfFrame.Clear();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        static List<MonoBehaviour> LiveBehaviours() => components.OfType<MonoBehaviour>().Where(IsLive).ToList();

        static void RunStarts()
        {
            foreach (var mb in LiveBehaviours().Where(m => !m.started))
            {
                mb.started = true;
                Send(mb, "Start");
            }
        }

        static void LoadNow(string name)
        {
            foreach (var go in gameObjects.Where(g => g.transform.parent == null && !g.kept && !g.asset).ToList()) DestroyNow(go);
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            Time.timeSinceLevelLoadD = 0;
            SceneManager.active = new Scene(name);
            Build(scenes[name]);
            SceneManager.RaiseLoaded();
        }

        internal static void Build(Action builder)
        {
            deferDepth++;
            try { builder(); }
            finally { deferDepth--; }
            if (deferDepth == 0) Flush();
        }

        internal static void Reset()
        {
            foreach (var go in gameObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            gameObjects.Clear(); components.Clear(); deferred.Clear(); toDestroy.Clear();
            coroutines.Clear(); invokes.Clear(); scenes.Clear(); endOfFrame.Clear();
            deferDepth = 0; frameCount = 0; fixedAccumulator = 0; pendingScene = null;
            Physics2D.contacts.Clear();
        }
        #endregion
    }
}
