// The stand-in engine's host side: what the Unity player does around the game's scripts, for the example program
// and the tests. Register scene builders and prefabs, load a scene, hold keys, run frames, put an animator into a
// state as a finished clip would, and read what the scripts logged.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Host
    {
        /// <summary>Real seconds a frame lasts; the default gives one fixed step a frame at time scale 1.</summary>
        public static float FrameTime { get => Engine.frameTime; set => Engine.frameTime = value; }
        public static bool QuitRequested => Engine.quitRequested;
        /// <summary>Exceptions thrown by the scripts, logged as the engine logs them.</summary>
        public static IReadOnlyList<string> Exceptions => Engine.exceptions;
        public static string ResourcesRoot { get => Resources.root; set => Resources.root = value; }

        /// <summary>Destroys every object and forgets prefabs, time, input and physics state; scene builders stay.</summary>
        public static void Reset() => Engine.Reset();

        public static void RegisterScene(string name, Action build) => Engine.sceneBuilders[name] = build;

        /// <summary>Takes a built object out of the scene and serves it to Resources.Load under the path.</summary>
        public static void RegisterResource(string path, GameObject prefab)
        {
            MarkAsset(prefab);
            Engine.registeredResources[path] = prefab;
        }

        static void MarkAsset(GameObject g)
        {
            g.isAsset = true;
            Engine.live.Remove(g);
            foreach (Transform child in g.transform) MarkAsset(child.gameObject);
        }

        public static void LoadScene(string name) => Engine.LoadSceneNow(name);
        public static void HoldKeys(params KeyCode[] keys) => Input.Hold(keys);
        public static void SetMousePosition(Vector3 screenPoint) => Input.mousePosition = screenPoint;

        /// <summary>Runs frames holding the keys given (none: all keys up), stopping early when the game quits.</summary>
        public static void RunFrames(int count, params KeyCode[] keys)
        {
            Input.Hold(keys);
            for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Frame();
        }

        public static void SetAnimatorState(GameObject g, string state) => g.GetComponent<Animator>().Play(state);

        /// <summary>Adds a component whose saved values are set before its Awake, as loading a scene does.</summary>
        public static T AddComponent<T>(GameObject g, Action<T> setup) where T : Component
        {
            T c = (T)Engine.Create(typeof(T), g);
            setup?.Invoke(c);
            Engine.Awaken(c);
            return c;
        }

        /// <summary>What a UI button's click does: runs the public method of that name on the object's scripts.</summary>
        public static int Click(GameObject g, string method)
        {
            int called = 0;
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                if (mb.GetType().GetMethod(method, Type.EmptyTypes) is MethodInfo m && m.IsPublic)
                {
                    Engine.Call(mb, method);
                    called++;
                }
            return called;
        }
    }
}
