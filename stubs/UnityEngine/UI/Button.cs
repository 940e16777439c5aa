// Stand-in for UnityEngine.UI.Button (Unity UI): onClick fires on a pointer click while the button is active, enabled and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Listeners added at run time belong to this button only: Instantiate does not copy the event, so a copy starts
        // with none, as in Unity.
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled || !gameObject.activeInHierarchy || !IsInteractable()) return;
            onClick.Invoke();
        }
    }
}
