/*
 * Shared fixtures. Catalog makes one named Asset per name, in the order given, which sets the
 * catalog order that selections and bitmasks follow. Near compares values to four decimal places.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RaltaRix.Tests {
    public class Asset : UnityEngine.Object {
        public Asset(string name) { this.name = name; }
    }

    public class Catalog : UnityEngine.Object, IAssetList<Asset> {
        public Catalog(params string[] names) { assets = names.Select(name => new Asset(name)).ToList<Asset>(); }
        public IList<Asset> assets { get; }
        public Asset Get(string assetName) { return assets.FirstOrDefault(asset => asset.name == assetName); }
    }

    public class Single : SingleAssetSelection<Asset> {}
    public class Multi : MultiAssetSelection<Asset> {}

    public static class Near {
        public static void Equal(Vector3 expected, Vector3 actual) {
            Assert.Equal(expected.x, actual.x, 4);
            Assert.Equal(expected.y, actual.y, 4);
            Assert.Equal(expected.z, actual.z, 4);
        }

        /// <summary>
        /// For unit quaternions the absolute dot product is 1 only when both give the same
        /// rotation, so this check assumes unit-length inputs.
        /// </summary>
        public static void Equal(Quaternion expected, Quaternion actual) {
            // q and -q are the same rotation.
            Assert.Equal(1f, System.Math.Abs(expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w), 4);
        }
    }
}
