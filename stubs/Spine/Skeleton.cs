// Stand-in for the Spine runtime's (Esoteric Software, namespace Spine) Skeleton: no bones or slots here;
// keeps ScaleX (the flip the game sets) and accepts the setup-pose calls.

namespace Spine
{
    public class Skeleton
    {
        internal Skeleton() { }

        public float ScaleX { get; set; } = 1f;

        public void SetToSetupPose() { }

        public void SetBonesToSetupPose() { }
    }
}
