/*
 * Declares one setting: whether the location map is visible.
 */
namespace Quarovan.Geometry.Forms
{
    public interface ILocationMapViewSettings
    {
        bool AreLocationMapVisible { get; set; }
    }
}
