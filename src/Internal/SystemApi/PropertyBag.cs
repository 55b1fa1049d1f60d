/*
 * Holds one item's typed properties keyed by tag, keeps them in insertion order, and converts them
 * to and from the Property children of a PropertyBag element. Tags compare by ID alone, so every
 * lookup ignores the tag's PropertyType. Indexed properties are read by stepping the tag ID
 * through EntryAt, and ToXElement writes each property through ExportProperty in key order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.SystemApi;

namespace NationalInstruments.Internal.SystemApi
{
    /// <summary>
    /// Represents a property bag: the properties of one item, in the order they were added.
    /// </summary>
    public class PropertyBag : IReadOnlyPropertyBag
    {
        /// <summary>
        /// The insertion order is what lets ToXElement write properties back in the order
        /// FromXElement or the indexer added them.
        /// </summary>
        private readonly OrderedDictionary<AttributeTag, SysProperty> _properties = new OrderedDictionary<AttributeTag, SysProperty>();

        /// <summary>
        /// Gets a property, or adds or replaces it.
        /// </summary>
        /// <param name="tagID">The tag of the property.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        /// <exception cref="KeyNotFoundException">The property is not present in this property bag.</exception>
        public SysProperty this[AttributeTag tagID]
        {
            get { return GetProperty(tagID); }
            // An ID already present has its value replaced rather than gaining a second entry.
            set { _properties[tagID] = value; }
        }

        /// <inheritdoc/>
        public IEnumerable<AttributeTag> AttributeTagIDs
        {
            get { return _properties.Keys; }
        }

        /// <summary>
        /// Reads a property bag element, as ToXElement writes it and the target sends it.
        /// </summary>
        /// <param name="element">The PropertyBag element.</param>
        /// <returns>The property bag.</returns>
        public static PropertyBag FromXElement(XElement element)
        {
            var bag = new PropertyBag();
            foreach (var property in element.Elements(Constants.PropertyElementName))
            {
                // Tag and type are hex text, so type="1F" gives 31; a number the enum does not
                // name still becomes the tag's type, while FromValueText makes its value Unknown.
                var type = (PropertyType)Convert.ToInt32(property.Attribute(Constants.PropertyTypeAttributeName).Value, 16);
                var tag = new AttributeTag(Convert.ToInt32(property.Attribute(Constants.PropertyTagAttributeName).Value, 16), type);
                // A repeated tag ID overwrites the earlier value.
                bag[tag] = SysProperty.FromValueText(type, property.Value);
            }
            return bag;
        }

        /// <inheritdoc/>
        public bool ContainsProperty(AttributeTag tagID)
        {
            return _properties.ContainsKey(tagID);
        }

        /// <inheritdoc/>
        public int IndexOfPropertyValue(AttributeTag tagID, SysProperty value)
        {
            // Entries sit at tag+0, tag+1 and so on, and the walk stops at the first missing ID.
            // With entries at 0x2000, 0x2001 and 0x2003, a value held only at 0x2003 gives -1.
            for (int index = 0; _properties.TryGetValue(EntryAt(tagID, index), out var entry); index++)
            {
                // Type and value must both be equal, so a string "1" never matches an Int 1.
                if (entry.Equals(value))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <inheritdoc/>
        public SysProperty GetFirstPropertyValueAtIndex(int index, SysProperty defValue, params AttributeTag[] tagsToQuery)
        {
            foreach (var tag in tagsToQuery)
            {
                // The tags are tried in the order given. At index 2 with tags 0x2000 and 0x3000,
                // it tries 0x2002 and then 0x3002.
                if (_properties.TryGetValue(EntryAt(tag, index), out var entry))
                {
                    return entry;
                }
            }
            return defValue;
        }

        /// <inheritdoc/>
        public SysProperty GetProperty(AttributeTag tagID)
        {
            return _properties[tagID];
        }

        /// <inheritdoc/>
        public SysProperty GetPropertyOrDefault(AttributeTag tagID, bool defValue)
        {
            // The default takes its own C# type, not the tag's PropertyType, so a missing string
            // tag with a DateTime default yields a Timestamp.
            return GetPropertyOrDefault(tagID, (SysProperty)defValue);
        }

        /// <inheritdoc/>
        public SysProperty GetPropertyOrDefault(AttributeTag tagID, int defValue)
        {
            return GetPropertyOrDefault(tagID, (SysProperty)defValue);
        }

        /// <inheritdoc/>
        public SysProperty GetPropertyOrDefault(AttributeTag tagID, uint defValue)
        {
            return GetPropertyOrDefault(tagID, (SysProperty)defValue);
        }

        /// <inheritdoc/>
        public SysProperty GetPropertyOrDefault(AttributeTag tagID, double defValue)
        {
            return GetPropertyOrDefault(tagID, (SysProperty)defValue);
        }

        /// <inheritdoc/>
        public SysProperty GetPropertyOrDefault(AttributeTag tagID, String defValue)
        {
            return GetPropertyOrDefault(tagID, (SysProperty)defValue);
        }

        /// <inheritdoc/>
        public SysProperty GetPropertyOrDefault(AttributeTag tagID, DateTime defValue)
        {
            return GetPropertyOrDefault(tagID, (SysProperty)defValue);
        }

        /// <inheritdoc/>
        public XElement ExportProperty(AttributeTag tagID)
        {
            return new XElement(
                Constants.PropertyElementName,
                new XAttribute(Constants.PropertyTagAttributeName, ((int)tagID).ToString("X")),
                new XAttribute(Constants.PropertyTypeAttributeName, ((int)tagID.PropertyType).ToString("X")),
                SysProperty.ToValueText(GetProperty(tagID)));
        }

        /// <inheritdoc/>
        public XElement ToXElement()
        {
            return new XElement(Constants.PropertyBagElementName, AttributeTagIDs.Select(ExportProperty));
        }

        private static AttributeTag EntryAt(AttributeTag tag, int index)
        {
            // Adds the index to the ID and keeps the type, so 0x2000 at index 3 gives 0x2003.
            return new AttributeTag((int)tag + index, tag.PropertyType);
        }

        private SysProperty GetPropertyOrDefault(AttributeTag tagID, SysProperty defValue)
        {
            return _properties.TryGetValue(tagID, out var property) ? property : defValue;
        }
    }
}
