// Stand-in for the Unity engine (UnityEngine): camera projection, renderers, particles and sound.
// Plain components that keep their state; nothing is drawn or heard. Not Unity's code.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float Near = 0.3f; // Unity's default near plane
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (var go in World.all)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.components) if (c is Camera cam && cam.m_enabled && !cam.destroyed) return cam;
                return null;
            }
        }

        // Pixels per unit of (view x / depth): vertical fov over the screen height.
        float Scale => Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = Scale / v.z;
            return new Vector3(Screen.width / 2f + v.x * k, Screen.height / 2f + v.y * k, v.z);
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float k = Scale;
            var d = transform.rotation * new Vector3((position.x - Screen.width / 2f) / k, (position.y - Screen.height / 2f) / k, 1);
            return new Ray(transform.position + d * Near, d);
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Material material { get => sharedMaterial ??= new Material(); set => sharedMaterial = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, Vector3.forward };
        public float widthMultiplier = 1;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        // Nothing is heard: an unmuted sound is logged as "Sound: <clip>".
        public void Play() { playing = clip != null; PlayOneShot(clip); }
        public void PlayOneShot(AudioClip clip) { if (clip != null && !mute) Debug.Log("Sound: " + clip.name); }
    }
}
