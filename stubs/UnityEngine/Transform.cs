// Stand-in for UnityEngine's Transform and RectTransform: parent and ordered children, local pose,
// world pose derived through the parents, SetParent with worldPositionStays, and the RectTransform's
// sizeDelta / anchoredPosition / offsetMin / offsetMax kept consistent with each other.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
        public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);

        public Transform parent { get => p; set => SetParent(value, true); }
        public int childCount => kids.Count;
        /// <summary>
        /// A bad index throws ArgumentOutOfRangeException here; Unity throws a UnityException
        /// instead.
        /// </summary>
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
        public void SetParent(Transform parent, bool worldPositionStays) {
            if (ReferenceEquals(parent, p)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            p?.kids.Remove(this);
            p = parent;
            p?.kids.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; ls = p is null ? ws : Div(ws, p.lossyScale); }
            if (was != gameObject.activeInHierarchy) Engine.SyncTree(gameObject);
        }

        public Vector3 TransformPoint(Vector3 position) {
            var r = lp + lr * Vector3.Scale(ls, position);
            return p is null ? r : p.TransformPoint(r);
        }
        public Vector3 InverseTransformPoint(Vector3 position) {
            if (!(p is null)) position = p.InverseTransformPoint(position);
            return Div(Quaternion.Inverse(lr) * (position - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
        internal virtual void CopyPose(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }
    }

    // anchoredPosition is the local position's x/y (anchors at the parent's pivot); offsets follow from it, sizeDelta and pivot.
    public sealed class RectTransform : Transform {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 offsetMin {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        internal override void CopyPose(Transform o) {
            base.CopyPose(o);
            if (o is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; }
        }
    }
}
