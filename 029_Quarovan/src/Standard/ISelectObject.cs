namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which provides the object to select.
    /// </summary>
    internal interface ISelectObject
    {
        /// <summary>
        /// Object that should be selected in place of this one.
        /// </summary>
        object SelectObject { get; }
    }
}
