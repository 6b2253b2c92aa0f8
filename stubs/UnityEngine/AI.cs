// Part of the Unity stand-in: navigation. No navmesh is baked, so a path runs straight from the agent to its destination.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3[] m_Corners = new Vector3[0];

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }

        // The path is [the agent's position, the destination].
        public bool SetDestination(Vector3 target)
        {
            m_Corners = new Vector3[] { transform.position, target };
            return true;
        }

        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath();
                p.m_Corners = (Vector3[])m_Corners.Clone();
                return p;
            }
        }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
    }
}
