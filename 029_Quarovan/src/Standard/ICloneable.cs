using System.Runtime.InteropServices;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of a typed cloneable object.
    /// </summary>
    [ComVisible(true)]
    public interface ICloneable<out T>
    {
        /// <summary>
        /// Returns a copy typed as T instead of object.
        /// </summary>
        T Clone();
    }
}
