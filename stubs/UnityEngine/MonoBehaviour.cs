// Stand-in for UnityEngine's MonoBehaviour and coroutine types (Unity engine): Invoke/CancelInvoke,
// StartCoroutine/StopCoroutine, Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction.
// The life calls (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are made by Simulator on the simulated clock.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabledCalled;

        public void Invoke(string methodName, float time) => Simulator.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Simulator.CancelInvoke(this);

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
        /// <summary>As in Unity, stops only coroutines started by name; the game starts none that way.</summary>
        public void StopCoroutine(string methodName) { }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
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
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
}
