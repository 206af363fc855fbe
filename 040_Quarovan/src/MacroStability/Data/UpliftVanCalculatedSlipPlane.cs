using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Calculated UpliftVan slip plane: contains all results of an UpliftVan calculation.
    /// </summary>
    public class UpliftVanCalculatedSlipPlane : ICalculatedSlipPlane
    {
		/// <summary>
		/// Left and right centres plus a tangent height together describe one UpliftVan slip plane.
		/// </summary>
		public Point2D LeftCenter { get; set; }

		public Point2D RightCenter { get; set; }

		public double TangentHeight { get; set; }

		public double SafetyFactor { get; set; }
    }
}
