/*
 * Runs the library end to end and prints the results. It prints four command-line switches read
 * through CmdLineArgs. It copies a prefab, with its child, under the root's child Hand at a pivot,
 * and prints the copy's ancestor path and world position. Last, it selects two items by name from
 * a three-item catalog and prints the selection with its bitmask in binary. CmdLineArgsTests
 * starts this program as a separate process and checks the switch lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RaltaRix.Example {
    public class Item : UnityEngine.Object {
        public Item(string name) { this.name = name; }
    }

    public class ItemCatalog : UnityEngine.Object, IAssetList<Item> {
        public IList<Item> assets { get; } = new List<Item>();
        public Item Get(string assetName) { return assets.FirstOrDefault(asset => asset.name == assetName); }
    }

    public class ItemSelection : MultiAssetSelection<Item> {}

    public static class Program {
        public static void Main() {
            Console.WriteLine("lives: " + CmdLineArgs.GetInt("lives"));
            Console.WriteLine("speed: " + CmdLineArgs.GetFloat("speed"));
            Console.WriteLine("name: " + CmdLineArgs.GetString("name"));
            Console.WriteLine("god: " + CmdLineArgs.Has("god"));

            var root = new GameObject("Root").transform;
            var hand = new GameObject("Hand").transform;
            hand.parent = root;
            hand.localPosition = new Vector3(1f, 0f, 0f);
            var prefab = new GameObject("Sword");
            new GameObject("Blade").transform.parent = prefab.transform;
            var pivot = new Pivot { position = new Vector3(0f, 1f, 2f), rotation = Quaternion.identity };
            var sword = root.InstantiateChild(prefab, pivot, dummyName: "Hand");
            Console.WriteLine("copy: " + sword.name + " under " + string.Join("/", sword.transform.GetHierarchy().Select(t => t.name)));
            // The tests expect the copy's local position to equal the pivot's. Hand sits at (1, 0,
            // 0) under an unrotated root, so this prints (1.00, 1.00, 2.00).
            Console.WriteLine("position: " + sword.transform.position);

            var catalog = new ItemCatalog();
            foreach (var name in new[] {"Shield", "Potion", "Bow"}) {
                catalog.assets.Add(new Item(name));
            }

            var selection = new ItemSelection { catalog = catalog };
            selection["Shield"] = true;
            selection["Bow"] = true;
            // Shield is catalog item 0 and Bow is item 2. With the catalog-order bits that
            // SelectionTests checks, the mask is 0b101 and prints as 101.
            Console.WriteLine("selection: " + selection + " bitmask: " + Convert.ToString((long) selection.ToBitmask(), 2));
        }
    }
}
