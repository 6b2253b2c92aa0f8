// Part of the Unity stand-in: coroutine handles and the yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal double m_ResumeAt;         // scaled time a WaitForSeconds waits for
        internal int m_ResumeFrame;         // first frame it may resume in
        internal bool m_AtEndOfFrame;       // waits for the end-of-frame phase
        internal Coroutine m_WaitingFor;    // a nested coroutine it waits for

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
