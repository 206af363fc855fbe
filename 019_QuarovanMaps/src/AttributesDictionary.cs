namespace Quarovan.Maps
{
    using System;
    using System.Collections.Generic;
    using NetTopologySuite.Features;

    /// <summary>
    /// Represents a dictionary of attributes
    /// </summary>
    /// <remarks>
    /// About characteristics of the <see cref="IAttributesTable.GetNames"/> and <see cref="IAttributesTable.GetValues"/> methods used from the internal implementation of <see cref="IAttributesTable"/>.
    /// - The order of the names does not matter, the order of the values should correspond to the order of the names.
    /// - The values array is allowed to contain null values. The values array should be the same size as the names array.
    /// - The names array is not allowed to contain null or empty values.
    /// </remarks>
    public class AttributesDictionary : IAttributesTable
    {
        /// <summary>
        /// Wraps the table instead of copying it, so every change made through this dictionary
        /// lands in the table that was given.
        /// </summary>
        private readonly IAttributesTable attributes;
        /// <summary>
        /// Caches the result of each case-insensitive name lookup. A name not found is stored as an
        /// empty string, and later lookups of that name scan again.
        /// </summary>
        private readonly Dictionary<string, string> attributeNames = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributesDictionary" /> class.
        /// </summary>
        /// <param name="table">The table.</param>
        public AttributesDictionary(IAttributesTable table)
        {
            this.attributes = table;
        }

        /// <summary>
        /// Empty names are rejected with the same exception type as null names, so callers only
        /// need to catch one kind.
        /// </summary>
        private static void ThrowArgumentNullExceptionWhenAttributeIsNullOrEmpty(string attributeName)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException(nameof(attributeName));
            }
        }

        /// <summary>
        /// Adds the specified attribute name.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void Add(string attributeName, object value)
        {
            ThrowArgumentNullExceptionWhenAttributeIsNullOrEmpty(attributeName);

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The name is passed on as given, without the case-insensitive match. A cache entry
            // made before this call may hold an empty string for this name; it is scanned again.
            attributes.Add(attributeName, value);
        }

        /// <summary>
        /// Deletes the attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        public void DeleteAttribute(string attributeName)
        {
            ThrowArgumentNullExceptionWhenAttributeIsNullOrEmpty(attributeName);
            // If the name is unknown this returns an empty string, and asking the table about it
            // then returns false, so nothing is deleted.
            string existingKey = this.GetExistingName(attributeName);

            if (attributes.Exists(existingKey))
            {
                attributes.DeleteAttribute(existingKey);
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        public Type GetType(string attributeName)
        {
            ThrowArgumentNullExceptionWhenAttributeIsNullOrEmpty(attributeName);
            var attributeKey = this.GetExistingName(attributeName);
            // This throws when the stored value is null, because GetType is then called on null.
            return this[attributeKey].GetType();
        }

        /// <summary>
        /// Exists any attribute with the specified attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns> true if the given attribute exists, otherwise false. </returns>
        public bool Exists(string attributeName)
        {
            ThrowArgumentNullExceptionWhenAttributeIsNullOrEmpty(attributeName);
            string attribute = this.GetExistingName(attributeName);
            // A name that resolves to an empty string counts as missing. A name added later is
            // found by a new scan.
            return !string.IsNullOrEmpty(attribute);
        }

        /// <summary>
        /// Get all the attribute names
        /// </summary>
        /// <returns>Names of all attributes</returns>
        public string[] GetNames()
        {
            return attributes.GetNames();
        }

        /// <summary>
        /// Gets all the attribute values.
        /// </summary>
        public object[] GetValues()
        {
            return attributes.GetValues();
        }

        /// <summary>
        /// Gets the optional attribute value.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns> The value of the attribute. </returns>
        public object GetOptionalValue(string attributeName)
        {
            // This returns null for every name and does not look at the table.
            return null;
        }

        /// <summary>
        /// Get or Set the value of the specified attribute
        /// </summary>
        /// <param name="attributeName"> Name of the attribute.</param>
        /// <returns> value of the attribute</returns>
        public object this[string attributeName]
        {
            get
            {
                ThrowArgumentNullExceptionWhenAttributeIsNullOrEmpty(attributeName);
                // Lookup ignores case. For example, "depth" finds a column stored as "DEPTH".
                var attribute = this.GetExistingName(attributeName);
                return attributes[attribute];
            }

            set
            {
                ThrowArgumentNullExceptionWhenAttributeIsNullOrEmpty(attributeName);
                var attribute = this.GetExistingName(attributeName);
                attributes[string.IsNullOrEmpty(attribute) ? attributeName : attribute] = value;
            }
        }

        /// <summary>
        /// Gets the number of attributes
        /// </summary>
        public int Count
        {
            get
            {
                return attributes.Count;
            }
        }

        /// <summary>
        /// The first lookup of a name scans every name in the table, and a name found is then kept
        /// for good. When several columns differ only in case, the last one scanned wins.
        /// </summary>
        private string GetExistingName(string name)
        {
            if (!attributeNames.ContainsKey(name) || attributeNames[name].Length == 0)
            {
                attributeNames[name] = string.Empty;
                foreach (var attribute in attributes.GetNames())
                {
                    if (attribute.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        attributeNames[name] = attribute;
                    }
                }
            }

            return attributeNames[name];
        }
    }
}
