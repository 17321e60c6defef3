using System.IO;
using Play;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Loads a scene the way the example does and runs it; the stand-in keeps global state, so one at a time.</summary>
    static class Game
    {
        public static void Load(string scene)
        {
            Host.Reset();
            Scenes.Register();
            File.Delete("balthazar.s");
            Host.LoadScene(scene);
        }

        public static GameObject Find(string name) => GameObject.Find(name);
        public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
        public static void Run(int frames, params KeyCode[] keys) => Host.RunFrames(frames, keys);
        /// <summary>Runs frames until the condition holds, at most max of them, and says how many it ran.</summary>
        public static int RunUntil(System.Func<bool> condition, int max = 200, params KeyCode[] keys)
        {
            int frames = 0;
            for (; frames < max && !condition(); frames++) Host.RunFrames(1, keys);
            Assert.True(condition());
            return frames;
        }

        public static BalthazarController Balthazar => Get<BalthazarController>("Balthazar");

        /// <summary>The level after its first frame, with Balthazar put at (x, y) and out of his start freeze.</summary>
        public static BalthazarController LevelWithBalthazarAt(float x, float y)
        {
            Load("GameplayScene");
            Run(51);
            Find("Balthazar").transform.position = new Vector3(x, y, 0);
            return Balthazar;
        }
    }
}
