namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which tracks whether its properties are specified.
    /// </summary>
    internal interface ISpecified
    {
        /// <summary>
        /// Tells whether a value was given for the property rather than left at its default.
        /// </summary>
        bool IsSpecified(string property);

        void SetSpecified(string property, bool specified);

        /// <summary>
        /// Value the property takes when it is not specified.
        /// </summary>
        object GetDefault(string property);
    }
}
