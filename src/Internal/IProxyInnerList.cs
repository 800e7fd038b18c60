/*
 * Keeps a list of T as a serialized list of TSelf proxies, one per item, so each item is stored
 * the way a single proxy stores its value. A write either wraps the item in a new proxy or sets
 * the value of an existing proxy. Reads and lookups go through each proxy's value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RaltaRix.Internal {
    /// <summary>
    /// A list of T kept as one TSelf proxy per item, so each item serializes like a single IProxy.
    /// </summary>
    [Serializable] public class IProxyInnerList<T, TSelf> : IList<T> where T : class where TSelf : IProxy<T, TSelf>, new() {
        [SerializeField] private List<TSelf> proxies = new List<TSelf>();

        public T this[int index] { get { return proxies[index].value; } set { proxies[index].value = value; } }
        public int Count { get { return proxies.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(T item) { proxies.Add(new TSelf { value = item }); }
        public void Insert(int index, T item) { proxies.Insert(index, new TSelf { value = item }); }
        public void Clear() { proxies.Clear(); }
        public void RemoveAt(int index) { proxies.RemoveAt(index); }

        /// <summary>
        /// The static Equals copes with null on either side, so a null item matches the first proxy
        /// whose value reads as null.
        /// </summary>
        public int IndexOf(T item) { return proxies.FindIndex(proxy => Equals(proxy.value, item)); }
        public bool Contains(T item) { return IndexOf(item) >= 0; }

        /// <summary>
        /// Removes only the first proxy whose value matches. When none matches, it returns false
        /// and leaves the list unchanged.
        /// </summary>
        public bool Remove(T item) {
            var index = IndexOf(item);
            if (index < 0) {
                return false;
            }

            proxies.RemoveAt(index);
            return true;
        }

        public void CopyTo(T[] array, int arrayIndex) {
            foreach (var item in this) {
                array[arrayIndex++] = item;
            }
        }

        public IEnumerator<T> GetEnumerator() { foreach (var proxy in proxies) {yield return proxy.value;} }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
