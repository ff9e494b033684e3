// Stand-in for the Unity engine (UnityEngine): the transform hierarchy, local and world placement.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local position, rotation and scale with parent and child links, building world values
    /// by walking up the parents.
    /// </summary>
    public class Transform : Component
    {
        [System.NonSerialized] internal Transform parentTf;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTf; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTf) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (parentTf != null) parentTf.children.Remove(this); else Engine.roots.Remove(go);
            parentTf = p;
            if (p != null) p.children.Add(this); else if (!go.asset) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.Refresh(go);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Transform GetChild(int index)
        {
            while (index >= children.Count && go.fromScene) Engine.MakeBlank("Child" + children.Count, this);
            return children[index];
        }
        public Transform Find(string n) { return Engine.FindPath(this, n, go.fromScene); }
        public Transform FindChild(string n) { return Find(n); }
        public int GetSiblingIndex() { return parentTf == null ? Engine.roots.IndexOf(go) : parentTf.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = parentTf == null ? null : parentTf.children;
            // A root's sibling index is left unchanged here, unlike Unity, which reorders the
            // scene's roots.
            if (list == null) return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public Vector3 position
        {
            get { return parentTf == null ? localPosition : parentTf.TransformPoint(localPosition); }
            set { localPosition = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTf == null ? localRotation : parentTf.rotation * localRotation; }
            set { localRotation = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentTf == null ? localScale : Vector3.Scale(parentTf.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTf == null ? local : parentTf.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = (parentTf == null ? p : parentTf.InverseTransformPoint(p)) - localPosition;
            local = Quaternion.Inverse(localRotation) * local;
            return new Vector3(Div(local.x, localScale.x), Div(local.y, localScale.y), Div(local.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation) { position += TransformDirection(translation); }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Here it is just localPosition, unlike Unity, where it is measured from the anchors.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }
}
