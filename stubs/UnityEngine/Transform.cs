// Stand-in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParentKeepWorld(value); }
        }

        internal void SetParentKeepWorld(Transform p)
        {
            if ((object)p != null && p.destroyed) p = null;
            if (ReferenceEquals(p, parentTransform)) return;
            for (Transform t = p; (object)t != null; t = t.parentTransform)
                if (ReferenceEquals(t, this)) { Console.WriteLine("Cannot make " + name + " a child of itself"); return; }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool before = go.activeInHierarchy;
            if ((object)parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if ((object)p != null) p.children.Add(this);
            position = wp;
            rotation = wr;
            localScl = (object)p == null ? ws : Div(ws, p.lossyScale);
            if (before != go.activeInHierarchy) EngineLoop.ActiveChanged(go, !before);
        }

        internal void SetLocal(Vector3 pos, Quaternion rot, Vector3 scale)
        {
            localPos = pos;
            localRot = rot;
            localScl = scale;
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws List's ArgumentOutOfRangeException, while Unity throws its
        /// own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// This walks a copy of the children, so children detached or added during a foreach don't
        /// change it, while Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // A name finds a direct child; "a/b" walks down the path.
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public Transform FindChild(string name) { return Find(name); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Scales are multiplied axis by axis and parent rotation is ignored, while Unity
            // derives lossyScale from the world matrix, so the two differ under a rotated,
            // non-uniformly scaled parent.
            get { return (object)parentTransform == null ? localScl : Mul(parentTransform.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Mul(localScl, p);
            return (object)parentTransform == null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = (object)parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(localRot) * (v - localPos), localScl);
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.x == 0f && dir.y == 0f && dir.z == 0f) return;
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        private static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        private static float Div(float a, float b) { return b == 0f ? a : a / b; }
        private static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
    }
}
