using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// The IGetBoundControl interface to allow types to return a bound control
    /// </summary>
    public interface IGetBoundControl
    {
        /// <summary>
        /// Gets the bound control.
        /// </summary>
        Control BoundControl { get;}
    }
}
