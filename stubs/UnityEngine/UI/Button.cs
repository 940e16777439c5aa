// Stand-in for UnityEngine.UI.Button (Unity UI): onClick fires on a pointer click while the button is active, enabled and interactable.
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Listeners added at run time belong to this button only (kept outside its fields): a copy made by Instantiate starts
        // with none, as in Unity.
        static readonly ConditionalWeakTable<Button, ButtonClickedEvent> events = new ConditionalWeakTable<Button, ButtonClickedEvent>();
        public ButtonClickedEvent onClick
        {
            get { return events.GetValue(this, b => new ButtonClickedEvent()); }
            set { events.AddOrUpdate(this, value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled || !gameObject.activeInHierarchy || !IsInteractable()) return;
            onClick.Invoke();
        }
    }
}
