using System;

namespace NationalInstruments.Internal.SystemApi
{
    /// <summary>
    /// Names one property of an item by its numeric tag ID and the type of its value. The entries
    /// of an indexed property are numbered by adding the entry's index to the tag ID.
    /// </summary>
    public sealed class AttributeTag : IEquatable<AttributeTag>
    {
        private readonly int _id;
        private readonly PropertyType _propertyType;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeTag"/> class.
        /// </summary>
        /// <param name="id">The numeric tag ID.</param>
        /// <param name="propertyType">The type of the property's value.</param>
        public AttributeTag(int id, PropertyType propertyType)
        {
            _id = id;
            _propertyType = propertyType;
        }

        /// <summary>
        /// Gets the type of the property's value.
        /// </summary>
        public PropertyType PropertyType
        {
            get { return _propertyType; }
        }

        /// <summary>
        /// Gets the numeric tag ID.
        /// </summary>
        /// <param name="tag">The tag.</param>
        public static explicit operator int(AttributeTag tag)
        {
            return tag._id;
        }

        /// <summary>
        /// Gets whether two tags have the same ID.
        /// </summary>
        /// <param name="other">The tag to compare with.</param>
        /// <returns>true if the IDs are equal; otherwise false.</returns>
        public bool Equals(AttributeTag other)
        {
            return other != null && other._id == _id;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as AttributeTag);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _id;
        }
    }
}
