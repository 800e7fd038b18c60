// A stand-in for the Unity engine's Transform and RectTransform: not Unity, only what RaltaRix and
// its callers use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Matrix4x4 localToWorldMatrix {
            get {
                var local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentTransform is null ? local : parentTransform.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position {
            get { return parentTransform is null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
            set { localPosition = parentTransform is null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>
        /// With worldPositionStays the world position, rotation and scale are kept, else the local
        /// ones.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) {
            var world = localToWorldMatrix;
            var worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) {
                position = world.MultiplyPoint3x4(Vector3.zero);
                rotation = worldRotation;
                localScale = (parent is null ? world : parent.worldToLocalMatrix * world).lossyScale;
            }
        }

        /// <summary>
        /// name is a child's name, or a path of names such as "a/b".
        /// </summary>
        public Transform Find(string name) {
            var found = this;
            foreach (var part in name.Split('/')) {
                found = found.children.Find(child => child.name == part);
                if (found == null) {
                    return null;
                }
            }

            return found;
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

        internal Transform Clone() {
            var copy = new GameObject(name).transform;
            copy.localPosition = localPosition;
            copy.localRotation = localRotation;
            copy.localScale = localScale;
            foreach (var child in children) {
                child.Clone().SetParent(copy, false);
            }

            return copy;
        }
    }

    /// <summary>
    /// RectTransform adds nothing to Transform here, unlike Unity, whose RectTransform carries
    /// anchors, a pivot and a size.
    /// </summary>
    public class RectTransform : Transform {}
}
