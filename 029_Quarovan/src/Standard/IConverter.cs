using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object converter.
    /// </summary>
    [Obsolete("Only implemented for Ringtoets.")]
    public interface IConverter
    {
        /// <summary>
        /// Converts the source into another object.
        /// </summary>
        object Convert(object source);
    }
}
