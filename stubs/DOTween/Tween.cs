// Stand-in for DOTween's (Demigiant) Tween and Tweener classes: a tween that runs on the engine stand-in's clock
// (advanced by the hidden "[DOTween]" object's Update), with loops (each loop restarts), easing,
// auto-kill and the OnUpdate/OnComplete callbacks. A tween whose target was destroyed stops quietly.

using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal int loops = 1;
        internal Ease easeType;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal Sequence sequenceParent;
        internal float fullPosition;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        // Duration of one loop.
        internal abstract float LoopDuration();

        internal bool IsSequenced => sequenceParent != null;

        internal int EffectiveLoops => (IsSequenced && loops < 0) ? 1 : loops;

        internal float FullDuration()
        {
            int l = EffectiveLoops;
            if (l < 0) return float.PositiveInfinity;
            return LoopDuration() * Math.Max(1, l);
        }

        // Moves the tween to the given time (after its delay); applies values and fires callbacks.
        // Returns false when the tween died on the way (killed, or its target was destroyed).
        internal abstract bool GotoFull(float newFull, bool silent);

        // Called by the manager once a frame for tweens that are not inside a sequence.
        internal void Advance(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            bool alive = GotoFull(fullPosition + dt, false);
            if (!alive || !active) return;
            if (isComplete)
            {
                isPlaying = false;
                if (autoKill) TweenManager.Despawn(this);
            }
        }

        // Fires OnUpdate, then OnComplete on the step that completes; false when a callback killed the tween.
        internal bool FireStep(bool complete, bool wasComplete)
        {
            Fire(onUpdate);
            if (!active) return false;
            if (complete && !wasComplete) Fire(onComplete);
            return active;
        }

        // Splits a time into a loop index and a position inside that loop.
        internal void Split(float full, out int loopIdx, out float pos, out bool complete)
        {
            float dur = LoopDuration();
            int l = EffectiveLoops;
            if (l >= 0 && full >= dur * Math.Max(1, l))
            {
                loopIdx = Math.Max(1, l) - 1;
                pos = dur;
                complete = true;
                return;
            }
            loopIdx = dur > 0f ? (int)(full / dur) : 0;
            pos = full - loopIdx * dur;
            if (pos < 0f) pos = 0f;
            complete = false;
        }

        internal bool IsTargetDestroyed()
        {
            if (target == null) return false;
            UnityEngine.Object o = target as UnityEngine.Object;
            if ((object)o == null) return false; // a plain object target cannot be destroyed
            if (o == null) return true;          // destroyed (Unity's null)
            Component c = o as Component;
            return c != null && c.gameObject == null;
        }

        internal void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try
            {
                cb();
            }
            catch (Exception e)
            {
                // As DOTween's safe mode: the error is reported and the tween goes on.
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            easeType = Ease.OutQuad;
        }

        internal float duration;

        internal override float LoopDuration() => duration;

        internal abstract void Startup();

        // eased: 0..1 along the tween.
        internal abstract void Apply(float eased);

        internal override bool GotoFull(float newFull, bool silent)
        {
            if (!active) return false;
            if (IsTargetDestroyed())
            {
                TweenManager.KillQuietly(this);
                return false;
            }
            if (newFull < 0f) newFull = 0f;
            fullPosition = newFull;
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            int loopIdx; float pos; bool complete;
            Split(newFull, out loopIdx, out pos, out complete);
            float ratio = duration > 0f ? pos / duration : 1f;
            float eased = ratio >= 1f ? 1f : (ratio <= 0f ? 0f : EaseCurves.Evaluate(easeType, ratio));
            Apply(eased);
            bool wasComplete = isComplete;
            isComplete = complete;
            return silent || FireStep(complete, wasComplete);
        }
    }
}
