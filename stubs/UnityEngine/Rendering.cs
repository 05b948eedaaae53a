// Stand-in for Unity's engine (UnityEngine), not Unity itself: rendering and sound keep their state
// only; nothing is drawn, and a sound that plays is logged.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetFloat(string name, float value) => floats[name] = value;

        /// <summary>
        /// A name that was never set gives 0 here, where Unity returns the value the shader holds.
        /// </summary>
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out Color v) ? v : new Color(0f, 0f, 0f, 0f);
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };

        public Material material
        {
            get => materials[0];
            set => materials[0] = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The camera on the object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static Color ambientLight;
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(string.Format("Sound: {0}{1} (volume {2:F2}, pitch {3:F2})", clip?.name, loop ? " looping" : "", volume, pitch));
        }

        public void PlayOneShot(AudioClip oneShot)
            => Debug.Log(string.Format("Sound: {0} (volume {1:F2}, pitch {2:F2})", oneShot?.name, volume, pitch));

        public void Stop()
        {
            if (isPlaying) Debug.Log("Sound: " + clip?.name + " stopped");
            isPlaying = false;
        }
    }
}
