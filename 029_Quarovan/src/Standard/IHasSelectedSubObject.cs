namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object with a selected sub object.
    /// </summary>
    public interface IHasSelectedSubObject
    {
        /// <summary>
        /// Sub object currently selected within this object.
        /// </summary>
        object SelectedSubObject { get; set; }
    }
}
