using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RaltaRix {
    /// <summary>
    /// Smallest SingleAssetSelection for generic storage.
    /// </summary>
    [Serializable] public abstract class SingleAssetSelection<TTemplate> : IAssetSelection, IEnumerable<UnityEngine.Object> where TTemplate : UnityEngine.Object {
        public void LoadCatalog(string path) {
            catalog = UnityEngine.Resources.Load(path) as IAssetList<TTemplate>;
        }

        public void CopyFrom(SingleAssetSelection<TTemplate> source) {
            // The catalog is assigned first because a changed catalog clears the selection.
            this.catalog = source.catalog;
            this.selection = source.selection;
        }

        public void UnsafeCopyFrom(SingleAssetSelection<TTemplate> source) {
            _catalog.unsafeValue = source._catalog.unsafeValue;
            this.selection = source.selection;
        }

        public override string ToString() {
            return "[" + (this.selection != null ? this.selection.name : "") + "]";
        }
        
        public IAssetList<TTemplate> catalog { get { return _catalog.value; } set { SetCatalog(value); } }

        [SerializeField] private ICatalogProxy _catalog = new ICatalogProxy();
        
        [Serializable] private class ICatalogProxy : IProxy<IAssetList<TTemplate>, ICatalogProxy> { }
        [SerializeField] private TTemplate selection;

        public bool this[TTemplate asset] {
            get { return selection == asset; }
            // Setting true with no catalog, or for an asset outside the catalog, clears the
            // selection. Setting false clears it only when that asset is selected.
            set { if (value || selection == asset) { selection = catalog != null && catalog.assets.Contains(asset) && value ? asset : default; } }
        }
        public bool this[string assetName] {
            get { return selection != null && selection.name == assetName; }
            // Setting false clears the selection only when it has that name. Setting true takes
            // catalog.Get(assetName), and with no catalog the selection becomes null.
            set { if (value || this[assetName]) { selection = value ? catalog?.Get(assetName) : default; } }
        }

        /// <summary>
        /// The last set bit in catalog order wins, so 0b110 selects asset 2. A zero mask selects
        /// nothing. A catalog is required.
        /// </summary>
        public void FromBitmask(UInt64 mask) {
            CheckBitmaskOverflow();
            this.selection = default;
            var i = 0;
            foreach (var asset in this.catalog.assets) {
                if ((mask & (1UL << i++)) != 0) {
                    this.selection = asset;
                }
            }
        }

        /// <summary>
        /// Sets a bit for each catalog slot that holds the selected asset.
        /// </summary>
        public UInt64 ToBitmask() {
            if (this.catalog == null) {
                return 0;
            }

            UInt64 mask = 0;
            var i = 0;
            foreach (var asset in this.catalog.assets) {
                if (selection == asset) {
                    mask |= 1UL << i;
                }
                i++;
            }

            return mask;
        }

        public bool this[UnityEngine.Object asset] { get { return selection == asset; } }

        public bool Intersects(IAssetSelection other) {
            return this.selection != null && other[this.selection];
        }

        /// <summary>
        /// True only if every asset of other is the selected one. An empty other gives true.
        /// </summary>
        public bool Contains(IAssetSelection other) {
            foreach (var asset in other) {
                if (selection != asset) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Yields nothing or the single selected asset.
        /// </summary>
        public IEnumerator<UnityEngine.Object> GetEnumerator() { if (selection != null) {yield return selection;} }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        bool CheckBitmaskOverflow() {
            if (this.catalog.assets.Count > 64) {
                Debug.LogError("Tag list " + this.catalog + " has more than 64 elements, some tags cannot be set from bitmask.");
                return true;
            }

            return false;
        }

        private void SetCatalog(IAssetList<TTemplate> value) {
            if (catalog == value) {
                return;
            }

            _catalog.value = value;
            selection = default;
        }
    }
}
