using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NationalInstruments.Internal.SystemApi
{
    /// <summary>
    /// Represents a read-only property bag with a list of read-only properties.
    /// </summary>
    public interface IReadOnlyPropertyBag
    {
        /// <summary>
        /// Gets one or more properties based on the specified tag.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <returns>The property elements that match the specified tag.</returns>
        SysProperty this[AttributeTag tagID] { get; }

        /// <summary>
        /// Gets the tags contained in this property bag.
        /// </summary>
        IEnumerable<AttributeTag> AttributeTagIDs { get; }

        /// <summary>
        /// Gets whether a property with the specified tag is present in this property bag.
        /// </summary>
        /// <param name="tagID">The tag of the property to look for.</param>
        /// <returns>true if a property with the specified tag is present in this bag; otherwise false.</returns>
        bool ContainsProperty(AttributeTag tagID);

        /// <summary>
        /// Gets the first index of a property with the specified tag ID and value.
        /// </summary>
        /// <param name="tagID">The tag of the property to look for.</param>
        /// <param name="value">The value of the property to look for.</param>
        /// <returns>The zero-based index of the property within the collection. The return value will be -1 if the property is not found.</returns>
        int IndexOfPropertyValue(AttributeTag tagID, SysProperty value);

        /// <summary>
        /// Gets the first property at the index that matches a tag ID or the default value if the property is not found.
        /// </summary>
        /// <param name="index">The index to find the property at.</param>
        /// <param name="defValue">The default value if the property is not found.</param>
        /// <param name="tagsToQuery">The tags to query.</param>
        /// <returns>The property that matches the search criteria.</returns>
        SysProperty GetFirstPropertyValueAtIndex(int index, SysProperty defValue, params AttributeTag[] tagsToQuery);

        /// <summary>
        /// Gets a property from this bag.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// The property is not present in this property bag.</exception>
        SysProperty GetProperty(AttributeTag tagID);

        /// <summary>
        /// Gets a property from this bag or the default value.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <param name="defValue">The default value.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        SysProperty GetPropertyOrDefault(AttributeTag tagID, bool defValue);

        /// <summary>
        /// Gets a property from this bag or the default value.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <param name="defValue">The default value.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        SysProperty GetPropertyOrDefault(AttributeTag tagID, int defValue);

        /// <summary>
        /// Gets a property from this bag or the default value.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <param name="defValue">The default value.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        SysProperty GetPropertyOrDefault(AttributeTag tagID, uint defValue);

        /// <summary>
        /// Gets a property from this bag or the default value.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <param name="defValue">The default value.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        SysProperty GetPropertyOrDefault(AttributeTag tagID, double defValue);

        /// <summary>
        /// Gets a property from this bag or the default value.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <param name="defValue">The default value.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        SysProperty GetPropertyOrDefault(AttributeTag tagID, String defValue);

        /// <summary>
        /// Gets a property from this bag or the default value.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <param name="defValue">The default value.</param>
        /// <returns>The property that is associated with the specified tag.</returns>
        SysProperty GetPropertyOrDefault(AttributeTag tagID, DateTime defValue);

        /// <summary>
        /// Gets a system property and exports it as an XML property element.
        /// </summary>
        /// <param name="tagID">The tag of the property to retrieve.</param>
        /// <returns>The XML representation of the property.</returns>
        XElement ExportProperty(AttributeTag tagID);

        /// <summary>
        /// Exports this property bag as an XML element.
        /// </summary>
        /// <returns>The XML element that represents this property bag.</returns>
        XElement ToXElement();
    }
}
