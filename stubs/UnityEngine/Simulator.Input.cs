// Stand-in's own control surface, input side (not a Unity type): the one simulated pointer, the gestures that tests and the
// player use (click, drag, swipe, hold), the UI events they send as Unity's EventSystem does, and a text dump of the screen.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Simulator
    {
        const int DragFrames = 6;
        const int SwipeFrames = 9;
        const float CircleRadius = 60f;
        const float CircleSeconds = 0.5f; // one turn of the rubbing/stirring circle

        // The object that Drag holds and the object the pointer is over (Physics2D: what the held object touches).
        static GameObject s_Held, s_Over;

        static partial void OnFrameStart() { }

        static partial void OnFrameEnd()
        {
            Input.down = false;
            Input.up = false;
        }

        static partial void OnReset()
        {
            Input.pointerPosition = Vector2.zero;
            Input.pressed = Input.down = Input.up = false;
            s_Held = s_Over = null;
        }

        /// <summary>Pointer down, a frame, pointer up and click on go (handlers on go or up its parents; Button.onClick), a frame.</summary>
        public static bool Click(GameObject go)
        {
            if (!IsLive(go)) return false;
            PointerEventData data = Press(go);
            GameObject cover = CoverOver(go);
            if (cover != null) { go = cover; data.pointerCurrentRaycast = Hit(go, data.position); }
            GameObject downTarget = Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            GameObject clickTarget = GetEventHandler<IPointerClickHandler>(go);
            Frame();
            Release();
            if (IsLive(downTarget)) Execute<IPointerUpHandler>(downTarget, data, (h, d) => h.OnPointerUp(d));
            if (IsLive(clickTarget)) Execute<IPointerClickHandler>(clickTarget, data, (h, d) => h.OnPointerClick(d));
            Frame();
            return true;
        }

        /// <summary>Press on go, begin-drag, drag frames moving to target's position, then keep dragging in small circles over
        /// target for <paramref name="seconds"/> (stirring, brushing), end-drag with pointerCurrentRaycast.gameObject = target, release.</summary>
        public static bool Drag(GameObject go, GameObject target, float seconds = 0f)
        {
            if (!IsLive(go) || !IsLive(target)) return false;
            s_Held = go;
            PointerEventData data = BeginDrag(go, out GameObject downTarget, out GameObject dragTarget);
            Vector2 from = ScreenPos(go);
            Vector2 to = IsLive(target) ? ScreenPos(target) : from;
            for (int i = 1; i <= DragFrames; i++)
            {
                Vector2 p = from + (to - from) * ((float)i / DragFrames);
                DragStep(data, dragTarget, p, i == DragFrames || IsOver(target, p) ? target : null);
            }
            int holdFrames = FramesFor(seconds);
            for (int i = 1; i <= holdFrames; i++)
                DragStep(data, dragTarget, to + Circle(i, CircleRadius / 2f), IsLive(target) ? target : null);
            return EndDrag(data, downTarget, dragTarget, target);
        }

        /// <summary>Press at go, move by (dx,dy) over ~0.3 s of frames (drag events too if go is draggable), release.</summary>
        public static bool Swipe(GameObject go, float dx, float dy)
        {
            if (!IsLive(go)) return false;
            PointerEventData data = BeginDrag(go, out GameObject downTarget, out GameObject dragTarget);
            Vector2 from = Input.pointerPosition;
            Vector2 by = new Vector2(dx, dy);
            for (int i = 1; i <= SwipeFrames; i++)
                DragStep(data, dragTarget, from + by * ((float)i / SwipeFrames), go);
            return EndDrag(data, downTarget, dragTarget, go);
        }

        /// <summary>Press at go and keep pressing for <paramref name="seconds"/> of frames, moving in small circles around go
        /// (rubbing, stirring; drag events too if go is draggable), release.</summary>
        public static bool Hold(GameObject go, float seconds)
        {
            if (!IsLive(go)) return false;
            PointerEventData data = BeginDrag(go, out GameObject downTarget, out GameObject dragTarget);
            Vector2 centre = data.pressPosition;
            int frames = FramesFor(seconds);
            for (int i = 1; i <= frames; i++)
                DragStep(data, dragTarget, centre + Circle(i, CircleRadius), go);
            return EndDrag(data, downTarget, dragTarget, go);
        }

        /// <summary>Indented dump of the active scene tree: names, "text" of Texts, [sprite:NAME] of Images, [button] of usable Buttons.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                DumpTree(root.transform, 0, sb);
            return sb.ToString();
        }

        /// <summary>The object at "Root/Child/..." from a scene root, active or not; null if there is none (never makes children).</summary>
        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (root == null || root.name != parts[0]) continue;
                Transform found = FindBelow(root.transform, parts, 1);
                if (found != null) return found.gameObject;
            }
            return null;
        }

        // ---- pointer and gesture steps ----

        static PointerEventData Press(GameObject go)
        {
            Vector2 p = ScreenPos(go);
            Input.pointerPosition = p;
            Input.pressed = true;
            Input.down = true;
            PointerEventData data = new PointerEventData();
            data.position = p;
            data.pressPosition = p;
            data.delta = Vector2.zero;
            data.pointerCurrentRaycast = Hit(go, p);
            return data;
        }

        static void Release()
        {
            Input.pressed = false;
            Input.up = true;
        }

        static void DragStep(PointerEventData data, GameObject dragTarget, Vector2 p, GameObject over)
        {
            data.delta = p - Input.pointerPosition;
            data.position = p;
            Input.pointerPosition = p;
            data.pointerCurrentRaycast = Hit(over, p);
            s_Over = over;
            if (IsLive(dragTarget)) Execute<IDragHandler>(dragTarget, data, (h, d) => h.OnDrag(d));
            Frame();
        }

        /// <summary>Press on go (pointer down), a frame, then begin-drag on go's drag handler if it has one.</summary>
        static PointerEventData BeginDrag(GameObject go, out GameObject downTarget, out GameObject dragTarget)
        {
            PointerEventData data = Press(go);
            downTarget = Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            dragTarget = DragHandlerOf(go);
            Frame();
            data.pointerCurrentRaycast.gameObject = go;
            if (dragTarget != null) Execute<IBeginDragHandler>(dragTarget, data, (h, d) => h.OnBeginDrag(d));
            return data;
        }

        static bool EndDrag(PointerEventData data, GameObject downTarget, GameObject dragTarget, GameObject over)
        {
            data.delta = Vector2.zero;
            data.pointerCurrentRaycast = Hit(IsLive(over) ? over : null, data.position);
            if (IsLive(dragTarget)) Execute<IEndDragHandler>(dragTarget, data, (h, d) => h.OnEndDrag(d));
            Release();
            s_Held = s_Over = null;
            if (IsLive(downTarget)) Execute<IPointerUpHandler>(downTarget, data, (h, d) => h.OnPointerUp(d));
            Frame();
            return true;
        }

        static GameObject DragHandlerOf(GameObject go)
        {
            GameObject t = GetEventHandler<IDragHandler>(go);
            if (t == null) t = GetEventHandler<IBeginDragHandler>(go);
            if (t == null) t = GetEventHandler<IEndDragHandler>(go);
            return t;
        }

        // Unity's raycaster skips a graphic whose raycastTarget is off: the point hits nothing that the game reads.
        static RaycastResult Hit(GameObject go, Vector2 p)
        {
            RaycastResult r = new RaycastResult();
            List<Graphic> graphics = HandlersOn<Graphic>(go);
            r.gameObject = graphics.Count > 0 && graphics.TrueForAll(g => !g.raycastTarget) ? null : go;
            r.screenPosition = p;
            r.worldPosition = new Vector3(p.x, p.y, 0f);
            return r;
        }

        // As Unity's raycast hits the topmost graphic: the last active object drawn after go (later in the hierarchy, so not its
        // ancestor) with an ICanvasRaycastFilter (the guide mask) that answers true for the click point takes the click instead of go.
        // Placeholders' rects are not the missing art's: every RectTransform starts at sizeDelta 100x100 (Transform.cs), so a
        // filter's object is taken to cover the whole screen (its own rect is not checked). And placeholders all sit at the
        // origin, one over another, so the filter is asked about a point that only go (and its children) covers: go is set aside
        // for the question and put back. Null when nothing covers go.
        static GameObject CoverOver(GameObject go)
        {
            List<Transform> order = new List<Transform>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) AddDrawn(root.transform, order);
            GameObject cover = null;
            Vector3 local = go.transform.localPosition;
            Vector3 aside = new Vector3(-100000f, -100000f, go.transform.position.z);
            go.transform.position = aside;
            for (int i = order.IndexOf(go.transform) + 1; i > 0 && i < order.Count; i++)
                foreach (ICanvasRaycastFilter filter in HandlersOn<ICanvasRaycastFilter>(order[i].gameObject))
                    if (filter.IsRaycastLocationValid(new Vector2(aside.x, aside.y), Camera.main)) cover = order[i].gameObject;
            go.transform.localPosition = local;
            return cover;
        }

        static void AddDrawn(Transform t, List<Transform> order)
        {
            if (t == null || !t.gameObject.activeInHierarchy) return;
            order.Add(t);
            for (int i = 0; i < t.childCount; i++) AddDrawn(t.GetChild(i), order);
        }

        static bool IsOver(GameObject go, Vector2 p)
        {
            RectTransform rt = IsLive(go) ? go.transform as RectTransform : null;
            return rt != null && RectTransformUtility.RectangleContainsScreenPoint(rt, p, Camera.main);
        }

        static Vector2 ScreenPos(GameObject go)
        {
            Vector3 w = go.transform.position;
            return new Vector2(w.x, w.y);
        }

        static Vector2 Circle(int frame, float radius)
        {
            double a = -2.0 * Math.PI * frame * FrameTime / CircleSeconds; // clockwise, as a hand turns a handle or stirs
            return new Vector2((float)(radius * Math.Cos(a)), (float)(radius * Math.Sin(a)));
        }

        static int FramesFor(float seconds)
        {
            return seconds > 0f ? Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4)) : 0;
        }

        static bool IsLive(GameObject go) { return go != null && go.activeInHierarchy; }

        // ---- event sending, as Unity's ExecuteEvents ----

        // The first object from go up its parents that has a live handler of kind T.
        static GameObject GetEventHandler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (HandlersOn<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        // Sends to the first handler of kind T from go up its parents; returns the object that got it.
        static GameObject Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class
        {
            GameObject target = GetEventHandler<T>(go);
            if (target != null) Execute(target, data, call);
            return target;
        }

        static void Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call) where T : class
        {
            foreach (T handler in HandlersOn<T>(target))
            {
                Behaviour b = handler as Behaviour;
                if (b != null && !(b.enabled && b.gameObject.activeInHierarchy)) continue;
                try { call(handler, data); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }

        static List<T> HandlersOn<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (go == null) return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !(b.enabled && go.activeInHierarchy)) continue;
                list.Add(h);
            }
            return list;
        }

        // ---- screen dump and path lookup ----

        static void DumpTree(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.GetComponents<Component>())
            {
                Text text = c as Text;
                if (text != null && text.enabled) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                Image image = c as Image;
                if (image != null && image.enabled && image.sprite != null) sb.Append(" [sprite:").Append(image.sprite.name).Append(']');
                Button button = c as Button;
                if (button != null && button.enabled && button.IsInteractable()) sb.Append(" [button]");
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) DumpTree(t.GetChild(i), depth + 1, sb);
        }

        static Transform FindBelow(Transform t, string[] parts, int index)
        {
            if (index == parts.Length) return t;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.name != parts[index]) continue;
                Transform found = FindBelow(child, parts, index + 1);
                if (found != null) return found;
            }
            return null;
        }
    }
}
