// Stand-in for the Unity engine's UI (see README.md): Selectable, the base of interactive controls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        /// <summary>
        /// Only the control's own flag (CanvasGroup.interactable is not consulted).
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }
}
