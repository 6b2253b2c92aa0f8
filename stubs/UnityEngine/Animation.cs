// Part of the Unity stand-in: Animator. Nothing is animated; float parameters are stored.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Runtime state, not copied by Instantiate.
        [System.NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public float speed { get; set; } = 1f;

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetBool(string name, bool value) { }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { }
    }
}
