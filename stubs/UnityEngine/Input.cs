// Stand-in for UnityEngine.Input / Touch / TouchPhase (Unity engine): reads the stand-in's one simulated pointer (see Simulator.Input.cs).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        // The pointer, driven by Simulator: down/up are true from the press/release until the end of the next frame.
        internal static Vector2 pointerPosition;
        internal static Vector2 lastFramePosition;
        internal static bool pressed, down, up;

        public static Vector3 mousePosition { get { return new Vector3(pointerPosition.x, pointerPosition.y, 0f); } }

        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static int touchCount { get { return pressed || up ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
            Touch t = new Touch();
            t.position = pointerPosition;
            t.deltaPosition = pointerPosition - lastFramePosition;
            t.phase = down ? TouchPhase.Began : up ? TouchPhase.Ended
                : t.deltaPosition != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            return t;
        }
    }
}
