using System;
using System.Drawing;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object that determines its appearance.
    /// </summary>
    [Obsolete("Will be relocated to Quarovan.Standard.Forms as soon as possible.")]
    public interface IAppearance
    {
        /// <summary>
        /// Returns the background colour to show for the named property.
        /// </summary>
        Color GetBackgroundColor(string property);
    }
}
