/*
 * Declares the handler signature for events that carry ToolTipVisibilityEventArgs.
 */
namespace Quarovan.Standard.Forms.DExpress
{    
    public delegate void ToolTipVisibilityEventHandler(object sender, ToolTipVisibilityEventArgs e);
}
