// A plain stand-in for the Unity engine (see README.md): nothing is drawn or heard, values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is true;

        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;

        public void Play() => Debug.Log($"{name} plays {clip?.name}");
    }

    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// This box is centred on the origin with the size field, unlike Unity, whose bounds follow
        /// the renderer's world position.
        /// </summary>
        public Bounds bounds => new Bounds { size = size };
    }
}
