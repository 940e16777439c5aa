// Stand-in for smaller UnityEngine types (Unity engine): Camera, RectTransformUtility (plain: world x,y = screen x,y),
// LayerMask, the inspector attribute HideInInspector, WWW (offline: no request leaves the machine) and JsonUtility (System.Text.Json,
// fields only as Unity serialises them).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Simulator.AllSceneObjects(true))
                    if (go.tag == "MainCamera")
                        foreach (var c in go.m_Components)
                            if (c is Camera cam && cam.m_Enabled && !cam.m_Destroyed) return cam;
                return null;
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class RectTransformUtility
    {
        /// <summary>The point, brought into rect's local space, lies in rect.rect.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            Rect r = rect.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect != null ? rect.position.z : 0f);
            return true;
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName) is int i && i >= 0 && layerName != "" ? i : -1;
    }

    // ---- inspector attributes (no effect here) ----
    public sealed class HideInInspector : Attribute { }

    /// <summary>Offline: every request ends at once with an error, as with no network; nothing leaves the machine.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public bool isDone => true;
        public string error => "Cannot resolve destination host (offline stand-in)";
        public string text => "";
        public override bool keepWaiting => false;
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = MakeOptions();

        static JsonSerializerOptions MakeOptions()
        {
            var o = new JsonSerializerOptions
            {
                IncludeFields = true,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                AllowTrailingCommas = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
            };
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFieldsOnly);
            o.TypeInfoResolver = resolver;
            return o;
        }

        /// <summary>As Unity: public fields (the game marks no private field [SerializeField]); no properties, no [NonSerialized], no engine objects.</summary>
        static void UnityFieldsOnly(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            for (int i = ti.Properties.Count - 1; i >= 0; i--)
            {
                var p = ti.Properties[i];
                if (p.AttributeProvider is FieldInfo f)
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Object).IsAssignableFrom(f.FieldType)) ti.Properties.RemoveAt(i);
                }
                else ti.Properties.RemoveAt(i);
            }
        }

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, s_Options);
    }
}

namespace UnityEngine
{
    /// <summary>Stand-in for UnityEngine.ICanvasRaycastFilter (Unity UI module): lets a component refuse a raycast point.</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
