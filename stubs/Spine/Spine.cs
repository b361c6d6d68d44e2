// Stand-in for the Spine runtime (Spine, Spine.Unity; renderer, plain): skeletons keep their skin, colour and animation names.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public string Skin;
        public Color Color = Color.white;
        public void SetSkin(string skinName) => Skin = skinName;
        public void SetColor(Color color) => Color = color;
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        Skeleton s; // built per object (a copy gets its own)
        public Skeleton skeleton => s ?? (s = new Skeleton());
    }

    public class SkeletonAnimator : SkeletonRenderer { }

    public class SkeletonGraphic : MonoBehaviour
    {
        public string initialSkinName, startingAnimation = "";
        public Skeleton Skeleton { get; private set; }
        public void Initialize(bool overwrite) => Skeleton = new Skeleton { Skin = initialSkinName };
    }
}
