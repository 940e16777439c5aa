// Stand-in for UnityEngine.UI.Graphic / MaskableGraphic (Unity UI): colour, raycast target and material of a UI element; no rendering.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // The art is missing: sizes stay as they are.
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }
}
