// The engine stand-in's own control surface (not a Unity type): the simulated frame loop that plays the part of Unity's
// player loop (life calls, Invoke timers, coroutines, 2D triggers, end-of-frame destroys) on a clock of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Simulator
    {
        /// <summary>
        /// Each Frame call moves the clock on by this fixed step (a thirtieth of a second by
        /// default). In Unity, the frame time follows the real time the device takes for each
        /// frame.
        /// </summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Scene roots in scene order (prefab assets from Resources are not here).</summary>
        internal static readonly List<GameObject> Roots = new List<GameObject>();

        static partial void OnFrameStart();
        static partial void OnFrameEnd();
        static partial void OnReset();

        static string s_DeviceFolder;
        static string s_ResourcesFolder;

        /// <summary>The phone's storage folder; setting it reloads PlayerPrefs from the new place.</summary>
        public static string DeviceFolder
        {
            get => s_DeviceFolder ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".happykitchen", "device");
            set { s_DeviceFolder = value; PlayerPrefs.Reload(); }
        }
        /// <summary>Folder that holds the Resources (TextAssets); default: Resources beside the game's assembly.</summary>
        public static string ResourcesFolder
        {
            get => s_ResourcesFolder ??= Path.Combine(AppContext.BaseDirectory, "Resources");
            set => s_ResourcesFolder = value;
        }

        // =============== frame loop ===============
        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            OnFrameStart();
            AndroidBridge.Frame();
            Physics2DStep();

            var live = LiveBehaviours();
            foreach (var mb in live)
            {
                if (mb.m_Started || !IsRunning(mb)) continue;
                mb.m_Started = true;
                var start = Lookup(mb.GetType(), "Start");
                if (start == null) continue;
                object r = Call(mb, start, null);
                if (r is IEnumerator e && IsRunning(mb)) StartCoroutine(mb, e);
            }
            foreach (var mb in live)
                if (mb.m_Started && IsRunning(mb)) CallNamed(mb, "Update");

            RunInvokes();
            RunCoroutines(false);

            foreach (var mb in LiveBehaviours())
                if (mb.m_Started && IsRunning(mb)) CallNamed(mb, "LateUpdate");

            RunCoroutines(true);
            RunDestroyQueue();
            OnFrameEnd();
        }

        /// <summary>Runs ceil(seconds/FrameTime) frames (at least one when seconds &gt; 0).</summary>
        public static void Run(float seconds)
        {
            if (seconds <= 0) return;
            int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Destroys the whole world and resets clock, timers, coroutines, caches and PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (var go in Roots.ToArray()) DestroyNow(go);
            Roots.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Contacts.Clear();
            Time.ResetClock();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            AndroidBridge.Reset();
            OnReset();
        }

        /// <summary>A fresh start of the app's process, as Unity's domain reload: the static fields of the scripts in
        /// this assembly get their first values again (constants stay). Writable statics are cleared and then set again by the
        /// type's initializer, which is run again; static readonly fields are not cleared, but that initializer assigns them anew.</summary>
        public static void ReloadStatics(Assembly scripts)
        {
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in scripts.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                foreach (FieldInfo field in type.GetFields(statics))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                // the runtime runs a type initializer once per process: call its code again as the fresh process would
                if (type.TypeInitializer != null)
                    unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
            }
        }

        // =============== scene walking ===============
        /// <summary>Scene objects depth first in scene order; activeOnly skips inactive subtrees.</summary>
        internal static List<GameObject> AllSceneObjects(bool activeOnly)
        {
            var list = new List<GameObject>();
            foreach (var r in Roots.ToArray()) Walk(r.m_Transform, activeOnly, list);
            return list;
        }
        static void Walk(Transform t, bool activeOnly, List<GameObject> list)
        {
            var go = t.m_GameObject;
            if (go.m_Destroyed || (activeOnly && !go.m_ActiveSelf)) return;
            list.Add(go);
            foreach (var ch in t.m_Children.ToArray()) Walk(ch, activeOnly, list);
        }
        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in AllSceneObjects(true))
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_Destroyed) list.Add(mb);
            return list;
        }
        static bool IsRunning(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.IsLive;

        // =============== life calls ===============
        /// <summary>Brings every behaviour under go up to date with its active state (Awake/OnEnable/OnDisable).</summary>
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) RefreshTree(ch.m_GameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null) return;
            bool live = mb.m_GameObject.IsLive;
            if (live && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallNamed(mb, "Awake");
                if (mb.m_Destroyed) return;
                live = mb.m_GameObject.IsLive;
            }
            bool on = live && mb.m_Enabled && mb.m_Awoken;
            if (on && !mb.m_OnEnabledCalled) { mb.m_OnEnabledCalled = true; CallNamed(mb, "OnEnable"); }
            else if (!on && mb.m_OnEnabledCalled) { mb.m_OnEnabledCalled = false; CallNamed(mb, "OnDisable"); }
            if (!mb.m_GameObject.IsLive) StopAllCoroutines(mb);
        }

        // =============== reflection ===============
        static readonly Dictionary<(Type, string), MethodInfo> s_Lookup = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A parameterless instance method by name, any visibility, searched up to MonoBehaviour.</summary>
        internal static MethodInfo Lookup(Type type, string name)
        {
            if (s_Lookup.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(Inst))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition) { m = mi; break; }
                if (m != null) break;
            }
            s_Lookup[(type, name)] = m;
            return m;
        }
        static MethodInfo LookupOneArg(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(Inst))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    var ps = mi.GetParameters();
                    if (ps.Length != 1) continue;
                    if (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)) return mi;
                }
            return null;
        }

        internal static void CallNamed(MonoBehaviour mb, string name)
        {
            var m = Lookup(mb.GetType(), name);
            if (m != null) Call(mb, m, null);
        }
        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>Calls a method by name (SendMessage/Invoke/Android answers): with one argument if given and taken.</summary>
        internal static bool CallMethod(MonoBehaviour mb, string name, object arg, bool allowArg)
        {
            MethodInfo m;
            if (allowArg && arg != null)
            {
                m = LookupOneArg(mb.GetType(), name, arg);
                if (m != null) { Call(mb, m, new[] { arg }); return true; }
                m = Lookup(mb.GetType(), name);
                if (m != null) { Call(mb, m, null); return true; }
                return false;
            }
            m = Lookup(mb.GetType(), name);
            if (m != null) { Call(mb, m, null); return true; }
            if (!allowArg) return false;
            m = LookupOneArg(mb.GetType(), name, null);
            if (m != null) { Call(mb, m, new object[] { null }); return true; }
            return false;
        }

        // =============== Invoke ===============
        sealed class InvokeEntry { public MonoBehaviour Owner; public string Name; public double Time; public bool Dead; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            if (Lookup(mb.GetType(), name) == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { Owner = mb, Name = name, Time = Time.s_Time + Math.Max(0f, delay) });
        }
        internal static void CancelInvoke(MonoBehaviour mb)
        {
            foreach (var e in s_Invokes) if (e.Owner == (object)mb) e.Dead = true;
            s_Invokes.RemoveAll(e => e.Dead);
        }
        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.Dead) continue;
                if (e.Owner.m_Destroyed) { e.Dead = true; continue; }
                if (e.Time > Time.s_Time + 1e-6) continue;
                e.Dead = true;
                CallMethod(e.Owner, e.Name, null, false);
            }
            s_Invokes.RemoveAll(e => e.Dead);
        }

        // =============== coroutines ===============
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static int s_Phase; // 0 = outside/Update, 1 = coroutine phase, 2 = end-of-frame phase

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = mb };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (var x in s_Coroutines) if (x.m_Owner == (object)mb) x.m_Done = true;
        }

        static void Step(Coroutine c)
        {
            c.m_ResumeTime = double.NegativeInfinity; c.m_EndOfFrame = false; c.m_WaitFor = null;
            while (true)
            {
                if (c.m_Done) return;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.IsLive) { c.m_Done = true; return; }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                    continue;
                }
                object y = top.Current;
                c.m_YieldFrame = Time.frameCount; c.m_YieldPhase = s_Phase;
                switch (y)
                {
                    case null: return;
                    case WaitForSeconds w: c.m_ResumeTime = Time.s_Time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.m_EndOfFrame = true; return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_WaitFor = other; return;
                    case IEnumerator nested: c.m_Stack.Push(nested); continue;
                    // Any other yielded value, such as WaitForFixedUpdate, is treated like null
                    // and resumes at the next frame's coroutine pass. In Unity, WaitForFixedUpdate
                    // resumes after the next physics step.
                    default: return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            s_Phase = endOfFrame ? 2 : 1;
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.IsLive) { c.m_Done = true; continue; }
                if (c.m_EndOfFrame != endOfFrame) continue;
                if (endOfFrame) { if (c.m_YieldFrame == Time.frameCount && c.m_YieldPhase == 2) continue; }
                else if (c.m_YieldFrame >= Time.frameCount) continue;
                if (c.m_WaitFor != null && !c.m_WaitFor.m_Done) continue;
                if (c.m_ResumeTime > Time.s_Time + 1e-6) continue;
                Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Phase = 0;
        }

        // =============== destroy ===============
        static readonly List<(Object obj, double time)> s_DestroyQueue = new List<(Object, double)>();
        internal static void QueueDestroy(Object obj, float delay) => s_DestroyQueue.Add((obj, Time.s_Time + Math.Max(0f, delay)));
        static void RunDestroyQueue()
        {
            var due = s_DestroyQueue.FindAll(d => d.time <= Time.s_Time + 1e-6);
            s_DestroyQueue.RemoveAll(d => d.time <= Time.s_Time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    var all = new List<GameObject>();
                    Collect(go.m_Transform, all);
                    foreach (var g in all)
                        foreach (var c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb) EndBehaviour(mb);
                    var t = go.m_Transform;
                    if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else Roots.Remove(go);
                    foreach (var g in all)
                    {
                        g.m_Destroyed = true;
                        foreach (var c in g.m_Components) c.m_Destroyed = true;
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour m) EndBehaviour(m);
                    comp.m_GameObject?.m_Components.Remove(comp);
                    comp.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }
        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.m_GameObject);
            foreach (var ch in t.m_Children.ToArray()) Collect(ch, all);
        }
        static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (mb.m_OnEnabledCalled) { mb.m_OnEnabledCalled = false; CallNamed(mb, "OnDisable"); }
            if (mb.m_Awoken) CallNamed(mb, "OnDestroy");
            StopAllCoroutines(mb);
            foreach (var e in s_Invokes) if (e.Owner == (object)mb) e.Dead = true;
        }
    }
}
