/*
 * Carries the outputs of a piping design as separate nullable values grouped by name prefix
 * (Bligh, Wti2017, uplift and heave), so a reader checks HasValue on each value it needs rather
 * than assuming a whole group is set.
 */
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Data.General.Results
{
    /// <summary>
    /// Piping results; a value is null when the model used does not give it.
    /// </summary>
    public class PipingDesignResults
    {
        public string ResultMessage { get; set; }

        /// <summary>
        /// As a reference type, the redesigned surface line is simply null when absent, with no
        /// Nullable wrapper.
        /// </summary>
        public SurfaceLine2 RedesignedSurfaceLine { get; set; }

        /// <summary>
        /// UpliftSituation is a struct, so the nullable wrapper is what lets it be absent.
        /// </summary>
        public UpliftSituation? UpliftSituation { get; set; }

        public double? UpliftFactor { get; set; }

        public double? HeaveFactor { get; set; }

        public double? BlighFactor { get; set; }

        public double? BlighHcritical { get; set; }

        public double? Wti2017BackwardErosionSafetyFactor { get; set; }

        public double? Wti2017BackwardErosionHcritical { get; set; }

        public double? Wti2017BackwardErosionDeltaPhiC { get; set; }

        public double? Wti2017BackwardErosionDeltaPhiReduced { get; set; }

        public double? Wti2017UpliftSafetyFactor { get; set; }

        public double? Wti2017UpliftHcritical { get; set; }

        public double? Wti2017UpliftDeltaPhiC { get; set; }

        public double? Wti2017HeaveSafetyFactor { get; set; }

        public double? Wti2017HeaveHcritical { get; set; }

        public double? Wti2017Gradient { get; set; }

        public double? Wti2017SafetyFactorOverall { get; set; }

        public double? Wti2017HcriticalOverall { get; set; }

        public double? LocalExitPointX { get; set; }

        public double? EffectiveStress { get; set; }

        public double? CCreep { get; set; }
    }
}
