namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Defines an interface for creating a property control.
    /// </summary>
    public interface IHasPropertyControl
    {
        /// <summary>
        /// Gets the <see cref="IPropertyControl"/>.
        /// </summary>
        /// <returns>the <see cref="IPropertyControl"/></returns>
        IPropertyControl GetPropertyControl();
    }
}
