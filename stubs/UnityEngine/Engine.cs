// Stand-in for the Unity engine's player loop: the live scene, component life cycle (Awake, Start, updates,
// OnDestroy), the frame with its fixed steps, coroutines, scene loading, deferred destroys and Instantiate.
// Plain: one scene at a time, behaviours updated in creation order, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Engine
    {
        static long nextId;
        internal static long NextId() => ++nextId;

        internal static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> registeredResources = new Dictionary<string, Object>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        internal static readonly List<string> exceptions = new List<string>();
        internal static string activeScene = "";
        internal static bool inFixedStep, quitRequested;
        internal static float frameTime = 0.02f;
        static double accumulator;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject g in live.ToList()) DestroyNow(g, false);
            live.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            pendingLoads.Clear();
            exceptions.Clear();
            registeredResources.Clear();
            Resources.ClearCache();
            Physics2D.Reset();
            Time.Reset();
            Input.Reset();
            Random.InitState(1);
            activeScene = "";
            accumulator = 0;
            quitRequested = false;
            Cursor.visible = true;
            Application.targetFrameRate = -1;
            Camera.current = null;
        }

        internal static void Register(GameObject g) => live.Add(g);
        internal static IEnumerable<GameObject> LiveObjects() => live.Where(g => !g.destroyed);
        internal static GameObject Find(string name) => live.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        internal static Component Create(Type t, GameObject g)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.gameObjectRef = g;
            if (c is Graphic) g.MakeRectTransform();
            g.components.Add(c);
            return c;
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && !c.gameObject.isAsset)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        internal static void Keep(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            // A child object makes its whole root kept here. Unity warns that DontDestroyOnLoad
            // works only for root objects.
            if (g != null) Root(g).kept = true;
        }

        static GameObject Root(GameObject g) => g.transform.parentRef == null ? g : Root(g.transform.parentRef.gameObject);

        internal static void Destroy(Object o)
        {
            if (o is null || o.destroyed) return;
            // Destroying an asset is silently ignored here. Unity logs an error that destroying
            // assets is not permitted.
            if (o is GameObject g && g.isAsset) return;
            if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o, bool notify)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject, notify);
                foreach (Component c in g.components.ToList()) DestroyComponent(c, notify);
                g.transform.parentRef?.children.Remove(g.transform);
                g.destroyed = true;
                live.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c, notify);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c, bool notify)
        {
            // Only OnDestroy is sent. Unity sends OnDisable first to a script that is enabled and
            // active.
            if (notify && c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
            c.destroyed = true;
        }

        // ---- methods and messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methods[key] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            exceptions.Add(text);
            Console.Error.WriteLine(text);
        }

        /// <summary>Sends a message to every script of an active object, enabled or not, as the engine does for physics callbacks.</summary>
        internal static void SendMessage(GameObject g, string name, object arg)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, arg);
        }

        static List<MonoBehaviour> Behaviours() => live.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.isAsset;

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        static void RunPhase(string name)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb) && FindMethod(mb.GetType(), name, 0) != null) Call(mb, name);
        }

        // ---- the frame ----

        internal static void Frame()
        {
            Input.NextFrame();
            Time.BeginFrame(frameTime);
            RunStarts();
            accumulator += Time.deltaTime;
            while (accumulator >= Time.fixedDeltaTime - 1e-6)
            {
                accumulator -= Time.fixedDeltaTime;
                inFixedStep = true;
                RunPhase("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            RunStarts();
            // No LateUpdate phase follows Update, unlike the Unity player loop, so a script's
            // LateUpdate method is never called here.
            RunPhase("Update");
            StepCoroutines();
            foreach (AudioSource a in live.ToList().SelectMany(g => g.components.OfType<AudioSource>())) a.Advance(Time.unscaledDeltaTime);
            RenderImageEffects();
            LoadPendingScene();
            foreach (Object o in toDestroy.ToList()) DestroyNow(o, true);
            toDestroy.Clear();
        }

        /// <summary>Nothing is drawn, but image effects on enabled cameras get their call each frame.</summary>
        static void RenderImageEffects()
        {
            foreach (Camera cam in live.ToList().SelectMany(g => g.components.OfType<Camera>()).ToList())
                if (cam.isActiveAndEnabled)
                    foreach (MonoBehaviour mb in cam.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (Runs(mb)) Call(mb, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 0), new RenderTexture(Screen.width, Screen.height, 0));
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (Advance(co)) coroutines.Add(co);
            return co;
        }

        static bool Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) return false;
                co.waitingFor = co.routine.Current;
                return true;
            }
            catch (Exception e) { LogException(e); return false; }
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                // Only an AsyncOperation that is not done holds a coroutine back. Any other
                // yielded value resumes it on the next frame, while Unity waits out a
                // WaitForSeconds or the end of the frame.
                if (co.waitingFor is AsyncOperation op && !op.isDone) continue;
                if (!Advance(co)) coroutines.Remove(co);
            }
        }

        // ---- scenes ----

        static string requestedScene;
        internal static void RequestScene(string name) => requestedScene = name;

        static void LoadPendingScene()
        {
            if (requestedScene != null)
            {
                string name = requestedScene;
                requestedScene = null;
                LoadSceneNow(name);
                return;
            }
            foreach (AsyncOperation op in pendingLoads.ToList())
            {
                if (!op.allowSceneActivation) continue;
                if (!op.activationSeen) { op.activationSeen = true; continue; }
                pendingLoads.Remove(op);
                LoadSceneNow(op.sceneName);
                op.isDone = true;
                return;
            }
        }

        internal static void LoadSceneNow(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in live.ToList())
                if (g.transform.parentRef == null && !g.kept) DestroyNow(g, true);
            toDestroy.RemoveAll(o => o.destroyed);
            activeScene = name;
            build();
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can instantiate any Object, such as a material or a scriptable object. This
            // stub throws for anything but a game object or a component.
            if (source == null) throw new NotSupportedException("The stand-in instantiates game objects and components only.");
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = Copy(source, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var (_, to) in pairs) Awaken(to);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject Copy(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeSelfFlag = s.activeSelfFlag };
            if (s.transform is RectTransform) g.MakeRectTransform();
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (Component c in s.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component n = Create(c.GetType(), g);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in s.transform.children.Where(t => !t.destroyed))
            {
                GameObject cg = Copy(child.gameObject, map, pairs);
                cg.transform.parentRef = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        /// <summary>
        /// Copies serialized state: public fields of the game's scripts, every field of the stand-in's own
        /// components but the engine's bookkeeping; lists, arrays and dictionaries are copied, references
        /// into the copied hierarchy point at the copy.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            Assembly stand = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the game's scripts are skipped even when marked
                    // SerializeField, and public fields are copied even when NonSerialized. A
                    // Unity clone follows those serialization attributes.
                    if (!f.IsPublic && t.Assembly != stand) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Array a)
            {
                Array c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(CopyValue(c.GetValue(i), map), i);
                return c;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList c = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) c.Add(CopyValue(e, map));
                return c;
            }
            // Dictionaries are copied here, though Unity does not serialize them. In Unity the
            // clone's field keeps whatever its initializer gives.
            if (v is IDictionary dict && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), dict);
            return v;
        }
    }
}
