// Stand-in for Unity's plain parts (Animator, ParticleSystem, renderers, Camera, Canvas, AudioSource, RectTransformUtility), written from the game's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // No controller: Play sets a layer's state; parameters are only stored.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, string> states = new Dictionary<int, string>();
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void Play(string stateName, int layer = -1) => states[layer < 0 ? 0 : layer] = stateName;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(states.TryGetValue(layerIndex, out string s) ? s : "");
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Canvas : Behaviour { }

    // No sound card: what plays is printed as "Sound: <clip name>" (nothing while muted).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Say(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) => Say(clip);
        void Say(AudioClip c) { if (!mute && c != null) Console.WriteLine("Sound: " + c.name); }
    }

    public static class RectTransformUtility
    {
        // Plain mapping: the screen is 1080x1920 pixels with its origin at the bottom-left, the
        // canvas is centred on it at one world unit per pixel, so the world point is the screen
        // point minus (540, 960); the camera is not used. The result is in rect's local space.
        const float ScreenWidth = 1080f, ScreenHeight = 1920f;

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            var world = new Vector3(screenPoint.x - ScreenWidth / 2, screenPoint.y - ScreenHeight / 2, rect.position.z);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
