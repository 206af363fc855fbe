namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object with a name.
    /// </summary>
    public interface IName
    {
        /// <summary>
        /// Name of the object.
        /// </summary>
        string Name { get; set; }
    }
}
