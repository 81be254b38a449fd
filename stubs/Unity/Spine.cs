// Stand-in for the Spine runtime (Spine, Spine.Unity): keeps startingAnimation and what SetAnimation set; draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Event
    {
        public string Name { get; set; }
    }

    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex), "trackIndex must be >= 0.");
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            // Any name is accepted and wrapped in a new Animation, while Spine throws when the
            // skeleton data has no animation by that name.
            return tracks[trackIndex] = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public string startingAnimation;
        public bool startingLoop;
        Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { if (state == null) Initialize(false); return state; } }

        // A fresh state that plays startingAnimation on track 0 (if any); kept unless overwrite.
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new Spine.AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }
    }
}
