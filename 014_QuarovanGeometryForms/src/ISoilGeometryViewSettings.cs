/*
 * Declares visibility of soil surfaces and whether their labels, material labels and name labels
 * show.
 */
namespace Quarovan.Geometry.Forms
{
    public interface ISoilGeometryViewSettings
    {
        bool AreSoilSurfacesVisible { get; set; }

        bool AreSoilSurfaceLabelsOn { get; set; }
        bool AreSoilSurfaceMaterialLabelsOn { get; set; }
        bool AreGeometrySurfaceNameLabelsOn { get; set; }
    }
}
