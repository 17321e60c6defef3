// Stand-in for the Unity engine's Animator, AudioSource, AudioClip and ParticleSystem. Plain: no clips, no sound,
// no particles. An animator keeps its parameters and the state the scripts or the host put it in (Parameters and
// CurrentState are the host's readings); a source plays for its clip's length; a particle system keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";

        public string CurrentState => state;
        public IReadOnlyDictionary<string, object> Parameters => parameters;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
        /// <summary>A trigger stays set: with no state machine here nothing consumes it.</summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        /// <summary>A fixed hash of the name (FNV-1a), the same in every run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string stateName) => name == stateName;
        public int shortNameHash => Animator.StringToHash(name ?? "");
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        float volumeValue = 1;
        float playedFor;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public float volume { get => volumeValue; set => volumeValue = Math.Clamp(value, 0f, 1f); }

        /// <summary>Nothing plays without a clip, as in the engine.</summary>
        public void Play()
        {
            isPlaying = clip != null;
            playedFor = 0;
        }

        public void Stop() => isPlaying = false;

        internal void Advance(float seconds)
        {
            if (!isPlaying || loop) return;
            playedFor += seconds;
            if (playedFor >= clip.length) isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        MinMaxCurve rate = new MinMaxCurve(10);
        public bool isPlaying { get; private set; } = true;
        public bool isStopped => !isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>Writes through to its system, as the engine's module does.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rate { get => system.rate; set => system.rate = value; }
            public override string ToString() => "rate " + system.rate.constant;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }
}
