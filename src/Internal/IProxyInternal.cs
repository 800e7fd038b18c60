using System;
using UnityEngine;

namespace RaltaRix.Internal {
    /// <summary>
    /// The serialized state of IProxy.
    /// </summary>
    [Serializable] public abstract class IProxyInternal {
        [SerializeField] protected UnityEngine.Object unityBackend;
        [SerializeField] protected bool isPocoBacked;
    }
}
