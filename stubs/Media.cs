// Stand-in for Unity's sound, effect and camera components and assets: they keep state, nothing
// is played or drawn.
using System;

namespace UnityEngine
{
    public class AudioClip : Object { public AudioClip(string name = "") { this.name = name; } }
    public class Texture : Object { public Texture(string name = "") { this.name = name; } }
    public class Sprite : Object { public Sprite(string name = "") { this.name = name; } }
    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name = "") { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public AudioClip lastClip;
        public int oneShots;
        public void PlayOneShot(AudioClip clip) { lastClip = clip; oneShots++; }
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        /// <summary>
        /// withChildren is ignored, while Unity's Play(true) also starts the child particle
        /// systems.
        /// </summary>
        public void Play(bool withChildren) => isPlaying = true;
    }

    public class Light : Behaviour { public float intensity = 1; }

    public class Skybox : Behaviour { public Material material; }

    public class GUITexture : Behaviour { public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f); }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int cullingMask = -1;

        Vector3 View(Vector3 p)
        {
            float ty = (float)Math.Tan(fieldOfView * Math.PI / 360), tx = ty * Screen.width / Screen.height;
            return new Vector3((p.x * 2 - 1) * tx, (p.y * 2 - 1) * ty, 1);
        }
        public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * View(position));
        public Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + transform.rotation * (View(position) * position.z);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot current;
        public AudioMixer(string name = "") { this.name = name; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        public AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
        /// <summary>
        /// The switch is immediate and timeToReach is ignored, where Unity blends toward the
        /// snapshot over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) => audioMixer.current = this;
    }
}
