namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which determines visibility and enabling of its properties.
    /// </summary>
    internal interface IVisibleEnabled
    {
        /// <summary>
        /// Visibility and enabling of the named property of this object.
        /// </summary>
        bool IsVisible(string property);

        bool IsEnabled(string property);
    }
}
