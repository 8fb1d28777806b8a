// Stand-in for Unity's Transform, RectTransform and Space (engine host): the object tree and local/world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal virtual void CopyLocal(Transform s) { lp = s.lp; lr = s.lr; ls = s.ls; }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : Mul(parentT.rotation, lr);
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 lossyScale { get { if (parentT == null) return ls; var p = parentT.lossyScale; return new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z); } }
        public Vector3 forward => Rot(rotation, Vector3.forward);

        static bool Identity(Quaternion q) => q.x == 0 && q.y == 0 && q.z == 0;
        static Quaternion Mul(Quaternion a, Quaternion b) => Identity(a) ? b : Identity(b) ? a : a * b;
        static Vector3 Rot(Quaternion q, Vector3 v) => Identity(q) ? v : q * v;
        public Vector3 TransformPoint(Vector3 p) { var s = lossyScale; return position + Rot(rotation, new Vector3(s.x * p.x, s.y * p.y, s.z * p.z)); }
        public Vector3 InverseTransformPoint(Vector3 p) => InverseTransformVector(p - position);
        public Vector3 InverseTransformVector(Vector3 v) => Div(Rot(Quaternion.Inverse(rotation), v), lossyScale);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void Translate(float x, float y, float z, Space space = Space.Self)
        {
            var v = new Vector3(x, y, z);
            position += space == Space.Self ? Rot(rotation, v) : v;
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var scene = root.go.sceneData;
            parentT?.children.Remove(this);
            parentT = p;
            if (p == null) go.sceneData = scene; else p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
            }
            Host.Refresh(go);
        }

        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public void SetSiblingIndex(int i)
        {
            // A root object keeps its place in this stub, because only children of a parent are
            // reordered; Unity also reorders root objects among the scene's roots.
            if (parentT == null) return;
            var l = parentT.children;
            l.Remove(this);
            l.Insert(Mathf.Clamp(i, 0, l.Count), this);
        }
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var found = t.children.Find(c => c.go.name == part);
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        /// <summary>
        /// The enumeration walks a copy of the children taken when it starts, so reparenting inside
        /// a foreach still visits each original child; Unity's enumerator reads the children by
        /// index as it goes, so it can skip them.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// The size comes from sizeDelta alone, so anchors and the parent play no part; in Unity,
        /// stretched anchors add the parent's extent to rect.
        /// </summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
        internal override void CopyLocal(Transform s)
        {
            base.CopyLocal(s);
            if (s is RectTransform r) { sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
        }
    }
}
