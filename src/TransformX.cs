/*
 * Extension methods on Transform for parenting new or existing objects under a root or a child
 * found by path, walking and searching the hierarchy, comparing distances, posing a transform from
 * a matrix, and destroying children. The prefab overloads of InstantiateChild all end in the
 * Component-and-Pivot version, which clones the prefab, reparents it and sets its local position
 * and rotation from the pivot. GetHierarchy lists ancestors root-first, and FindCommonRoot
 * intersects those lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RaltaRix {
    public static class TransformX {
        /// <summary>
        /// Chooses how FromTRS sets localScale: IGNORE leaves it unchanged, while UNROTATED and
        /// LOSSY derive it from the matrix's lossy scale.
        /// </summary>
        public enum ScalePolicy {
            IGNORE,
            UNROTATED,
            LOSSY
        }

        /// <summary>
        /// The result is worldRotation expressed in the transform's frame: transform.rotation times
        /// the result gives worldRotation back.
        /// </summary>
        public static Quaternion InverseTransformRotation(this Transform transform, Quaternion worldRotation) { return Quaternion.Inverse(transform.rotation) * worldRotation; }

        public static GameObject InstantiateChild(this Transform root, string name = null, string dummyName = null) {
            // Transform.Find takes a path such as "Arm/Hand" relative to root, and a null
            // dummyName uses root itself.
            var target = dummyName == null ? root : root.Find(dummyName);
            if (target == null) {
                throw new ArgumentException("Child '" + dummyName + "' not found.");
            }

            var go = new GameObject();
            var t = go.transform;
            // Assigning parent keeps the world pose, so local position and rotation are reset next
            // to put the object at the target's origin.
            t.parent = target;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            if (name != null) {
                go.name = name;
            }

            return go;
        }

        public static Component InstantiateChild(this Transform root, Component prefab, Pivot pivot, string name = null, string dummyName = null) {
            if (root == null) throw new NullReferenceException();
            if (prefab == null) throw new ArgumentException("The prefab you want to instantiate is null.");
            var target = dummyName == null ? root : root.Find(dummyName);
            if (target == null) {
                throw new ArgumentException("Child '" + dummyName + "' not found.");
            }

            var cmp = UnityEngine.Object.Instantiate(prefab);
            var t = cmp.transform;
            // worldPositionStays is false under a RectTransform so UI objects keep their local
            // layout values; for other parents the world pose is kept, which adjusts localScale,
            // and position and rotation are overwritten next.
            t.SetParent(target, target as RectTransform == null);
            t.localPosition = pivot.position;
            t.localRotation = pivot.rotation;
            if (name != null) {
                cmp.name = name;
            }
            return cmp;
        }

        public static Component InstantiateChild(this Transform root, Component prefab, string name = null, string dummyName = null) { return root.InstantiateChild(prefab, Pivot.identity, name, dummyName); }
        /// <summary>
        /// Passing prefab.transform selects the Component overload, which clones the whole prefab
        /// object, and its GameObject is returned.
        /// </summary>
        public static GameObject InstantiateChild(this Transform root, GameObject prefab, Pivot pivot, string name = null, string dummyName = null) { var cm = root.InstantiateChild(prefab.transform, pivot, name, dummyName); return cm == null ? null : cm.gameObject; }
        public static GameObject InstantiateChild(this Transform root, GameObject prefab, string name = null, string dummyName = null) { var cm = root.InstantiateChild(prefab.transform, name, dummyName); return cm == null ? null : cm.gameObject; }

        public static Component Attach(this Transform root, Component child, string dummyName = null) {
            var target = dummyName == null ? root : root.Find(dummyName);
            if (target == null) {
                throw new ArgumentException("Child '" + dummyName + "' not found.");
            }

            child.transform.SetParent(target, target as RectTransform == null);
            child.transform.localPosition = Vector3.zero;
            child.transform.localRotation = Quaternion.identity;
            return child;
        }

        public static GameObject Attach(this Transform root, GameObject child, string dummyName = null) {
            // Passing the Transform makes this call the Component overload.
            root.Attach(child.transform, dummyName);
            return child;
        }

        #region Find

        public static TComponent Find<TComponent>(this Transform t, string name) where TComponent : Component {
            var transform = t.Find(name);
            // Unity's implicit bool is false when Find finds nothing; otherwise the result is the
            // child's first TComponent, or null.
            return !transform ? null : transform.GetComponent<TComponent>();
        }

        /// <summary>
        /// Depth-first and lazy: a matching child is yielded before its descendants are searched,
        /// and t itself is never tested.
        /// </summary>
        public static IEnumerable<Transform> FindAll(this Transform t, string name) {
            foreach (Transform child in t) {
                if (child.name == name) {
                    yield return child;
                }

                foreach (var c in child.FindAll(name)) {
                    yield return c;
                }
            }
        }

        #endregion

        #region Transform Ext

        public static void Copy(this Transform t, Transform transform) {
            // t becomes a sibling of transform first, so copying localScale also gives the same
            // world scale.
            t.SetParent(transform.parent);
            t.position = transform.position;
            t.rotation = transform.rotation;
            t.localScale = transform.localScale;
        }

        public static void ReplaceWith(this Transform t, Transform replacement) {
            // The arguments are swapped: replacement takes t's parent and pose, then t's
            // GameObject is destroyed at the end of the frame.
            Copy(replacement, t);
            GameObject.Destroy(t.gameObject);
        }

        /// <summary>
        /// Returns all the parent transform of the transform in parent/child order.
        /// If the  transform has no parent, it returns an empty array (0 element).
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Transform[] GetHierarchy(this Transform t) {
            var parents = 0;
            var s = t;
            while (s.parent != null) {
                s = s.parent;
                parents++;
            }

            var hierarchy = new Transform[parents];
            s = t;
            while (parents-- > 0) {
                // Filled from the end: the direct parent goes in the last slot and the root in
                // slot 0, so C under A/B gives [A, B].
                s = hierarchy[parents] = s.parent;
            }

            return hierarchy;
        }
        /// <summary>
        /// Fills results without allocating and returns how many entries were written. At most
        /// results.Length are written, keeping the nearest parents. For E under A/B/C/D, a
        /// length-3 array gets [B, C, D] and 3. An empty array returns 0.
        /// </summary>
        public static int GetHierarchyNA(this Transform t, Transform[] results) {
            var parents = 0;
            var s = t;
            while (s.parent != null) {
                s = s.parent;
                parents++;
            }

            // Filling still starts from the direct parent, so clamping drops the entries nearest
            // the root.
            parents = Mathf.Min(parents, results.Length);
            s = t;
            for (var i = parents-1; i >= 0; i--) {
                s = results[i] = s.parent;
            }

            return parents;
        }
        /// <summary>
        /// Returns the transform that is the shared root for all the transforms.
        /// If one of the transform is not part of a hierarchy, it returns null.
        /// </summary>
        /// <param name="transforms"></param>
        /// <returns></returns>
        public static Transform FindCommonRoot(params Transform[] transforms) {
            if (transforms.Length <= 0) {
                return null;
            }

            if (transforms.Length == 1) {
                return transforms[0];
            }

            // Intersect keeps the order of the first list, so the last entry left is the deepest
            // shared ancestor: X under A/B/C and Y under A/B/D give B. A transform is not in its
            // own list, so for B and X the result is A.
            var hierarchy = transforms[0].GetHierarchy().AsEnumerable();
            foreach (var component in transforms) {
                hierarchy = hierarchy.Intersect(component.GetHierarchy());
            }

            return hierarchy.LastOrDefault();
        }

        #endregion

        #region Comparisons

        /// <summary>
        /// Squared lengths avoid a square root. Both checks are strict, so at exactly distance
        /// apart CloserThan and FurtherThan both return false.
        /// </summary>
        public static bool CloserThan(this Transform transformA, Transform transformB, float distance) { return (transformA.position - transformB.position).sqrMagnitude < distance * distance; }
        public static bool CloserThan(this Transform transformA, Vector3 pointB, float distance) { return (transformA.position - pointB).sqrMagnitude < distance * distance; }
        public static bool FurtherThan(this Transform transformA, Transform transformB, float distance) { return (transformA.position - transformB.position).sqrMagnitude > distance * distance; }
        public static bool FurtherThan(this Transform transformA, Vector3 pointB, float distance) { return (transformA.position - pointB).sqrMagnitude > distance * distance; }

        #endregion

        public static void FromTRS(this Transform transform, Matrix4x4 trs, ScalePolicy scalePolicy = ScalePolicy.IGNORE) {
            // Transforming the origin reads the matrix's translation.
            transform.position = trs.MultiplyPoint3x4(Vector3.zero);
            transform.rotation = trs.rotation;
            switch (scalePolicy) {
                case ScalePolicy.UNROTATED: {
                    // With localScale at one and translation zeroed, worldToLocalMatrix holds only
                    // the inverse rotation and scale of the object and its parents. The target
                    // lossy scale is mapped through it, so it is rotated into local axes as well
                    // as divided by the parent scale.
                    transform.localScale = Vector3.one;
                    var unrotated = transform.worldToLocalMatrix;
                    unrotated.SetColumn(3, new Vector4(0f, 0f, 0f, 1f));
                    transform.localScale = unrotated.MultiplyPoint(trs.lossyScale);
                    break;
                }
                case ScalePolicy.LOSSY: {
                    transform.localScale = Vector3.one;
                    var lossy = transform.worldToLocalMatrix;
                    // Each basis column is replaced by its length on the diagonal, leaving only
                    // per-axis inverse scale: under a parent scaled 2, the lengths are 0.5, so a
                    // lossy scale of (4, 4, 4) gives localScale (2, 2, 2).
                    lossy.SetColumn(0, new Vector4(lossy.GetColumn(0).magnitude, 0f));
                    lossy.SetColumn(1, new Vector4(0f, lossy.GetColumn(1).magnitude));
                    lossy.SetColumn(2, new Vector4(0f, 0f, lossy.GetColumn(2).magnitude));
                    lossy.SetColumn(3, new Vector4(0f, 0f, 0f, 1f));
                    transform.localScale = lossy.MultiplyPoint(trs.lossyScale);
                    break;
                }
            }
        }

        public static void DestroyChildren(this Transform transform) {
            for (var i = transform.childCount - 1; i >= 0; i--) {
                // Destroy is deferred, so the children stay in place and in childCount until the
                // end of the frame.
                UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
        public static void DeactivateDestroyChildren(this Transform transform) {
            for (var i = transform.childCount - 1; i >= 0; i--) {
                var go = transform.GetChild(i).gameObject;
                // Deactivating first hides the child and stops its behaviours at once, before the
                // deferred Destroy takes effect.
                go.SetActive(false);
                UnityEngine.Object.Destroy(go);
            }
        }
        
    }
}
