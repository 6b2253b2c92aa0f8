// Part of the Unity stand-in: Animator. Nothing is animated; parameters are stored and the last state asked for is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public bool IsName(string name) { return m_Name == name; }
    }

    public class Animator : Behaviour
    {
        // Runtime state, not copied by Instantiate.
        [System.NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [System.NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [System.NonSerialized] string m_State;

        public float speed { get; set; } = 1f;

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { m_State = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            info.m_Name = m_State;
            return info;
        }
    }
}
