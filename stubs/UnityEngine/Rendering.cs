// A plain stand-in for the Unity engine: renderers, camera, animation and sound. Nothing is drawn or
// played; each keeps what the scripts set so that it can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    /// <summary>An orthographic camera; Camera.main is the enabled one tagged "MainCamera".</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get; set; } = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 from = transform.position;
            return new Vector3((position.x - from.x) / (2 * orthographicSize * aspect) + 0.5f,
                (position.y - from.y) / (2 * orthographicSize) + 0.5f, position.z - from.z);
        }
    }

    /// <summary>Keeps its parameters; a trigger reads back as a bool set true.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class Animation : Behaviour
    {
        string playing;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name) => playing == name;
    }

    public class AudioSource : Behaviour { }

    public class AudioClip : Object { }
}
