// Stand-in for the Unity engine (UnityEngine): the transform hierarchy (position, rotation, scale).
// A plain replacement that lets the game's scripts run; not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyFrom(Transform old)
        {
            localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
            m_parent = old.m_parent;
            if (m_parent != null) m_parent.children[m_parent.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.m_parent = this;
        }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root => m_parent == null ? this : m_parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == m_parent) return;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (!was && now) World.Activate(go);
            else if (was && !now) World.Deactivate(go);
        }

        internal void SetParentQuiet(Transform p)
        {
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        /// <summary>
        /// Maps through lossy scale, rotation and position only, so the shear that Unity's full
        /// matrix keeps under a rotated parent with non-uniform scale is lost here.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
            => position += relativeTo == Space.World ? translation : rotation * translation;
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<T> FindInTree<T>(bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (var c in go.components) if (c is T t && !c.destroyed) yield return t;
            foreach (var child in children.ToList())
                foreach (var t in child.FindInTree<T>(includeInactive)) yield return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Always centred, with sizeDelta as its size; Unity's rect also depends on anchors and
        /// pivot, which this stub lacks.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
