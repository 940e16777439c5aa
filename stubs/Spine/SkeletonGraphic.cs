// Stand-in for Spine-Unity's (Esoteric Software, namespace Spine.Unity) SkeletonGraphic: the UI graphic that
// plays a Spine skeleton. Nothing is drawn; it holds an AnimationState and a Skeleton, and its Update advances
// the state by Time.deltaTime * timeScale on the engine stand-in's clock.

using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1f;
        public string initialSkinName;

        Spine.AnimationState state;
        Spine.Skeleton skeleton;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null) Initialize(false);
                return state;
            }
        }

        public Spine.Skeleton Skeleton
        {
            get
            {
                if (skeleton == null) Initialize(false);
                return skeleton;
            }
        }

        // Builds the skeleton and animation state; with overwrite, anew (animations set before are dropped).
        public void Initialize(bool overwrite)
        {
            if (!overwrite && state != null && skeleton != null) return;
            skeleton = new Spine.Skeleton();
            state = new Spine.AnimationState();
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }
}
