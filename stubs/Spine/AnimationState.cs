// Stand-in for Spine's AnimationState: tracks of named animations played over time, ending entries with their End callbacks.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);

        // Without skeleton data every animation is taken to last one second.
        internal const float AnimationDuration = 1f;

        // Per track: the current entry first, then the queued ones.
        private readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            List<TrackEntry> track = Track(trackIndex);
            TrackEntry current = track.Count > 0 ? track[0] : null;
            TrackEntry entry = new TrackEntry(animationName, loop, 0f);
            track.Clear();
            track.Add(entry);
            if (current != null)
            {
                current.OnEnd(this, trackIndex);
            }
            return entry;
        }

        // A delay of zero or less counts from the end of the entry queued before it.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            List<TrackEntry> track = Track(trackIndex);
            if (track.Count > 0 && delay <= 0f)
            {
                delay += AnimationDuration;
            }
            TrackEntry entry = new TrackEntry(animationName, loop, track.Count > 0 ? delay : 0f);
            track.Add(entry);
            return entry;
        }

        internal void Update(float delta)
        {
            foreach (int trackIndex in new List<int>(tracks.Keys))
            {
                List<TrackEntry> track = tracks[trackIndex];
                if (track.Count == 0)
                {
                    continue;
                }
                TrackEntry current = track[0];
                current.time += delta;
                bool ended = track.Count > 1 ? current.time >= track[1].delay : !current.loop && current.time >= AnimationDuration;
                if (ended)
                {
                    track.RemoveAt(0);
                    current.OnEnd(this, trackIndex);
                }
            }
        }

        private List<TrackEntry> Track(int trackIndex)
        {
            List<TrackEntry> track;
            if (!tracks.TryGetValue(trackIndex, out track))
            {
                track = new List<TrackEntry>();
                tracks[trackIndex] = track;
            }
            return track;
        }
    }
}
