// Stand-in for the Spine runtime's (Esoteric Software, namespace Spine) AnimationState, TrackEntry, Animation,
// Event and EventData: no skeleton data, no rendering. The state keeps the animation that was set on each track;
// every animation lasts 1 s of (scaled) time: a looping one fires Complete at each loop, one that does not loop
// fires Complete once and then holds, or hands over to the entry queued with AddAnimation.

using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        // Every animation of the stand-in lasts this long (seconds of animation time).
        internal const float AnimationDuration = 1f;

        public event TrackEntryDelegate Complete;
#pragma warning disable 0067 // the stand-in has no event timelines: no Spine event is ever raised
        public event TrackEntryEventDelegate Event;
#pragma warning restore 0067

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState() { }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry(trackIndex, new Animation(animationName), loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry last = tracks[trackIndex];
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null) last = last.next;
            TrackEntry entry = new TrackEntry(trackIndex, new Animation(animationName), loop);
            if (delay <= 0f)
            {
                if (last.Loop) delay += AnimationDuration * (1 + (int)(last.TrackTime / AnimationDuration));
                else delay += System.Math.Max(AnimationDuration, last.TrackTime);
            }
            entry.Delay = delay;
            last.next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Advances every track by delta seconds of animation time.
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float before = entry.TrackTime;
                entry.TrackTime += delta * entry.TimeScale;
                float after = entry.TrackTime;
                int loopsBefore = (int)(before / AnimationDuration);
                int loopsAfter = (int)(after / AnimationDuration);
                if (entry.Loop)
                {
                    for (int n = loopsBefore; n < loopsAfter && tracks[i] == entry; n++) FireComplete(entry);
                }
                else if (before < AnimationDuration && after >= AnimationDuration)
                {
                    FireComplete(entry);
                }
                if (tracks[i] != entry) continue; // a callback set another animation
                TrackEntry next = entry.next;
                if (next != null && entry.TrackTime >= next.Delay)
                {
                    next.TrackTime = entry.TrackTime - next.Delay;
                    entry.next = null;
                    tracks[i] = next;
                }
            }
        }

        void FireComplete(TrackEntry entry)
        {
            entry.OnComplete();
            if (Complete != null) Complete(entry);
        }
    }

    public class TrackEntry
    {
        public event AnimationState.TrackEntryDelegate Complete;

        internal TrackEntry next;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }
        public float Delay { get; set; }

        internal void OnComplete()
        {
            if (Complete != null) Complete(this);
        }

        public override string ToString() => Animation != null ? Animation.Name : "<none>";
    }

    public class Animation
    {
        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString() => Name;
    }

    public class Event
    {
        public Event(EventData data)
        {
            Data = data;
        }

        public EventData Data { get; private set; }
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
