using System;
using UnityEngine;

namespace RaltaRix {
    /// <summary>
    /// A local position and rotation, used by TransformX.InstantiateChild.
    /// </summary>
    [Serializable] public struct Pivot {
        public Vector3 position;
        public Quaternion rotation;

        public static Pivot identity { get { return new Pivot { position = Vector3.zero, rotation = Quaternion.identity }; } }
    }
}
