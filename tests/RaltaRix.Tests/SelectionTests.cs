/*
 * Tests the two selection kinds against the catalog A, B, C. A single selection keeps at most one
 * asset and a multi selection any subset, both drawn only from the catalog's own objects. Both
 * list and print their assets in catalog order, and bit i of their masks stands for catalog item
 * i.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RaltaRix.Tests {
    public class SelectionTests {
        private readonly Catalog catalog = new Catalog("A", "B", "C");
        private Asset a { get { return catalog.assets[0]; } }
        private Asset b { get { return catalog.assets[1]; } }
        private Asset c { get { return catalog.assets[2]; } }

        [Fact]
        public void SingleSelectsOneAssetOfItsCatalog() {
            var selection = new Single();
            // Without a catalog the write is dropped, so the read gives false.
            selection[a] = true;
            Assert.False(selection[a]);

            selection.catalog = catalog;
            selection[a] = true;
            Assert.True(selection["A"]);
            // Selecting by name works like selecting by object, and selecting B drops A because a
            // single selection holds one asset.
            selection["B"] = true;
            Assert.False(selection[a]);
            Assert.Equal(new UnityEngine.Object[] {b}, selection);
            Assert.Equal("[B]", selection.ToString());
            // This B is not the catalog's own object, so it is not selected. The write still drops
            // the current B, which leaves the selection empty.
            selection[new Asset("B")] = true;
            Assert.Empty(selection);
            Assert.Equal("[]", selection.ToString());

            selection[c] = true;
            // Replacing the catalog empties the selection. The new catalog's C is a different
            // object, and the selection does not carry over to it by name.
            selection.catalog = new Catalog("C");
            Assert.Empty(selection);
        }

        [Fact]
        public void MultiSelectsAssetsOfItsCatalog() {
            Assert.Equal("[]", new Multi().ToString());
            var selection = new Multi {catalog = catalog};
            selection[a] = true;
            selection["C"] = true;
            // Unlike the single selection, the multi selection ignores the foreign B and keeps A
            // and C.
            selection[new Asset("B")] = true;
            Assert.Equal(new UnityEngine.Object[] {a, c}, selection);
            Assert.Equal("[A C]", selection.ToString());
            selection["A"] = false;
            selection[c] = false;
            Assert.Equal("[]", selection.ToString());

            selection[b] = true;
            selection.catalog = null;
            Assert.Empty(selection);
            selection[b] = true;
            Assert.False(selection[b]);
        }

        [Fact]
        public void BitmasksFollowCatalogOrder() {
            var multi = new Multi {catalog = catalog};
            multi.FromBitmask(0b101);
            Assert.Equal(new UnityEngine.Object[] {a, c}, multi);
            Assert.Equal(0b101UL, multi.ToBitmask());

            var single = new Single {catalog = catalog};
            // Bits 1 and 2 stand for B and C. The test expects a single selection to keep only C,
            // so its mask reads back as 0b100.
            single.FromBitmask(0b110);
            Assert.Equal(new UnityEngine.Object[] {c}, single);
            Assert.Equal(0b100UL, single.ToBitmask());
            single.FromBitmask(0);
            Assert.Empty(single);
        }

        [Fact]
        public void FromBitmaskLogsACatalogOverSixtyFourAssets() {
            var large = new Catalog(Enumerable.Range(0, 65).Select(i => "T" + i).ToArray());
            var errors = new StringWriter();
            var console = Console.Error;
            Console.SetError(errors);
            try {
                new Single {catalog = large}.FromBitmask(1);
                new Multi {catalog = large}.FromBitmask(1);
            }
            finally {
                Console.SetError(console);
            }

            // Each FromBitmask call is expected to log one error with this text to Console.Error.
            // Splitting on the text gives one more piece than there are matches.
            Assert.Equal(2, errors.ToString().Split("more than 64 elements").Length - 1);
        }

        [Fact]
        public void IntersectsAndContains() {
            var single = new Single {catalog = catalog};
            var emptySingle = new Single {catalog = catalog};
            var multi = new Multi {catalog = catalog};
            var emptyMulti = new Multi {catalog = catalog};
            single[b] = true;
            multi[a] = true;
            multi[b] = true;

            // Intersects is true when two selections share an asset, whatever kind each is. It is
            // false when either is empty, even when both are.
            Assert.True(single.Intersects(multi));
            Assert.True(multi.Intersects(single));
            Assert.False(single.Intersects(emptyMulti));
            Assert.False(emptySingle.Intersects(multi));
            Assert.False(emptySingle.Intersects(new Single {catalog = catalog}));
            Assert.False(emptyMulti.Intersects(single));
            Assert.False(multi.Intersects(emptySingle));

            // Contains holds when every asset of the argument is in this selection. So an empty
            // argument is contained even by a single selection, but an empty selection contains
            // nothing non-empty.
            Assert.True(multi.Contains(single));
            Assert.True(multi.Contains(emptySingle));
            Assert.False(emptyMulti.Contains(single));
            Assert.False(single.Contains(multi));
            Assert.True(single.Contains(emptyMulti));
            multi[b] = false;
            Assert.False(single.Contains(multi));
            Assert.False(multi.Contains(single));
        }

        [Fact]
        public void CopyFromTakesCatalogAndSelection() {
            var single = new Single {catalog = catalog};
            single[b] = true;
            var singleCopy = new Single {catalog = new Catalog("X")};
            // CopyFrom and UnsafeCopyFrom are expected to act alike here. Both replace X with the
            // source's catalog object itself and copy the source's selection.
            singleCopy.CopyFrom(single);
            Assert.Same(catalog, singleCopy.catalog);
            Assert.True(singleCopy[b]);
            singleCopy = new Single {catalog = new Catalog("X")};
            singleCopy.UnsafeCopyFrom(single);
            Assert.Same(catalog, singleCopy.catalog);
            Assert.True(singleCopy[b]);

            var multi = new Multi {catalog = catalog};
            multi[a] = true;
            multi[c] = true;
            var multiCopy = new Multi {catalog = new Catalog("X")};
            multiCopy.CopyFrom(multi);
            Assert.Same(catalog, multiCopy.catalog);
            Assert.Equal("[A C]", multiCopy.ToString());
            multiCopy = new Multi {catalog = new Catalog("X")};
            multiCopy.UnsafeCopyFrom(multi);
            Assert.Same(catalog, multiCopy.catalog);
            Assert.Equal("[A C]", multiCopy.ToString());
        }

        [Fact]
        public void LoadCatalogReadsResources() {
            // Resources.files is static, so this entry stays for later tests in the same run. A
            // path with no entry loads as null and clears the catalog.
            Resources.files["Catalogs/Letters"] = catalog;
            var single = new Single();
            single.LoadCatalog("Catalogs/Letters");
            Assert.Same(catalog, single.catalog);
            single.LoadCatalog("Catalogs/Missing");
            Assert.Null(single.catalog);

            var multi = new Multi();
            multi.LoadCatalog("Catalogs/Letters");
            Assert.Same(catalog, multi.catalog);
            multi.LoadCatalog("Catalogs/Missing");
            Assert.Null(multi.catalog);
        }
    }
}
