// Stand-in for the Spine runtime for Unity (spine-unity, Esoteric Software): SkeletonDataAsset and the skeleton components.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData data;

        void OnLoadedFromResource(TextAsset text) { data = SkeletonData.FromJson(text.text); }

        /// <summary>
        /// Without a loaded file this gives empty data, and quiet is ignored; spine-unity logs an
        /// error and returns null when no skeleton file is set.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet) => data ??= new SkeletonData();
    }

    /// <summary>
    /// Nothing is drawn by this stub; the real component builds a mesh each frame.
    /// </summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        [System.NonSerialized] SkeletonDataAsset loaded;
        [System.NonSerialized] Skeleton sk;
        [System.NonSerialized] Spine.AnimationState st;

        public Skeleton skeleton { get { Initialize(false); return sk; } }
        public Skeleton Skeleton => skeleton;
        protected Spine.AnimationState State { get { Initialize(false); return st; } }
        protected virtual string StartName => null;
        protected virtual bool StartLoop => false;

        public void Initialize(bool overwrite)
        {
            if (sk != null && !overwrite && loaded == skeletonDataAsset) return;
            loaded = skeletonDataAsset;
            var data = skeletonDataAsset == null ? new SkeletonData() : skeletonDataAsset.GetSkeletonData(false);
            sk = new Skeleton(data);
            st = new Spine.AnimationState(data);
            if (!string.IsNullOrEmpty(StartName)) st.SetAnimation(0, StartName, StartLoop);
        }

        protected void Awake() => Initialize(false);

        /// <summary>
        /// Only advances the state; nothing is applied to the bones.
        /// </summary>
        protected void Update() => st?.Update(Time.deltaTime * timeScale);
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public string _animationName;
        public bool loop;

        public Spine.AnimationState state => State;
        protected override string StartName => _animationName;
        protected override bool StartLoop => loop;

        public string AnimationName
        {
            get => State.GetCurrent(0)?.Animation.Name;
            set
            {
                if (value == AnimationName) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) State.ClearTrack(0);
                else State.SetAnimation(0, value, loop);
            }
        }
    }

    public class SkeletonGraphic : SkeletonRenderer
    {
        public string startingAnimation;
        public Color color = Color.white;

        public Spine.AnimationState AnimationState => State;
        protected override string StartName => startingAnimation;
    }

    public class SkeletonAnimator : SkeletonRenderer
    {
    }
}
