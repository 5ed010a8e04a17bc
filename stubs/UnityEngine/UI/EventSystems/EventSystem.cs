// Stand-in for the Unity engine's UI (see README.md): EventSystem, the current event system and its pointer-over query.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> eventSystems__ = new List<EventSystem>();

        /// <summary>
        /// The first enabled event system, null when the scene has none.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                eventSystems__.RemoveAll(e => e == null);
                return eventSystems__.Count > 0 ? eventSystems__[0] : null;
            }
            set
            {
                int index = eventSystems__.IndexOf(value);
                if (index > 0)
                {
                    eventSystems__.RemoveAt(index);
                    eventSystems__.Insert(0, value);
                }
            }
        }

        public BaseInputModule currentInputModule
        {
            get { return GetComponent<BaseInputModule>(); }
        }

        /// <summary>
        /// There is no screen raycast in the stand-in: a pointer is over a UI object when the host
        /// routed a pointer event to one for that pointer id (see PointerInput), until the next end
        /// of frame.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return PointerInput.IsOverGameObject(pointerId);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            eventSystems__.Add(this);
        }

        protected override void OnDisable()
        {
            eventSystems__.Remove(this);
            base.OnDisable();
        }
    }
}
