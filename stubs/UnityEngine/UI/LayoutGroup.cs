// Stand-in for UnityEngine.UI layout groups (Unity UI): the components the game looks up and the grid's cell size; no layout is done.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
    }
}
