// Stand-in for the Spine runtime (spine-csharp, Esoteric Software): Skeleton and Bone (setup pose only, no rendering).
using System.Collections.Generic;

namespace Spine
{
    public class Bone
    {
        public BoneData data;
        public Bone parent;
        public float x, y, worldX, worldY;

        public void SetToSetupPose() { x = data.x; y = data.y; }
        /// <summary>
        /// Only adds positions down the parent chain; the real runtime also applies rotation, scale
        /// and shear.
        /// </summary>
        public void UpdateWorldTransform()
        {
            worldX = (parent == null ? 0 : parent.worldX) + x;
            worldY = (parent == null ? 0 : parent.worldY) + y;
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public List<Bone> bones = new List<Bone>();
        public Skin Skin { get; private set; }

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            foreach (var bd in data.bones)
                bones.Add(new Bone { data = bd, parent = bd.parent == null ? null : bones.Find(b => b.data == bd.parent) });
            SetToSetupPose();
        }

        public Bone FindBone(string name) => bones.Find(b => b.data.name == name);
        public void SetSkin(Skin skin) { Skin = skin; }
        public void SetSkin(string name) { Skin = data.FindSkin(name); }

        public void SetToSetupPose()
        {
            foreach (var b in bones) { b.SetToSetupPose(); b.UpdateWorldTransform(); }
        }
    }
}
