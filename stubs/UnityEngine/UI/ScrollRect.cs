// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): whether it scrolls sideways; no scrolling is simulated.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal = true;
    }
}
