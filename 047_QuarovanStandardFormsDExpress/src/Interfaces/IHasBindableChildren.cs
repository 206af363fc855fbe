using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress.Interfaces
{
    /// <summary>
    /// Interface that defines IHasBindableChildren. 
    /// Used to access a composite component's child components
    /// in order to support late binding.
    /// </summary>
    public interface IHasBindableChildren
    {
        /// <summary>
        /// Gets the child components.
        /// </summary>
        System.Collections.Generic.IEnumerable<Component> GetChildComponents();
    }
}
