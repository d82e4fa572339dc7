// Stands in for the Unity engine's Animator, AudioSource and UI Text and Slider: they keep what the
// scripts set, for the host program to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        public string state = "";
        public readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Component
    {
        public int plays;

        public void Play() => plays++;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
        public float maxValue;
    }
}
