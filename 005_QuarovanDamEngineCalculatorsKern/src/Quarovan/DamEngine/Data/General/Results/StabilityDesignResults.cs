using System.Collections.Generic;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Data.General.Results
{
    /// <summary>
    /// A slice of the critical slip plane, by its four corners.
    /// </summary>
    public class StabilityResultSlice
    {
        public Point2D TopLeftPoint { get; set; }

        public Point2D TopRightPoint { get; set; }

        public Point2D BottomLeftPoint { get; set; }

        public Point2D BottomRightPoint { get; set; }
    }

    /// <summary>
    /// Macro stability results: safety factor and critical slip plane (one circle for Bishop, an
    /// active and a passive circle for Uplift-Van).
    /// </summary>
    public class StabilityDesignResults
    {
        public string ResultMessage { get; set; }

        public UpliftSituation? UpliftSituation { get; set; }

        public SurfaceLine2 RedesignedSurfaceLine { get; set; }

        public StabilityModelType? StabilityModelType { get; set; }

        /// <summary>
        /// The model of the external stability program, for its results (which give no slip circle).
        /// </summary>
        public MStabModelType? MStabModelType { get; set; }

        /// <summary>
        /// Safety factor and entry and exit x of the slip plane in zone 1 (and zone 2) of the external
        /// stability program.
        /// </summary>
        public double? Zone1SafetyFactor { get; set; }

        public double? LocalZone1EntryPointX { get; set; }

        public double? LocalZone1ExitPointX { get; set; }

        public double? Zone2SafetyFactor { get; set; }

        public double? LocalZone2EntryPointX { get; set; }

        public double? LocalZone2ExitPointX { get; set; }

        public double? SafetyFactor { get; set; }

        public int? NumberOfIterations { get; set; }

        public Point2D ActiveCenterPoint { get; set; }

        public double ActiveCenterPointRadius { get; set; }

        public Point2D PassiveCenterPoint { get; set; }

        public double PassiveCenterPointRadius { get; set; }

        public List<StabilityResultSlice> ResultSlices { get; set; }
    }
}
