// Stand-in for UnityEngine.Canvas (Unity UI module): the sorting order of a canvas; no rendering.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}
