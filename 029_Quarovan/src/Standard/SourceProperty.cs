namespace Quarovan.Standard
{
    /// <summary>
    /// Combination of a source and one of its properties.
    /// </summary>
    internal struct SourceProperty
    {
        /// <summary>
        /// Object that owns the named property.
        /// </summary>
        public object Source;

        public string Property;
    }
}
