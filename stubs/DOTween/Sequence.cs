// Stand-in for DOTween's (Demigiant) Sequence: a tween that plays its nested tweens and callbacks on its own
// timeline (Append/Insert/AppendCallback), with loops, easing of the timeline and the usual callbacks.

using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float duration;
        int seqLoop;
        float timelinePos;
        bool freshStart = true;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override float LoopDuration() => duration;

        void AddItem(Item it)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].start > it.start) i--;
            items.Insert(i, it);
        }

        internal void DoInsert(float at, Tween t)
        {
            if (t == null || !t.active || t.IsSequenced || t == this) return;
            TweenManager.RemoveFromActive(t);
            t.sequenceParent = this;
            t.isPlaying = true;
            AddItem(new Item { start = at, tween = t });
            duration = Math.Max(duration, at + t.FullDuration());
        }

        internal void DoAppendCallback(TweenCallback cb)
        {
            if (cb == null) return;
            AddItem(new Item { start = duration, callback = cb });
        }

        internal void KillChildren()
        {
            foreach (Item it in items)
            {
                if (it.tween == null) continue;
                it.tween.active = false;
                it.tween.isPlaying = false;
                Sequence s = it.tween as Sequence;
                if (s != null) s.KillChildren();
            }
        }

        float Eased(float raw)
        {
            if (duration <= 0f) return 0f;
            float e = EaseCurves.Evaluate(easeType, raw / duration) * duration;
            return Math.Max(0f, Math.Min(duration, e));
        }

        internal override bool GotoFull(float newFull, bool silent)
        {
            if (!active) return false;
            if (newFull < 0f) newFull = 0f;
            startupDone = true;
            bool wasComplete = isComplete;
            if (duration <= 0f)
            {
                // Only callbacks (or nothing): everything happens at once, then it is complete.
                fullPosition = newFull;
                if (wasComplete) return true;
                if (!MoveTimeline(0f, 0f, silent)) return false;
                isComplete = true;
                if (silent) return true;
                Fire(onUpdate);
                if (!active) return false;
                Fire(onComplete);
                return active;
            }
            int loopIdx; float pos; bool complete;
            Split(newFull, out loopIdx, out pos, out complete);
            while (seqLoop < loopIdx)
            {
                if (!MoveTimeline(timelinePos, duration, silent)) return false;
                seqLoop++;
                if (!MoveTimeline(timelinePos, 0f, true)) return false; // rewind for the next loop
                freshStart = true;
            }
            while (seqLoop > loopIdx)
            {
                if (!MoveTimeline(timelinePos, 0f, silent)) return false;
                seqLoop--;
                if (!MoveTimeline(timelinePos, duration, true)) return false;
            }
            if (!MoveTimeline(timelinePos, pos, silent)) return false;
            fullPosition = newFull;
            isComplete = complete;
            return silent || FireStep(complete, wasComplete);
        }

        // Moves the timeline from one (raw) position to another, playing the nested tweens and callbacks between.
        bool MoveTimeline(float fromRaw, float toRaw, bool silent)
        {
            float from = Eased(fromRaw);
            float to = Eased(toRaw);
            timelinePos = toRaw;
            if (to >= from)
            {
                bool inclusive = freshStart;
                freshStart = false;
                for (int i = 0; i < items.Count; i++)
                {
                    if (!active) return false;
                    Item it = items[i];
                    if (it.start > to) break;
                    if (it.callback != null)
                    {
                        bool crossed = (inclusive ? it.start >= from : it.start > from) && it.start <= to;
                        if (crossed && !silent) Fire(it.callback);
                        continue;
                    }
                    Tween t = it.tween;
                    if (!t.active) continue;
                    float childFull = t.FullDuration();
                    float local = Math.Min(to - it.start, childFull);
                    if (t.isComplete && t.fullPosition >= childFull && local >= childFull) continue;
                    t.GotoFull(local, silent);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (!active) return false;
                    Item it = items[i];
                    if (it.start > from) continue;
                    if (it.callback != null)
                    {
                        if (!silent && it.start >= to && it.start < from) Fire(it.callback);
                        continue;
                    }
                    Tween t = it.tween;
                    if (!t.active || !t.startupDone) continue;
                    float local = Math.Max(0f, to - it.start);
                    if (t.fullPosition <= 0f && local <= 0f) continue;
                    t.GotoFull(local, silent);
                }
                if (to <= 0f) freshStart = true;
            }
            return active;
        }
    }
}
