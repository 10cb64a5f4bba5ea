// Stand-in for the engine's Transform and RectTransform: the object hierarchy with local and world
// position, rotation and scale. Every GameObject's transform is a RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => (object)parentT == null ? localPos : parentT.Point(localPos);
            set => localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => (object)parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation. It agrees with the engine's
        /// lossyScale only when no rotated ancestor has a non-uniform scale. The engine takes
        /// lossyScale from the world matrix.
        /// </summary>
        public Vector3 lossyScale => (object)parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        // A point in this transform's space, in world space.
        internal Vector3 Point(Vector3 p)
        {
            Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
            return (object)parentT == null ? q : parentT.Point(q);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = (object)parentT == null ? world : parentT.InverseTransformPoint(world);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers)
        {
            Quaternion q = localRot * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            localRot = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }

        public void SetParent(Transform p) => SetParent(p, true);

        // worldPositionStays keeps the world position, rotation and scale; otherwise the local values stay.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (!p) p = null;
            if ((object)p == parentT) return;
            for (Transform t = p; (object)t != null; t = t.parentT)
                if ((object)t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            Reparent(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (was != go.activeInHierarchy) Engine.ActiveChanged(go, !was);
        }

        // Moves this transform under p (or to the top) with no callbacks; the object joins p's scene.
        internal void Reparent(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            if ((object)p == null) return;
            p.children.Add(this);
            SetScene(p.go.scene);
        }

        internal void SetScene(SceneData s)
        {
            go.scene = s;
            foreach (Transform c in children) c.SetScene(s);
        }

        // Finds a descendant by a path of child names separated by '/'.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.Find(c => c.go.objName == part);
                if ((object)t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Walks a copy of the child list, so children added, removed or moved during the loop do
        /// not change which ones are visited. The engine walks the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    // The size is sizeDelta around a centred pivot; anchoredPosition3D is the local position.
    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100, 100);

        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector3 anchoredPosition3D { get => localPos; set => localPos = value; }

        public Vector2 offsetMax
        {
            get => (Vector2)localPos + size * 0.5f;
            set
            {
                Vector2 d = value - offsetMax;
                size += d;
                localPos += (Vector3)(d * 0.5f);
            }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] corners)
        {
            float w = size.x / 2, h = size.y / 2;
            corners[0] = Point(new Vector3(-w, -h));
            corners[1] = Point(new Vector3(-w, h));
            corners[2] = Point(new Vector3(w, h));
            corners[3] = Point(new Vector3(w, -h));
        }
    }
}
