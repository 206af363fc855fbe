/*
 * Delegate signature for handlers taking a sender and GeometryEditorEventArgs, returning nothing.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    public delegate void EditorContextMenuHandler(object sender, GeometryEditorEventArgs e);
}
