// Stand-in for Spine's TrackEntry (with this game's EndCallBack field): one animation on a track, told when it ends.
namespace Spine
{
    public class TrackEntry
    {
        public event AnimationState.StartEndDelegate End;

        public AnimationState.StartEndDelegate EndCallBack;

        internal readonly string animationName;
        internal readonly bool loop;
        internal readonly float delay;
        internal float time;

        internal TrackEntry(string animationName, bool loop, float delay)
        {
            this.animationName = animationName;
            this.loop = loop;
            this.delay = delay;
        }

        internal void OnEnd(AnimationState state, int trackIndex)
        {
            if (End != null)
            {
                End(state, trackIndex);
            }
            if (EndCallBack != null)
            {
                EndCallBack(state, trackIndex);
            }
        }
    }
}
