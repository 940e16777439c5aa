// Stand-in for UnityEngine.EventSystems (Unity engine): the pointer event data and raycast result the game's drag handlers read.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public RaycastResult pointerCurrentRaycast;
        // The UI is on an overlay canvas where screen and world x,y are the same: the cameras are the main camera.
        public Camera pressEventCamera { get { return Camera.main; } }
        public Camera enterEventCamera { get { return Camera.main; } }

        internal PointerEventData() { }
    }
}
