using System;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.Internal.SystemApi
{
    /// <summary>
    /// Represents one typed property value.
    /// </summary>
    public sealed class SysProperty : IEquatable<SysProperty>
    {
        private readonly PropertyType _type;
        private readonly object _value;

        internal SysProperty(PropertyType type, object value)
        {
            _type = type;
            _value = value;
        }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        public PropertyType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Makes a Bool property.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator SysProperty(bool value)
        {
            return new SysProperty(PropertyType.Bool, value);
        }

        /// <summary>
        /// Makes an Int property.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator SysProperty(int value)
        {
            return new SysProperty(PropertyType.Int, value);
        }

        /// <summary>
        /// Makes an UnsignedInt property.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator SysProperty(uint value)
        {
            return new SysProperty(PropertyType.UnsignedInt, value);
        }

        /// <summary>
        /// Makes a Double property.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator SysProperty(double value)
        {
            return new SysProperty(PropertyType.Double, value);
        }

        /// <summary>
        /// Makes a UnicodeString property.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator SysProperty(string value)
        {
            return new SysProperty(PropertyType.UnicodeString, value);
        }

        /// <summary>
        /// Makes a Timestamp property.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator SysProperty(DateTime value)
        {
            return new SysProperty(PropertyType.Timestamp, value);
        }

        /// <summary>
        /// Gets the value of a Bool property.
        /// </summary>
        /// <param name="property">The property.</param>
        public static explicit operator bool(SysProperty property)
        {
            return (bool)property._value;
        }

        /// <summary>
        /// Gets the value of an Int property.
        /// </summary>
        /// <param name="property">The property.</param>
        public static explicit operator int(SysProperty property)
        {
            return (int)property._value;
        }

        /// <summary>
        /// Gets the value of an UnsignedInt property.
        /// </summary>
        /// <param name="property">The property.</param>
        public static explicit operator uint(SysProperty property)
        {
            return (uint)property._value;
        }

        /// <summary>
        /// Gets the value of a Double property.
        /// </summary>
        /// <param name="property">The property.</param>
        public static explicit operator double(SysProperty property)
        {
            return (double)property._value;
        }

        /// <summary>
        /// Gets the value of a Timestamp property.
        /// </summary>
        /// <param name="property">The property.</param>
        public static explicit operator DateTime(SysProperty property)
        {
            return (DateTime)property._value;
        }

        /// <summary>
        /// Gets the value as text: a string as it is, and a Guid in braces form.
        /// </summary>
        /// <returns>The value as text.</returns>
        public override string ToString()
        {
            return _value is Guid guid ? guid.ToString("B") : Convert.ToString(_value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets whether two properties have the same type and value.
        /// </summary>
        /// <param name="other">The property to compare with.</param>
        /// <returns>true if type and value are equal; otherwise false.</returns>
        public bool Equals(SysProperty other)
        {
            return other != null && other._type == _type && Equals(other._value, _value);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as SysProperty);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCode.Combine(_type, _value);
        }

        /// <summary>
        /// Gets the value text in the target's format, as it is posted and exported.
        /// </summary>
        internal static string ToValueText(SysProperty value)
        {
            string converted;
            switch (value.Type)
            {
                case PropertyType.Bool:
                    converted = ((bool)value ? "1" : "0");
                    break;
                case PropertyType.Timestamp:
                    converted = SerializeDateTime((DateTime)value);
                    break;
                case PropertyType.Int:
                    converted = ((int)value).ToString("D", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case PropertyType.UnsignedInt:
                    converted = ((uint)value).ToString("D", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case PropertyType.Double:
                    // "R" gives the round-trip form, so 3.14159 is sent as "3.14159".
                    converted = ((double)value).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    converted = value.ToString();
                    break;
            }
            return converted;
        }

        /// <summary>
        /// Reads a value text in the target's format; a type it does not know keeps its text as an
        /// Unknown-typed value.
        /// </summary>
        internal static SysProperty FromValueText(PropertyType type, string text)
        {
            switch (type)
            {
                case PropertyType.Bool:
                    return text == "1";
                case PropertyType.Timestamp:
                    return SysTimestampHelper.ConvertTimestampToDateTime(text.Split(' ').Select(word => Convert.ToUInt32(word, 16)).ToArray());
                case PropertyType.Int:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case PropertyType.UnsignedInt:
                    return uint.Parse(text, CultureInfo.InvariantCulture);
                case PropertyType.Double:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case PropertyType.Guid:
                    return new SysProperty(PropertyType.Guid, Guid.Parse(text));
                case PropertyType.UnicodeString:
                    return text;
                default:
                    return new SysProperty(PropertyType.Unknown, text);
            }
        }

        private static string SerializeDateTime(DateTime value)
        {
            var convertedTimestamp = SysTimestampHelper.ConvertTimestampUTC(value);
            var convertedTime = convertedTimestamp.Select(dt => dt.ToString("X"));
            // Each timestamp component is sent as hex, separated by single spaces.
            return string.Join(" ", convertedTime);
        }
    }
}
