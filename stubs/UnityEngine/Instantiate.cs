// Stand-in for UnityEngine's Object.Instantiate (Unity engine): a deep copy of a GameObject hierarchy and its components.
// As Unity does, each component copy is made fresh (constructor and field initialisers run) and then gets the values of the
// original's serialised fields (public, of serialisable types; for the stand-in's own component types
// all plain-value, string and engine-object fields); references to objects inside the copied hierarchy point to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Anything other than a GameObject or Component is copied field by field with its
                // references shared, so a List field is the same list in both objects; Unity
                // instead copies such an object through serialisation, so its serialised lists and
                // plain-class fields become separate copies.
                var copy = (Object)s_MemberwiseClone.Invoke(original, null);
                copy.NewInstanceId();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneObject(src, map, pairs);
            root.m_Name = src.m_Name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);

            Transform rt = root.m_Transform;
            root.m_IsAsset = false;
            if (!Object.IsNull(parent))
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            else Simulator.Roots.Add(root);
            Simulator.RefreshTree(root);
            MarkBornLive(root);
            return original is Component c ? (Object)map[c] : root;
        }

        static void MarkBornLive(GameObject go)
        {
            if (!go.IsLive) return;
            go.m_BornLive = true;
            foreach (var ch in go.m_Transform.m_Children) MarkBornLive(ch.m_GameObject);
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.m_Name, false)
            {
                m_ActiveSelf = src.m_ActiveSelf,
                tag = src.tag,
                layer = src.layer,
                IsPlaceholder = src.IsPlaceholder,
            };
            map[src] = go;
            Transform st = src.m_Transform, dt = go.m_Transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && dt is RectTransform dr)
            {
                dr.m_SizeDelta = sr.m_SizeDelta; dr.m_Pivot = sr.m_Pivot;
            }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var ch in src.m_Transform.m_Children)
            {
                if (ch.m_Destroyed) continue;
                var cg = CloneObject(ch.m_GameObject, map, pairs);
                cg.m_IsAsset = false;
                cg.m_Transform.m_Parent = dt;
                dt.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral) continue;
                    if (stub ? !StubCopyable(f.FieldType) : !UnitySerialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        static bool StubCopyable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && StubCopyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return StubCopyable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        static bool UnitySerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic) return false;   // no private field of the game is [SerializeField]
            return SerializableType(f.FieldType, true);
        }
        static bool SerializableType(Type t, bool allowCollection)
        {
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && SerializableType(t.GetGenericArguments()[0], false);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                // A null stays null in the copy; for a field of a [Serializable] plain class type,
                // Unity instead gives the copy a new default instance, because its serialiser
                // stores no null there.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType || depth > 7 || typeof(Delegate).IsAssignableFrom(t)) return v;
            // a [Serializable] plain class: copied field by field, as Unity serialises it
            var copy = s_MemberwiseClone.Invoke(v, null);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (UnitySerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                    else if (!f.FieldType.IsValueType) f.SetValue(copy, null);
                }
            return copy;
        }
    }
}
