/*
 * Builds a piping schematisation from the kernel input of one location and soil scenario, then
 * helps fill and judge its design result. CreateSchematisation sets the exit point, seepage length
 * and aquifer thickness. GetAquiferPermeability and NewDesignResult read that schematisation, so
 * it has to be made first. EvaluateDesign compares an achieved factor with the required one, and
 * its message is formatted by FormatFactorAchievedVsFactorRequired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Calculators.DikesDesign;
using Quarovan.DamEngine.Calculators.Uplift;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.Common
{
    /// <summary>
    /// The piping schematisation of a location: the exit point is the point of lowest uplift
    /// factor behind the dike (piping is only possible where the cover layer is lifted), the
    /// seepage length runs from the outer dike toe to the exit point and the aquifer is the upper
    /// aquifer of the soil profile.
    /// </summary>
    public class PipingSchematisation
    {
        public UpliftSituation UpliftSituation { get; set; }

        public UpliftLocationAndResult ExitPoint { get; set; }

        /// <summary>
        /// Horizontal distance from the river-side dike toe to the exit point; it is 0 when there
        /// is no exit point.
        /// </summary>
        public double SeepageLength { get; set; }

        public double RiverLevel { get; set; }

        public double PolderLevel { get; set; }

        public List<SoilLayer1D> AquiferLayers { get; set; }

        /// <summary>
        /// Measured from the exit point's aquifer top down to the bottom of the last upper aquifer
        /// layer; it is 0 when there is no exit point.
        /// </summary>
        public double AquiferThickness { get; set; }
    }

    public static class DamPipingHelper
    {
        public const string CalculationSubDir = "Piping";

        public static PipingSchematisation CreateSchematisation(DamKernelInput damKernelInput)
        {
            var location = damKernelInput.Location;
            var profile = damKernelInput.SubSoilScenario.SoilProfile1D;
            var exitPoint = UpliftLocationDeterminator.GetLocationWithLowestUpliftFactor(location.SurfaceLine, profile, damKernelInput.PlLines);
            var aquifer = profile.GetUpperAquiferLayers();
            // Takes the bottom of the last listed upper aquifer layer; when the profile has no
            // upper aquifer, 0 is used as the bottom.
            var aquiferBottom = aquifer.Count > 0 ? profile.GetLayerBottomLevel(aquifer.Last()) : 0;
            // The exit point may be null, and then the seepage length and thickness are 0.
            // Example: river toe at x = 20, exit at x = 55 with aquifer top -2 and aquifer bottom
            // -10 give seepage length 35 and thickness 8.
            return new PipingSchematisation
            {
                ExitPoint = exitPoint,
                UpliftSituation = UpliftLocationDeterminator.DetermineUpliftSituation(exitPoint, location.ModelFactors.UpliftCriterionPiping),
                SeepageLength = exitPoint == null ? 0 : exitPoint.X - location.SurfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtRiver).X,
                RiverLevel = damKernelInput.RiverLevelHigh,
                PolderLevel = location.PolderLevel,
                AquiferLayers = aquifer,
                AquiferThickness = exitPoint == null ? 0 : exitPoint.AquiferTopLevel - aquiferBottom
            };
        }

        /// <summary>
        /// The thickness weighted mean horizontal permeability of the aquifer layers below the
        /// exit point.
        /// </summary>
        public static double GetAquiferPermeability(SoilProfile1D profile, PipingSchematisation schematisation)
        {
            // Dereferences ExitPoint, so the schematisation must have an exit point. Example:
            // layers -2..-5 (Kx 10) and -5..-10 (Kx 20) with exit aquifer top -2 give (3·10 +
            // 5·20) / 8 = 16.25.
            double sum = 0;
            foreach (var layer in schematisation.AquiferLayers)
            {
                // Cuts off any part of a layer above the exit point's aquifer top; a layer lying
                // wholly above it adds nothing because of Max(0, …).
                var top = Math.Min(layer.TopLevel, schematisation.ExitPoint.AquiferTopLevel);
                sum += Math.Max(0, top - profile.GetLayerBottomLevel(layer)) * layer.Soil.PermeabKx;
            }
            // Divides by the schematisation's thickness, not by the summed clipped heights, so the
            // two match only when the layers fill the band down to the bottom used in
            // CreateSchematisation.
            return sum / schematisation.AquiferThickness;
        }

        /// <summary>
        /// A design result for piping, with the uplift situation and exit point filled in.
        /// </summary>
        public static DesignResult NewDesignResult(DamKernelInput damKernelInput, DesignScenario designScenario, PipingSchematisation schematisation)
        {
            var profile = damKernelInput.SubSoilScenario.SoilProfile1D;
            // Exit x and uplift factor stay null when there is no exit point, and the surface line
            // is the location's own, unchanged.
            var designResult = new DesignResult(damKernelInput.DamFailureMechanismeCalculationSpecification, designScenario, profile, damKernelInput.SubSoilScenario.ToString())
            {
                LocationName = damKernelInput.Location.Name,
                CalculationSubDir = CalculationSubDir,
                BaseFileName = damKernelInput.FilenamePrefix,
                CalculationResult = CalculationResult.Succeeded,
                PipingDesignResults = new PipingDesignResults
                {
                    UpliftSituation = schematisation.UpliftSituation,
                    LocalExitPointX = schematisation.ExitPoint?.X,
                    UpliftFactor = schematisation.ExitPoint?.UpliftFactor,
                    RedesignedSurfaceLine = damKernelInput.Location.SurfaceLine
                }
            };
            // Without uplift the result still stays Succeeded; only this message says that piping
            // does not occur.
            if (!schematisation.UpliftSituation.IsUplift)
            {
                designResult.PipingDesignResults.ResultMessage = "No uplift behind the dike: piping does not occur.";
            }
            return designResult;
        }

        public static bool EvaluateDesign(double factor, double required, out DesignAdvise designAdvise, out string evaluationMessage)
        {
            evaluationMessage = FormatFactorAchievedVsFactorRequired(factor, required);
            // Equal values pass: 1.200 against 1.200 gives true and advice None, and anything
            // lower gives ShoulderInwards.
            var designIsOk = factor >= required;
            designAdvise = designIsOk ? DesignAdvise.None : DesignAdvise.ShoulderInwards;
            return designIsOk;
        }

        public static string FormatFactorAchievedVsFactorRequired(double factor, double required)
        {
            // Invariant culture keeps a dot as the decimal sign on every machine, and values round
            // to three decimals, so 1.23456 shows as 1.235.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Safety factor achieved: {0:0.000}, required: {1:0.000}", factor, required);
        }
    }
}
