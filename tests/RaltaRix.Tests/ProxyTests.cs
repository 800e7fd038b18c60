/*
 * Tests IProxy through WeaponProxy, whose value is an interface that either a Unity object or a
 * plain class may implement. Both kinds, and null, round-trip through the proxy. A destroyed Unity
 * backing reads as null. Poco reports the backing kind, and the nested IList stores weapons
 * through proxies.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace RaltaRix.Tests {
    public interface IWeapon {}
    public class UnityWeapon : UnityEngine.Object, IWeapon {}
    public class PlainWeapon : IWeapon {}
    public class WeaponProxy : IProxy<IWeapon, WeaponProxy> {}

    public class ProxyTests {
        [Fact]
        public void ValueIsBackedByAUnityObjectOrAPlainObject() {
            var unity = new UnityWeapon();
            var plain = new PlainWeapon();
            var proxy = new WeaponProxy {value = unity};
            Assert.Same(unity, proxy.value);
            proxy.value = plain;
            Assert.Same(plain, proxy.value);
            proxy.value = null;
            Assert.Null(proxy.value);
        }

        [Fact]
        public void DestroyedBackingReadsAsNull() {
            var unity = new UnityWeapon();
            var proxy = new WeaponProxy {value = unity};
            UnityEngine.Object.Destroy(unity);
            // In this order, the test expects unsafeValue to give the destroyed instance before
            // value is read and null after. Assert.Same and Assert.Null compare plain references,
            // not through Unity's ==.
            Assert.Same(unity, proxy.unsafeValue);
            Assert.Null(proxy.value);
            Assert.Null(proxy.unsafeValue);
        }

        [Fact]
        public void PocoLogsTheState() {
            var output = new StringWriter();
            var console = Console.Out;
            // Poco's lines are captured from Console.Out. The finally restores Console.Out even if
            // a call throws.
            Console.SetOut(output);
            try {
                new WeaponProxy {value = new PlainWeapon()}.Poco();
                new WeaponProxy {value = new UnityWeapon()}.Poco();
            }
            finally {
                Console.SetOut(console);
            }

            Assert.Equal("Poco State: True\nPoco State: False\n", output.ToString());
        }

        [Fact]
        public void ListAddsReadsReplacesFindsAndRemoves() {
            var unity = new UnityWeapon();
            var plain = new PlainWeapon();
            var other = new PlainWeapon();
            var list = new WeaponProxy.IList {unity, plain};
            Assert.Equal(2, list.Count);
            Assert.Same(unity, list[0]);
            Assert.Same(plain, list[1]);
            // Setting by index replaces the value inside the second proxy, so plain is gone and
            // other sits at index 1.
            list[1] = other;
            Assert.Equal(1, list.IndexOf(other));
            Assert.DoesNotContain(plain, list);
            Assert.True(list.Remove(unity));
            Assert.False(list.Remove(unity));
            Assert.Same(other, Assert.Single(list));
        }
    }
}
