/*
 * Checks PropertyBag with xUnit: lookups with defaults, the walk over indexed entries, the
 * fall-through from one tag to the next, and an export that reads back to the same properties and
 * the same XML text. The fixed tags lie 0x1000 apart, so their indexed entries never collide.
 */
using NationalInstruments.Internal.SystemApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace NationalInstruments.SystemApi.Tests
{
    public class PropertyBagTests
    {
        private static readonly AttributeTag _alias = new AttributeTag(0x2000, PropertyType.UnicodeString);
        private static readonly AttributeTag _address = new AttributeTag(0x3000, PropertyType.UnicodeString);
        private static readonly AttributeTag _slot = new AttributeTag(0x4000, PropertyType.Int);

        [Fact]
        public void GetPropertyOrDefaultGivesThePropertyOrTheDefault()
        {
            var bag = new PropertyBag();
            bag[_slot] = 7;

            Assert.Equal(7, (int)bag.GetPropertyOrDefault(_slot, 9));
            // 0x4100 is absent, so the default 9 comes back.
            Assert.Equal(9, (int)bag.GetPropertyOrDefault(new AttributeTag(0x4100, PropertyType.Int), 9));
            // The default's type wins over the tag's string type.
            Assert.Equal(PropertyType.Timestamp, bag.GetPropertyOrDefault(_alias, DateTime.MinValue).Type);
            Assert.Throws<KeyNotFoundException>(() => bag[_alias]);
            Assert.Throws<KeyNotFoundException>(() => bag.ExportProperty(_alias));
        }

        [Theory]
        [InlineData("eth1", 1)]
        [InlineData("eth0", 0)]
        [InlineData("eth3", -1)]
        public void IndexOfPropertyValueWalksTheIndexedEntries(string value, int index)
        {
            // IndexedBag has 0x2000 and 0x2001 but no 0x2002, so the walk ends before eth3 at
            // 0x2003.
            Assert.Equal(index, IndexedBag().IndexOfPropertyValue(_alias, value));
        }

        [Theory]
        [InlineData(0, "eth0")]
        [InlineData(1, "eth1")]
        [InlineData(2, "10.0.0.3")]
        [InlineData(4, "none")]
        public void GetFirstPropertyValueAtIndexFallsToTheNextTag(int index, string value)
        {
            // Index 2 finds no 0x2002 and falls to 0x3002. Index 4 finds neither 0x2004 nor 0x3004
            // and returns the default.
            Assert.Equal(value, IndexedBag().GetFirstPropertyValueAtIndex(index, "none", _alias, _address).ToString());
        }

        [Fact]
        public void ExportedBagReadsBackTheSameProperties()
        {
            var bag = new PropertyBag();
            // The ampersand and angle brackets check that values are escaped in the XML and read
            // back intact.
            bag[_alias] = "eth0 & <lo>";
            bag[_slot] = -3;
            bag[new AttributeTag(0x1, PropertyType.Bool)] = false;
            bag[new AttributeTag(0x2, PropertyType.UnsignedInt)] = uint.MaxValue;
            // 0.1 + 0.2 is not exactly 0.3, so the value text must keep every bit.
            bag[new AttributeTag(0x3, PropertyType.Double)] = 0.1 + 0.2;
            // This lies 0.8765433 s before the 1904 epoch: the ticks divide to 0 with remainder
            // -8765433, which becomes -1 second plus 1234567 ticks.
            bag[new AttributeTag(0x4, PropertyType.Timestamp)] = new DateTime(1903, 12, 31, 23, 59, 59, DateTimeKind.Utc).AddTicks(1234567);
            // One tick past a whole second checks that the fraction rounds back to the exact tick.
            bag[new AttributeTag(0x5, PropertyType.Timestamp)] = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc).AddTicks(1);
            var xml = bag.ToXElement();
            // The Guid and the unnamed type 1F are added as raw XML because the bag has no
            // implicit conversion for them.
            xml.Add(XElement.Parse("<Property tag=\"6\" type=\"5\">{0b4a6f4e-2f1c-4e8a-9a0e-5c2b7d3e1f00}</Property>"));
            xml.Add(XElement.Parse("<Property tag=\"7\" type=\"1F\">opaque</Property>"));

            var read = PropertyBag.FromXElement(XElement.Parse(xml.ToString()));

            Assert.Equal("<Property tag=\"4000\" type=\"2\">-3</Property>", bag.ExportProperty(_slot).ToString());
            // The expected tags compare by ID only, so their types need not match the ones that
            // were read.
            Assert.Equal(bag.AttributeTagIDs.Concat(new[] { new AttributeTag(6, PropertyType.Guid), new AttributeTag(7, PropertyType.Unknown) }), read.AttributeTagIDs);
            Assert.All(bag.AttributeTagIDs, tag => Assert.Equal(bag[tag], read[tag]));
            Assert.Equal("{0b4a6f4e-2f1c-4e8a-9a0e-5c2b7d3e1f00}", read[new AttributeTag(6, PropertyType.Guid)].ToString());
            Assert.Equal(PropertyType.Unknown, read[new AttributeTag(7, PropertyType.Unknown)].Type);
            // The text matches, type 1F included, because the read tag keeps the type number it
            // was given.
            Assert.Equal(xml.ToString(), read.ToXElement().ToString());
        }

        private static PropertyBag IndexedBag()
        {
            var bag = new PropertyBag();
            bag[_alias] = "eth0";
            bag[new AttributeTag(0x2001, PropertyType.UnicodeString)] = "eth1";
            bag[new AttributeTag(0x2003, PropertyType.UnicodeString)] = "eth3";
            bag[new AttributeTag(0x3002, PropertyType.UnicodeString)] = "10.0.0.3";
            return bag;
        }
    }
}
