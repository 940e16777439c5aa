// Stand-in for UnityEngine's MonoBehaviour and coroutine types (Unity engine): Invoke/InvokeRepeating/CancelInvoke/IsInvoking,
// StartCoroutine/StopCoroutine, Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitUntil, WaitWhile.
// The life calls (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are made by Simulator on the simulated clock.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabledCalled;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Simulator.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Simulator.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Simulator.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Simulator.CancelInvoke(this, methodName ?? "");
        public bool IsInvoking() => Simulator.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Simulator.IsInvoking(this, methodName ?? "");

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Simulator.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => Simulator.StopCoroutine(this, routine, null);
        public void StopCoroutine(IEnumerator routine) => Simulator.StopCoroutine(this, null, routine);
        /// <summary>As in Unity, stops only coroutines started by name; the game starts none that way.</summary>
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() => Simulator.StopAllCoroutines(this);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_Stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal bool m_Done;
        internal double m_ResumeTime = double.NegativeInfinity;
        internal int m_YieldFrame;
        internal int m_YieldPhase;
        internal bool m_EndOfFrame;
        internal Coroutine m_WaitFor;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_End = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0) m_End = Time.s_RealTime + waitTime;
                if (Time.s_RealTime + 1e-6 < m_End) return true;
                m_End = -1; return false;
            }
        }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }
}
