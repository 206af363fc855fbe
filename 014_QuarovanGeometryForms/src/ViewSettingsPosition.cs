/*
 * Enumerates three positions, Top, Middle and Bottom, valued 0 to 2.
 */
namespace Quarovan.Geometry.Forms
{
    public enum ViewSettingsPosition
    {
        Top,
        Middle,
        Bottom
    }
}
