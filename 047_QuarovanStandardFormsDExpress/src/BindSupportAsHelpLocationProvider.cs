/*
 * Implements IHelpLocationProvider by passing each control straight to BindSupport.GetHelpLocation
 * and returning its result.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress;

public class BindSupportAsHelpLocationProvider : Interfaces.IHelpLocationProvider
{
    public string GetHelpLocation(Control control)
    {
        return BindSupport.GetHelpLocation(control);
    }
}
