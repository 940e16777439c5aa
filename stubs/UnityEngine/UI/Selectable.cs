// Stand-in for UnityEngine.UI.Selectable / ColorBlock (Unity UI): interactable state and tint colours of a control.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color selectedColor;
        public Color disabledColor;
        public float colorMultiplier;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors;

        public virtual bool IsInteractable() { return interactable; }
    }
}
