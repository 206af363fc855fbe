using System;
using System.ComponentModel;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Property control interface.
    /// </summary>
    public interface IPropertyControl: IComponent, IDisposable
    {
        /// <summary>
        /// Gets and sets the name., so it can be shown in the editor
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets and sets the selected objects.
        /// </summary>
        object SelectedObject { get; set; }

        /// <summary>
        /// Gets whether this control is visible.
        /// </summary>
        bool IsVisible { get; }
    }
}
