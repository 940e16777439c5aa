// Stand-in for UnityEngine.Input (Unity engine): reads the stand-in's one simulated pointer (see Simulator.Input.cs).
namespace UnityEngine
{
    public static class Input
    {
        // The pointer, driven by Simulator: down/up are true from the press/release until the end of the next frame.
        internal static Vector2 pointerPosition;
        internal static bool pressed, down, up;

        public static Vector3 mousePosition { get { return new Vector3(pointerPosition.x, pointerPosition.y, 0f); } }

        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }
}
