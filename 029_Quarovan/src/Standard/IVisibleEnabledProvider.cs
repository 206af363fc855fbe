namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of a provider of visibility and enabling of properties.
    /// </summary>
    internal interface IVisibleEnabledProvider
    {
        /// <summary>
        /// Visibility and enabling of a property of another object.
        /// </summary>
        bool IsVisible(object source, string property);

        bool IsEnabled(object source, string property);
    }
}
