/*
 * Declares the view toggles for definition items: slip planes, forbidden lines, calculation area,
 * loads, geotextiles, results and stresses. It also holds a load size with a default-size flag, a
 * top-point Y value for the tree on the slope, and a computing flag.
 */
namespace Quarovan.Geometry.Forms
{
    public interface IDefinitionViewSettings
    {
        bool AreSlipPlaneVisible { get; set; }
        bool IsSlipPlaneLabelsOn { get; set; }
        bool AreForbiddenLine { get; set; }
        bool AreCalculationAreaVisible { get; set; }
        bool IsForbiddenLineLabelsOn { get; set; }

        bool AreLoadsVisible { get; set; }
        bool IsLoadsLabelsOn { get; set; }
        /// <summary>
        /// Goes together with IsLoadsDefaultSize, which says whether this explicit size or a
        /// default size is meant.
        /// </summary>
        double LoadsSize { get; set; }
        bool IsLoadsDefaultSize { get; set; }
         
        double TreeOnSlopeTopPointY { get; set; }

        bool AreGeotextileVisible { get; set; }
        bool IsGeotextileLabelsOn { get; set; }
        bool IsResultVisble { get; set; }

        bool IsComputing { get; set; }

        bool StressInGeometryVisible { get; set; }
    }
}
