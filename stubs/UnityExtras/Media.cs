// Stand-in for Unity's sprites, sound, renderers and particles: they hold the state the game sets; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get { return playing; } }
        // The one-shot clips played, in order (what a listener would have heard).
        public List<AudioClip> oneShots { get; } = new List<AudioClip>();

        /// <summary>
        /// Once started, isPlaying stays true here until Stop, even for a non-looping clip, whereas
        /// in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShots.Add(clip); }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class SpriteMask : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                while (points.Count > value) points.RemoveAt(points.Count - 1);
                while (points.Count < value) points.Add(Vector3.zero);
            }
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i];
        }
    }

    // Holds live particles; nothing emits here, so a system holds only what SetParticles gave it.
    public class ParticleSystem : Component
    {
        Particle[] live = new Particle[0];
        int maxCount = 1000;

        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) { system = s; }
            public int maxParticles { get { return system.maxCount; } set { system.maxCount = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, live.Length);
            System.Array.Copy(live, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            live = new Particle[System.Math.Min(size, maxCount)];
            System.Array.Copy(particles, live, live.Length);
        }
    }
}
