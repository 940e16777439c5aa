// Stand-in for DOTween's (Demigiant) TweenSettingsExtensions and TweenExtensions: the chained settings
// (SetEase, SetLoops, SetAutoKill, OnUpdate, OnComplete), the Sequence builders (Append, Insert,
// AppendCallback) and the controls (Kill, IsPlaying) that the game's scripts call.

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active) t.easeType = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.active && !t.startupDone) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.active) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.startupDone) s.DoInsert(s.LoopDuration(), t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.active && !s.startupDone) s.DoInsert(atPosition, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active && !s.startupDone) s.DoAppendCallback(callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Kills the tween; with complete = true it first jumps to its end (firing OnComplete).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.IsSequenced) return;
            if (complete && t.EffectiveLoops >= 0 && !t.isComplete) t.GotoFull(t.FullDuration(), false);
            TweenManager.Despawn(t);
        }

        public static bool IsPlaying(this Tween t)
        {
            if (t == null || !t.active) return false;
            if (t.IsSequenced) return t.sequenceParent.IsPlaying();
            return t.isPlaying && !t.isComplete;
        }
    }
}
