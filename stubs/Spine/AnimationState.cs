// Stand-in for the Spine runtime's (Esoteric Software, namespace Spine) AnimationState, TrackEntry, Animation,
// Event and EventData: no skeleton data, no rendering. The state keeps the animation that was set on each track;
// every animation lasts 1 s of (scaled) time: a looping one fires Complete at each loop, one that does not loop
// fires Complete once and then holds.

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
            TrackEntry entry = new TrackEntry(new Animation(animationName), loop);
            tracks[trackIndex] = entry;
            return entry;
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

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }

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
        public EventData Data { get; private set; }
    }

    public class EventData
    {
        public string Name { get; private set; }
    }
}
