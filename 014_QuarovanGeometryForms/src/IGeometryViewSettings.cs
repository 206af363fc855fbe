/*
 * Declares visibility and label toggles for geometry points, curves and surfaces, plus an
 * automatic regeneration flag. GeometryViewSettings implements it, with every toggle defaulting to
 * true.
 */
namespace Quarovan.Geometry.Forms
{
    public interface IGeometryViewSettings
    {
        bool AreGeometryPointsVisible { get; set; }
        bool AreGeometryCurvesVisible { get; set; }
        bool AreGeometrySurfaceVisible { get; set; }

        bool IsGeometryPointLabelsOn { get; set; }
        bool IsGeometryCurveLabelsOn { get; set; }
        bool IsGeometrySurfaceLabelsOn { get; set; }
        bool IsGeometrySurfaceMaterialLabelsOn { get; set; }
        bool IsGeometrySurfaceNameLabelsOn { get; set; }

        bool IsAutomaticRegeneration { get; set; }
    }
}
