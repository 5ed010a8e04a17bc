// Stand-in for the Unity engine's UI (see README.md): BaseEventData and PointerEventData, the data passed to event handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem eventSystem__;

        public BaseEventData(EventSystem eventSystem)
        {
            eventSystem__ = eventSystem;
        }

        public BaseInputModule currentInputModule
        {
            get { return eventSystem__.currentInputModule; }
        }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left exists; Unity's InputButton also has Right and Middle.
        /// </summary>
        public enum InputButton
        {
            Left = 0,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            pointerId = -1;
            button = InputButton.Left;
        }

        public int pointerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        public Vector2 pressPosition { get; set; }

        public InputButton button { get; set; }
    }
}
