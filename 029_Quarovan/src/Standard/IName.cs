namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object with a name.
    /// </summary>
    internal interface IName
    {
        /// <summary>
        /// Name of the object.
        /// </summary>
        string Name { get; set; }
    }
}
