/*
 * Tests the TransformX extension methods on small hierarchies built by Make. The cases cover
 * copying prefabs or empty objects under a root or a named child, attaching, and finding by path
 * and type. They also cover placement copies, ancestors, distance, world matrices, relative
 * rotation and destroying children.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RaltaRix.Tests {
    public class TransformXTests {
        /// <summary>
        /// Each is a 90-degree turn written as a unit quaternion (x, y, z, w): √0.5 on the axis and
        /// in w, since sin 45° = cos 45°.
        /// </summary>
        private static readonly Quaternion quarterTurnZ = new Quaternion(0f, 0f, (float) Math.Sqrt(0.5), (float) Math.Sqrt(0.5));
        private static readonly Quaternion quarterTurnX = new Quaternion((float) Math.Sqrt(0.5), 0f, 0f, (float) Math.Sqrt(0.5));

        private static Transform Make(string name, Transform parent = null) {
            var t = new GameObject(name).transform;
            t.parent = parent;
            return t;
        }

        [Fact]
        public void InstantiateChildUnderRootOrNamedChild() {
            var root = Make("Root");
            var hand = Make("Hand", root);
            hand.localPosition = new Vector3(1f, 0f, 0f);
            var prefab = Make("Sword");
            Make("Blade", prefab);

            var empty = root.InstantiateChild("Empty", "Hand");
            Assert.Same(hand, empty.transform.parent);
            Assert.Equal("Empty", empty.name);
            Near.Equal(hand.position, empty.transform.position);

            var pivot = new Pivot {position = new Vector3(0f, 2f, 0f), rotation = quarterTurnZ};
            // The cast picks the Component overload, with prefab's Transform. The pivot becomes
            // the copy's local position and rotation, and the Blade child is copied along with it.
            var copy = root.InstantiateChild((Component) prefab, pivot, "Copy", "Hand");
            Assert.Same(hand, copy.transform.parent);
            Assert.Equal("Copy", copy.name);
            Near.Equal(pivot.position, copy.transform.localPosition);
            Near.Equal(pivot.rotation, copy.transform.localRotation);
            Assert.NotNull(copy.transform.Find("Blade"));

            var plain = root.InstantiateChild(prefab.gameObject);
            Assert.Same(root, plain.transform.parent);
            Assert.Equal("Sword(Clone)", plain.name);
            Assert.Same(hand, root.InstantiateChild(prefab.gameObject, pivot, null, "Hand").transform.parent);
            Assert.Same(root, root.InstantiateChild((Component) prefab).transform.parent);

            Assert.Throws<ArgumentException>(() => root.InstantiateChild("Empty", "Foot"));
            Assert.Throws<ArgumentException>(() => root.InstantiateChild(prefab.gameObject, "Copy", "Foot"));
            Assert.Throws<ArgumentException>(() => root.InstantiateChild((Component) null, pivot));
            // Root holds Hand and two copies, and Hand holds the empty object and two copies. So
            // none of the failing calls left a child under either one.
            Assert.Equal(3, root.childCount);
            Assert.Equal(3, hand.childCount);
        }

        [Fact]
        public void AttachZeroesUnderRootOrNamedChild() {
            var root = Make("Root");
            var hand = Make("Hand", root);
            hand.localPosition = new Vector3(0f, 3f, 0f);
            var sword = Make("Sword");
            sword.position = new Vector3(5f, 5f, 5f);
            // Attach puts sword under Hand with no offset, so sword's earlier world position (5,
            // 5, 5) gives way to Hand's (0, 3, 0).
            root.Attach(sword, "Hand");
            Assert.Same(hand, sword.parent);
            Near.Equal(hand.position, sword.position);
            root.Attach(sword.gameObject);
            Assert.Same(root, sword.parent);
            Assert.Throws<ArgumentException>(() => root.Attach(sword, "Foot"));
        }

        [Fact]
        public void FindAndFindAll() {
            var root = Make("Root");
            var a = Make("A", root);
            var x1 = Make("X", a);
            var x2 = Make("X", x1);
            var x3 = Make("X", root);
            Assert.Same(x1, root.Find<Transform>("A/X"));
            Assert.Null(root.Find<RectTransform>("A"));
            Assert.Null(root.Find<Transform>("B"));
            // FindAll searches depth first: A's subtree gives x1 and then x1's child x2, before
            // root's child x3. The transform itself is not included, so x2 finds nothing.
            Assert.Equal(new[] {x1, x2, x3}, root.FindAll("X"));
            Assert.Empty(x2.FindAll("X"));
        }

        [Fact]
        public void CopyAndReplaceWith() {
            var parent = Make("Parent");
            parent.localRotation = quarterTurnX;
            var source = Make("Source", parent);
            source.localPosition = new Vector3(1f, 2f, 3f);
            source.localRotation = quarterTurnZ;
            source.localScale = new Vector3(2f, 2f, 2f);

            var copy = Make("Copy");
            copy.Copy(source);
            Assert.Same(parent, copy.parent);
            Near.Equal(source.position, copy.position);
            Near.Equal(source.rotation, copy.rotation);
            Near.Equal(source.localScale, copy.localScale);

            var replacement = Make("Replacement");
            // ReplaceWith is expected to give replacement the source's parent and placement and to
            // destroy the source. The replacement joins the parent's children at the end, after
            // copy.
            source.ReplaceWith(replacement);
            Assert.Same(parent, replacement.parent);
            Near.Equal(copy.position, replacement.position);
            Assert.True(source == null);
            Assert.Equal(new[] {copy, replacement}, parent.Cast<Transform>());
        }

        [Fact]
        public void HierarchyAndCommonRoot() {
            var a = Make("A");
            var b = Make("B", a);
            var c = Make("C", b);
            var d = Make("D", c);
            var e = Make("E", d);
            // GetHierarchy lists a transform's ancestors from the root down, without the transform
            // itself.
            Assert.Equal(new[] {a, b, c}, d.GetHierarchy());
            Assert.Empty(a.GetHierarchy());

            var results = new Transform[3];
            // When the array is too short, GetHierarchyNA drops the ancestors furthest up: e's
            // four ancestors in three slots give B, C, D. It returns the count written and leaves
            // unused slots null.
            Assert.Equal(3, e.GetHierarchyNA(results));
            Assert.Equal(new[] {b, c, d}, results);
            results = new Transform[5];
            Assert.Equal(4, e.GetHierarchyNA(results));
            Assert.Equal(new[] {a, b, c, d, null}, results);
            Assert.Equal(0, e.GetHierarchyNA(new Transform[0]));

            var cousin = Make("Cousin", Make("Uncle", b));
            // E and Cousin first meet at B. A single transform is its own common root, while no
            // transforms or separate trees give null.
            Assert.Same(b, TransformX.FindCommonRoot(e, cousin));
            Assert.Same(e, TransformX.FindCommonRoot(e));
            Assert.Null(TransformX.FindCommonRoot());
            Assert.Null(TransformX.FindCommonRoot(e, Make("Loner")));
        }

        [Fact]
        public void CloserAndFurtherAreStrict() {
            var origin = Make("Origin");
            var other = Make("Other");
            other.position = new Vector3(3f, 4f, 0f);
            // Other is at distance 5 (a 3-4-5 triangle). Both checks are strict, so at exactly 5
            // neither CloserThan nor FurtherThan holds, for the point overload too.
            Assert.True(origin.CloserThan(other, 5.1f));
            Assert.False(origin.CloserThan(other, 5f));
            Assert.False(origin.FurtherThan(other, 5f));
            Assert.True(origin.FurtherThan(other, 4.9f));
            Assert.False(origin.CloserThan(other.position, 5f));
            Assert.False(origin.FurtherThan(other.position, 5f));
        }

        [Fact]
        public void FromTRSPerScalePolicy() {
            var parent = Make("Parent");
            parent.localScale = new Vector3(2f, 2f, 2f);
            var t = Make("T", parent);
            t.localScale = new Vector3(7f, 7f, 7f);
            var position = new Vector3(1f, 2f, 3f);

            // By default FromTRS sets the world position and rotation from the matrix and leaves
            // localScale at 7, ignoring the matrix's scale of 4.
            t.FromTRS(Matrix4x4.TRS(position, quarterTurnZ, new Vector3(4f, 4f, 4f)));
            Near.Equal(position, t.position);
            Near.Equal(quarterTurnZ, t.rotation);
            Near.Equal(new Vector3(7f, 7f, 7f), t.localScale);

            t.FromTRS(Matrix4x4.TRS(position, quarterTurnZ, new Vector3(4f, 4f, 4f)), TransformX.ScalePolicy.LOSSY);
            Near.Equal(new Vector3(2f, 2f, 2f), t.localScale);

            // UNROTATED maps the scale vector through the new rotation as well as the parents.
            t.FromTRS(Matrix4x4.TRS(position, quarterTurnZ, new Vector3(4f, 6f, 8f)), TransformX.ScalePolicy.UNROTATED);
            // The expected (3, -2, 4) is (4, 6, 8) divided by the parent's scale 2, which gives
            // (2, 3, 4). That vector is then turned back by the quarter turn about z, which sends
            // (x, y) to (y, -x).
            Near.Equal(new Vector3(3f, -2f, 4f), t.localScale);
        }

        [Fact]
        public void InverseTransformRotationIsRelativeToTheTransform() {
            var t = Make("T", Make("Parent"));
            t.parent.rotation = quarterTurnX;
            t.localRotation = quarterTurnZ;
            // InverseTransformRotation gives a rotation relative to t: t's own world rotation maps
            // to identity, and t.rotation times the result gives back the world rotation.
            Near.Equal(Quaternion.identity, t.InverseTransformRotation(t.rotation));
            var world = quarterTurnZ * quarterTurnX;
            Near.Equal(world, t.rotation * t.InverseTransformRotation(world));
        }

        [Fact]
        public void DestroyChildrenLeavesNone() {
            foreach (var clear in new Action<Transform>[] {TransformX.DestroyChildren, TransformX.DeactivateDestroyChildren}) {
                var root = Make("Root");
                var child = Make("Child", root);
                var grandchild = Make("Grandchild", child);
                Make("Second", root);
                // Destroy is immediate here and detaches the destroyed GameObject, so childCount
                // drops to 0 at once. The grandchild compares equal to null because its parent is
                // destroyed, while root stays alive.
                clear(root);
                Assert.Equal(0, root.childCount);
                Assert.True(child == null);
                Assert.True(grandchild == null);
                Assert.False(root == null);
            }
        }
    }
}
