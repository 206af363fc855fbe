namespace Quarovan.Maps
{
    using System;
    
    /// <summary>
    /// <see cref="AttributeMissingException"/> is thrown when a required attribute is missing from the feature repository.
    /// </summary>
    [Serializable]
    public class AttributeMissingException : Exception
    {
        /// <summary>
        /// The {0} slot takes the attribute name as passed in, so its casing may differ from the
        /// column name in the file.
        /// </summary>
        private const string MessagePattern = "Attribute {0} is missing or not supported. Check the mapping with the column in the ShapeFile";

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeMissingException"/> class.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        public AttributeMissingException(string attributeName)
            : base(string.Format(MessagePattern, attributeName))
        {
        }
    }
}
