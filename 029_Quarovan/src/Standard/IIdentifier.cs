namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object with a numeric identifier.
    /// </summary>
    public interface IIdentifier
    {
        /// <summary>
        /// Numeric identifier of the object.
        /// </summary>
        int Id { get; set; }
    }
}
