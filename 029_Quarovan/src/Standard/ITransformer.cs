namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of a transformer of property values.
    /// </summary>
    internal interface ITransformer
    {
        /// <summary>
        /// The default value is returned when no transformation applies.
        /// </summary>
        double GetTransformedValue(object owner, string property, double defaultValue);

        /// <summary>
        /// Stores a transformed value and returns the resulting value.
        /// </summary>
        double SetTransformedValue(object owner, string property, double transformedValue);
    }
}
