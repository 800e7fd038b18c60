/*
 * Holds a reference typed as interface T that may be either a Unity object or a plain C# object,
 * caching the typed reference in interfaceRef. Both setters store the value, keep it in
 * unityBackend when it is a UnityEngine.Object, and set isPocoBacked only for a non-null value
 * that is not one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RaltaRix {
    [Serializable] public abstract class IProxy<T, TSelf> : Internal.IProxyInternal where T : class where TSelf : IProxy<T, TSelf>, new() {
        private T interfaceRef;
        public void Poco() {
            Debug.Log("Poco State: " + isPocoBacked);
        }
        public T value {
            get {
                // With neither a Unity backend nor a plain object, both references are cleared and
                // null is returned.
                if (unityBackend == null && !isPocoBacked) {
                    interfaceRef = default;
                    unityBackend = default;
                    return default;
                }

                // interfaceRef is private with no SerializeField, so after deserialization it
                // starts null and is taken from unityBackend on the next read.
                if (interfaceRef == null) {
                    return interfaceRef = unityBackend as T;
                }
                else {
                    return interfaceRef;
                }
            }

            set {
                interfaceRef = value;
                unityBackend = interfaceRef as UnityEngine.Object;
                isPocoBacked = value != null && unityBackend == null;
            }
        }
        /// <summary>
        /// Skips the check made by value and returns a cached interfaceRef even when unityBackend
        /// is null.
        /// </summary>
        public T unsafeValue {
            get {
                if (interfaceRef == null) {
                    return interfaceRef = unityBackend as T;
                }
                else {
                    return interfaceRef;
                }
            }

            set {
                interfaceRef = value;
                unityBackend = interfaceRef as UnityEngine.Object;
                isPocoBacked = value != null && unityBackend == null;
            }
        }

        [Serializable] public class IList : Internal.IProxyInnerList<T, TSelf> {}
    }
}
