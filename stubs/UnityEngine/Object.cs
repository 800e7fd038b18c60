// A stand-in for the Unity engine's Object, GameObject, Component and SerializeField: not Unity,
// only what RaltaRix and its callers use. Destroy is immediate here.
using System;

namespace UnityEngine {
    public class Object {
        private bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool alive { get { return !destroyed; } }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object x, Object y) {
            var xAlive = (object) x != null && x.alive;
            var yAlive = (object) y != null && y.alive;
            return xAlive && yAlive ? ReferenceEquals(x, y) : !xAlive && !yAlive;
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return exists != null; }
        public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Copies the GameObject of original with its children at the root, and returns the copy
        /// of original itself.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            var source = original as GameObject ?? ((Component) (Object) original).gameObject;
            var copy = source.transform.Clone();
            copy.name = source.name + "(Clone)";
            return original is GameObject ? (T) (Object) copy.gameObject : (T) (Object) copy;
        }

        /// <summary>
        /// Immediate, where Unity waits for the end of the frame. A destroyed GameObject leaves its
        /// parent, and its children compare equal to null with it.
        /// </summary>
        public static void Destroy(Object obj) {
            obj.destroyed = true;
            (obj as GameObject)?.transform.SetParent(null, false);
        }
    }

    public class GameObject : Object {
        public GameObject() : this("New Game Object") {}
        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

        internal override bool alive { get { return base.alive && (transform.parent is null || transform.parent.alive); } }

        /// <summary>
        /// Nothing updates or renders here, so there is nothing to switch off.
        /// </summary>
        public void SetActive(bool value) {}
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool alive { get { return base.alive && gameObject.alive; } }

        /// <summary>
        /// A GameObject here carries only its Transform.
        /// </summary>
        public T GetComponent<T>() { return transform is T component ? component : default; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
}
