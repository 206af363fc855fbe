namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object with a textual identifier.
    /// </summary>
    internal interface IStringIdentifier
    {
        /// <summary>
        /// Textual identifier of the object.
        /// </summary>
        string Id { get; set; }
    }
}
