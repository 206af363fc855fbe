namespace Quarovan.Maps
{
    using System;

    /// <inheritdoc/>
    [Serializable]
    public class AttributeWrongValueException : Exception
    {
        private const string MessagePattern = "The value {0} of attribute {1} is wrong (beyond its limits ({2} - {3})). Please check the specified value(s).";

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeWrongValueException"/> class.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        public AttributeWrongValueException(string attributeName, double value, double min, double max)
            : base(string.Format(MessagePattern, value, attributeName, min, max))
        {
        }
    }
}
