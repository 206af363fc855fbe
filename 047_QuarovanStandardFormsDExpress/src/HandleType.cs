/*
 * Lists the three values a binding's HandleDelayed property can return.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    public enum HandleType
    {
        Immediate,
        Timer,
        LeftControl
    }
}
