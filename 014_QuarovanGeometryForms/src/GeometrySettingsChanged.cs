/*
 * Declares a parameterless, void delegate for geometry settings change callbacks.
 */
namespace Quarovan.Geometry.Forms
{
    public delegate void GeometrySettingsChange();
}
