// A plain stand-in for the Unity engine (see README.md): the UI slider, scene loading and TextMesh Pro text.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        private float current;

        /// <summary>Called with the new value whenever it changes, as the Inspector's listeners are.</summary>
        public Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
