namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Handler for the tooltip visiblity event.
    /// </summary>
    public delegate void ToolTipVisibilityEventHandler(object sender, ToolTipVisibilityEventArgs e);
}
