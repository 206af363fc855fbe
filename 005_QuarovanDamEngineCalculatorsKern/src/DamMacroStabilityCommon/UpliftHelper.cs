using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.Uplift;
using Quarovan.DamEngine.Data.General;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityCommon
{
    public class UpliftHelper
    {
        /// <summary>
        /// Uplift below the inner side of the dike for the location's PL lines and 1D profile: the
        /// point of lowest uplift factor, and whether that factor is below the uplift criterion of
        /// stability (or of piping).
        /// </summary>
        public UpliftSituation DetermineStabilityUplift(DamKernelInput damKernelInput, bool usePipingCriterion)
        {
            var location = damKernelInput.Location;
            var lowest = UpliftLocationDeterminator.GetLocationWithLowestUpliftFactor(location.SurfaceLine, damKernelInput.SubSoilScenario.SoilProfile1D, damKernelInput.PlLines);
            var criterion = usePipingCriterion ? location.ModelFactors.UpliftCriterionPiping : location.ModelFactors.UpliftCriterionStability;
            return UpliftLocationDeterminator.DetermineUpliftSituation(lowest, criterion);
        }
    }
}
