/*
 * Pins down the fallback and edge behaviour of the dictionary, enum parsing, ordering and number
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InstallerAPI.Enumeration;
using InstallerAPI.Extensions;
using Xunit;

namespace InstallerAPI.Tests
{
    public class HelperTests
    {
        [Fact]
        public void DictionaryLookupsFallBack()
        {
            IDictionary<string, int> source = new Dictionary<string, int> { { "a", 0 } };

            // A stored 0 must come back as 0, not the fallback 7; a missing key or a null key
            // gives 7.
            Assert.Equal(0, source.GetValueOrDefault("a", 7));
            Assert.Equal(7, source.GetValueOrDefault("b", 7));
            Assert.Equal(7, source.GetValueIfKeyNotNull(null, 7));
        }

        [Fact]
        public void ToDictionaryUsesTheComparerAndRefusesDuplicateKeys()
        {
            var pairs = new[] { new KeyValuePair<string, int>("a", 1), new KeyValuePair<string, int>("A", 2) };

            Assert.Equal(2, DictionaryExtensions.ToDictionary(pairs)["A"]);
            // The default comparer keeps "a" and "A" apart; ignoring case makes them duplicates,
            // and duplicates throw.
            Assert.Throws<ArgumentException>(() => DictionaryExtensions.ToDictionary(pairs, StringComparer.OrdinalIgnoreCase));
        }

        [Fact]
        public void ToEnumValueIgnoresCaseAndGivesTheDefaultForNoMatch()
        {
            Assert.Equal(ChosenPath.Uninstall, "uninstall".ToEnumValue<ChosenPath>());
            // "4" gives Undefined, not Repair, the member at position 4: numeric text is not
            // matched.
            Assert.Equal(ChosenPath.Undefined, "4".ToEnumValue<ChosenPath>());
        }

        [Fact]
        public void OrderLikePutsUnknownAndNullKeysLastInTheirOrder()
        {
            var items = new[] { "x", "c", null, "a", "b" };

            var ordered = items.OrderLike(new[] { "a", "b", "c" }, item => item);

            // Items whose keys are not in the order list, here "x" and null, follow the known ones
            // in their input order.
            Assert.Equal(new[] { "a", "b", "c", "x", null }, ordered.ToArray());
        }

        [Fact]
        public void NumberHelpers()
        {
            // AsDivider turns 0 into 1 and keeps -3; text that is not a number, like "six", is
            // expected to count as odd.
            Assert.Equal(1, 0.AsDivider());
            Assert.Equal(-3, (-3).AsDivider());
            Assert.True((-4).IsEven());
            Assert.True(3.IsOdd());
            Assert.True("-6".IsEven());
            Assert.True("six".IsOdd());
        }
    }
}
