// Part of the Unity stand-in: the event system's pieces the scripts use. The host's click stands in for pointer input.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

        public int pixelDragThreshold { get; set; } = 10;

        // The first of the enabled event systems.
        public static EventSystem current { get { return s_Enabled.Count > 0 ? s_Enabled[0] : null; } }

        void OnEnable() { s_Enabled.Add(this); }

        void OnDisable() { EngineHost.RemoveRef(s_Enabled, this); }
    }
}
