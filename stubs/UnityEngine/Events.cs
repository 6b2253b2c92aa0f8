// Part of the Unity stand-in: UnityEvent, with the listeners added from code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Listeners added at run time belong to this instance only: Instantiate does not copy them.
        [NonSerialized] List<UnityAction> m_Listeners;

        List<UnityAction> Listeners
        {
            get
            {
                if (m_Listeners == null) m_Listeners = new List<UnityAction>();
                return m_Listeners;
            }
        }

        public void AddListener(UnityAction call) { Listeners.Add(call); }

        public void RemoveListener(UnityAction call) { Listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray()) call();
        }
    }
}
