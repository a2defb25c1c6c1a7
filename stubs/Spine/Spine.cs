// Stand-in for Spine's Unity runtime (Spine, Spine.Unity): draws nothing; the components keep animation
// state, timing (completion after each animation's duration) and attachments. A plain replacement, not Spine's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; internal set; }
        public float Duration { get; internal set; }
    }

    public class TrackEntry
    {
        internal double time;
        internal int completions;
        internal bool stopped; // replaced or cleared
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime => (float)time;
        public event AnimationState.TrackEntryDelegate Complete;
        internal void OnComplete() => Complete?.Invoke(this);
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;
        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();
        readonly Spine.Unity.SkeletonDataAsset data;
        internal AnimationState(Spine.Unity.SkeletonDataAsset data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (tracks.TryGetValue(trackIndex, out var old)) old.stopped = true;
            // A name the data lacks, or no data at all, gets a 1 s duration here; Spine's
            // SetAnimation throws an ArgumentException for an animation it cannot find.
            var e = new TrackEntry { Loop = loop, Animation = new Animation { Name = animationName, Duration = data ? data.Duration(animationName) : 1f } };
            tracks[trackIndex] = e;
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        public void ClearTracks()
        {
            foreach (var e in tracks.Values) e.stopped = true;
            tracks.Clear();
        }

        internal void Drop() { Complete = null; ClearTracks(); }

        // Advances every track; raises Complete (entry, then state) at each end reached.
        internal void Advance(float delta)
        {
            foreach (var e in tracks.Values.ToList())
            {
                if (e.stopped) continue;
                e.time += delta;
                double d = Math.Max(e.Animation.Duration, 1e-3);
                int ends = (int)Math.Floor(e.time / d + 1e-4);
                if (!e.Loop) ends = Math.Min(ends, 1);
                while (!e.stopped && e.completions < ends)
                {
                    e.completions++;
                    e.OnComplete();
                    Complete?.Invoke(e);
                }
            }
        }
    }

    public class Skeleton
    {
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();
        /// <summary>
        /// Any slot name is accepted and only a name is kept; Spine's Skeleton.SetAttachment throws
        /// when the slot does not exist.
        /// </summary>
        public void SetAttachment(string slotName, string attachmentName) => attachments[slotName] = attachmentName;
        public string GetAttachment(string slotName) => attachments.TryGetValue(slotName, out var a) ? a : null; // stand-in only
    }

    public class Slot
    {
        public Skeleton Skeleton { get; }
        internal Slot(Skeleton skeleton) { Skeleton = skeleton; }
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute { }

    // Loaded from JSON: {"type": "SkeletonDataAsset", "animations": ["run", "stand"], "durations": [1, 0.5]}
    public class SkeletonDataAsset : ScriptableObject
    {
        public string[] animations = new string[0];
        public float[] durations = new float[0];
        internal float Duration(string animation)
        {
            int i = Array.IndexOf(animations ?? new string[0], animation);
            return i >= 0 && durations != null && i < durations.Length ? durations[i] : 1f;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1;
        public bool unscaledTime;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] AnimationState state;
        [NonSerialized] List<Slot> slots;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return state; } }
        public List<Slot> separatorSlots { get { Initialize(false); return slots; } }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state?.Drop();
            skeleton = new Skeleton();
            state = new AnimationState(skeletonDataAsset);
            // separatorSlots always holds one slot in this stub; in Spine it lists only slots
            // named as separators, by default none.
            slots = new List<Slot> { new Slot(skeleton) };
        }

        void Awake() => Initialize(false);
        void Update() => AnimationState.Advance((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
    }

    public class SkeletonAnimation : SkeletonRenderer { }

    // Graphic is not a MonoBehaviour here, so graphics advance from Host.LateTick while active and enabled.
    public class SkeletonGraphic : UnityEngine.UI.Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        public bool unscaledTime;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] AnimationState state;
        static readonly List<SkeletonGraphic> live = new List<SkeletonGraphic>();

        static SkeletonGraphic()
        {
            Host.LateTick += () =>
            {
                live.RemoveAll(g => !g);
                foreach (var g in live.ToArray())
                    if (g && g.isActiveAndEnabled) g.state.Advance((g.unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * g.timeScale);
            };
        }

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return state; } }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            if (state == null) live.Add(this);
            state?.Drop();
            skeleton = new Skeleton();
            state = new AnimationState(skeletonDataAsset);
        }
    }
}
