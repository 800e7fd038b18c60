/*
 * Keeps an ordered, duplicate-free list of assets picked from a catalog held through a
 * serializable proxy. The indexers add or remove only assets found in the current catalog, and
 * assigning a different catalog through the catalog property starts an empty selection. Bitmask
 * conversion maps catalog enumeration order to bit positions, while Intersects and Contains
 * compare against another IAssetSelection through its indexer and enumeration.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace RaltaRix {
    /// <summary>
    /// Smallest MultiAssetSelection for generic storage.
    /// </summary>
    [Serializable] public abstract class MultiAssetSelection<TTemplate> : IAssetSelection, IEnumerable<UnityEngine.Object> where TTemplate : UnityEngine.Object {
        public void LoadCatalog(string path) {
            // The as cast leaves the catalog null when the resource is missing or of another type,
            // and the assignment runs SetCatalog.
            catalog = UnityEngine.Resources.Load(path) as IAssetList<TTemplate>;
        }

        public void CopyFrom(MultiAssetSelection<TTemplate> source) {
            // The catalog is set first because SetCatalog replaces selection with a new list when
            // the catalog differs; the source's assets are then copied into whichever list
            // remains.
            this.catalog = source.catalog;
            selection.Clear();
            selection.AddRange(source.selection);
        }

        public void UnsafeCopyFrom(MultiAssetSelection<TTemplate> source) {
            // Writing the proxy directly skips SetCatalog, so its equality check and list
            // replacement do not run.
            _catalog.unsafeValue = source._catalog.unsafeValue;
            selection.Clear();
            selection.AddRange(source.selection);
        }

        public override string ToString() {
            var text = "[";
            foreach (var asset in selection) {
                // Length 1 means only "[" is written so far, so names come out as "[Fire Ice]"
                // with no leading space.
                text += (text.Length == 1 ? "" : " ") + asset.name;
            }

            text += "]";
            return text;
        }

        public IAssetList<TTemplate> catalog { get { return _catalog.value; } set { SetCatalog(value); } }

        [SerializeField] private ICatalogProxy _catalog = new ICatalogProxy();
        
        [Serializable] private class ICatalogProxy : IProxy<IAssetList<TTemplate>, ICatalogProxy> { }
        [SerializeField] private List<TTemplate> selection = new List<TTemplate>();

        public bool this[TTemplate asset] {
            get { return selection.Contains(asset); }
            set {
                // With no catalog, or for an asset the catalog lacks, the call does nothing.
                if (catalog == null || !catalog.assets.Contains(asset)) {
                    return;
                }

                if (value && !selection.Contains(asset)) {
                    selection.Add(asset);
                }
                else if (!value && selection.Contains(asset)) {
                    selection.Remove(asset);
                }
            }
        }
        public bool this[string assetName] {
            get {
                foreach (var asset in selection) {
                    if (asset.name == assetName) {
                        return true;
                    }
                }

                return false;
            }
            set {
                if (this.catalog == null) {
                    return;
                }

                var namedAsset = default(TTemplate);
                // If several catalog assets share the name, the last one in enumeration order is
                // used.
                foreach (var asset in this.catalog.assets) {
                    if (asset.name == assetName) {
                        namedAsset = asset;
                    }
                }

                if (namedAsset == null) {
                    return;
                }

                if (value && !selection.Contains(namedAsset)) {
                    selection.Add(namedAsset);
                }
                else if (!value && selection.Contains(namedAsset)) {
                    selection.Remove(namedAsset);
                }
            }
        }

        /// <summary>
        /// Bit i stands for the i-th catalog asset in enumeration order, so 0b101 selects assets 0
        /// and 2. A catalog is required. Shift counts wrap at 64, so asset 64 reads bit 0 again,
        /// after CheckBitmaskOverflow logs an error.
        /// </summary>
        public void FromBitmask(UInt64 mask) {
            CheckBitmaskOverflow();
            selection.Clear();
            var i = 0;
            foreach (var asset in this.catalog.assets) {
                if ((mask & (1UL << i++)) != 0) {
                    selection.Add(asset);
                }
            }
        }

        public UInt64 ToBitmask() {
            if (this.catalog == null) {
                return 0;
            }

            UInt64 mask = 0;
            var i = 0;
            foreach (var asset in this.catalog.assets) {
                if (selection.Contains(asset)) {
                    // With catalog [A, B, C] and selection [C, A] the mask is 0b101, following
                    // catalog order rather than selection order. Past 64 assets the shift wraps,
                    // so asset 64 sets bit 0 again.
                    mask |= 1UL << i;
                }
                i++;
            }

            return mask;
        }

        public bool this[UnityEngine.Object asset] { get { return selection.Contains(asset); } }

        public bool Intersects(IAssetSelection other) {
            var intersects = false;
            foreach (var asset in selection) {
                // Every selected asset is checked without stopping early, and an empty selection
                // gives false.
                intersects |= other[asset];
            }

            return intersects;
        }

        public bool Contains(IAssetSelection other) {
            var contains = true;
            // Each asset of other must be in this selection, and an empty other gives true.
            foreach (var asset in other) {
                contains &= selection.Contains(asset);
            }

            return contains;
        }

        public IEnumerator<UnityEngine.Object> GetEnumerator() { foreach (var asset in selection) {yield return asset;} }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        bool CheckBitmaskOverflow() {
            if (this.catalog.assets.Count > 64) {
                Debug.LogError("Asset catalog " + this.catalog + " has more than 64 elements, some tags cannot be set from bitmask.");
                return true;
            }

            return false;
        }

        private void SetCatalog(IAssetList<TTemplate> value) {
            // IAssetList is an interface, so == compares references, and setting the same catalog
            // again keeps the selection.
            if (catalog == value) {
                return;
            }

            _catalog.value = value;
            selection = new List<TTemplate>();
        }
    }
}
