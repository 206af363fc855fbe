using System.Collections.Generic;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;

namespace Quarovan.DamEngine.Data.General
{
    /// <summary>
    /// Required safety factors and uplift criteria of a location.
    /// </summary>
    public class ModelFactors
    {
        public double RequiredSafetyFactorPiping { get; set; } = 1.0;

        public double RequiredSafetyFactorStabilityInnerSlope { get; set; } = 1.0;

        public double UpliftCriterionPiping { get; set; } = 1.0;

        public double UpliftCriterionStability { get; set; } = 1.0;
    }

    /// <summary>
    /// A water level situation of a location to be calculated.
    /// </summary>
    public class DesignScenario
    {
        public string LocationScenarioID { get; set; }

        public double RiverLevel { get; set; }

        /// <summary>
        /// The head in the aquifer (PL3) at the inner dike toe; null to damp the river level by the
        /// location's DampingFactorPl3.
        /// </summary>
        public double? HeadPl3 { get; set; }

        /// <summary>
        /// The required safety factors and uplift criteria of this scenario (the location's where
        /// the scenario sets none); null for the location's.
        /// </summary>
        public ModelFactors ModelFactors { get; set; }

        /// <summary>
        /// The outcome of a design for this scenario (MaximumIterationsReached when it found none).
        /// </summary>
        public CalculationResult CalculationResult { get; set; }

        /// <summary>
        /// The message for a soil profile (1D, or 2D by its geometry file) of this scenario.
        /// </summary>
        public string GetResultMessage(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            var profileName = soilProfile?.Name ?? soilGeometry2DName;
            return CalculationResult == CalculationResult.MaximumIterationsReached
                ? $"No design found for profile '{profileName}' in scenario '{LocationScenarioID}': maximum number of iterations reached."
                : $"Profile '{profileName}' in scenario '{LocationScenarioID}': {CalculationResult}.";
        }

        public override string ToString()
        {
            return LocationScenarioID;
        }
    }

    /// <summary>
    /// A cross section of the dike: its surface line, subsoil scenarios (by segment), water levels
    /// and factors.
    /// </summary>
    public class Location
    {
        public string Name { get; set; }

        public SurfaceLine2 SurfaceLine { get; set; }

        public Segment Segment { get; set; }

        public List<DesignScenario> DesignScenarios { get; } = new List<DesignScenario>();

        public ModelFactors ModelFactors { get; set; } = new ModelFactors();

        public double PolderLevel { get; set; }

        /// <summary>
        /// Part of the head difference (river minus polder) that is lost in the aquifer between
        /// the dike toe at the river and the dike toe at the polder: 0 leaves the river level at the
        /// inner toe, 1 the polder level.
        /// </summary>
        public double DampingFactorPl3 { get; set; }

        public Soil DikeEmbankmentSoil { get; set; }

        /// <summary>
        /// Names of the soils of the dike body and of a shoulder (for the external stability program).
        /// </summary>
        public string DikeEmbankmentMaterial { get; set; }

        public string ShoulderEmbankmentMaterial { get; set; }

        public StabilityOptions StabilityOptions { get; set; } = new StabilityOptions();

        public StabilityDesignMethod StabilityDesignMethod { get; set; }

        public ModelParametersForPlLines ModelParametersForPlLines { get; set; } = new ModelParametersForPlLines();

        public IntrusionVerticalWaterPressureType? IntrusionVerticalWaterPressure { get; set; }

        public Soil GetDikeEmbankmentSoil()
        {
            return DikeEmbankmentSoil;
        }

        /// <summary>
        /// A copy of this location with another surface line (for a design).
        /// </summary>
        public Location Copy(SurfaceLine2 surfaceLine)
        {
            var copy = (Location) MemberwiseClone();
            copy.SurfaceLine = surfaceLine;
            return copy;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A soil profile of a segment with its probability of occurrence.
    /// </summary>
    public class SoilGeometryProbability
    {
        public SoilProfile1D SoilProfile1D { get; set; }

        public SoilProfileType SoilProfileType { get; set; }

        public SegmentFailureMechanismType? SegmentFailureMechanismType { get; set; }

        /// <summary>
        /// The geometry file of a 2D profile, relative to the location's 2D geometry folder, and its
        /// full path.
        /// </summary>
        public string StiFileName { get; set; }

        public string FullStiFileName { get; set; }

        /// <summary>
        /// The 2D profile of the scenario (for a 1D profile: made with the surface line for the
        /// stability kernel) and its name.
        /// </summary>
        public SoilProfile2D SoilProfile2D { get; set; }

        public string SoilProfile2DName { get; set; }

        /// <summary>
        /// A copy for one calculation (its 2D profile is replaced, not changed, by a combination
        /// with a surface line).
        /// </summary>
        public SoilGeometryProbability Copy()
        {
            return (SoilGeometryProbability) MemberwiseClone();
        }

        /// <summary>
        /// The soil column at x: from the 2D profile, else from the 1D profile combined with the
        /// surface line (the scenario is not changed).
        /// </summary>
        public SoilProfile1D DetermineSoilProfile1DAtX(double x, SurfaceLine2 surfaceLine, Soil dikeEmbankmentSoil)
        {
            var soilProfile2D = SoilProfile2D ?? new SoilSurfaceProfile
            {
                SoilProfile = SoilProfile1D,
                SurfaceLine2 = surfaceLine,
                Name = SoilProfile1D?.Name,
                DikeEmbankmentMaterial = dikeEmbankmentSoil
            }.ConvertToSoilProfile2D();
            return soilProfile2D.GetSoilProfile1D(x);
        }

        public override string ToString()
        {
            return SoilProfile1D?.Name;
        }
    }

    /// <summary>
    /// Stability options of a location.
    /// </summary>
    public class StabilityOptions
    {
        /// <summary>
        /// Folder of the 2D geometry files, relative to the project folder.
        /// </summary>
        public string SoilGeometries2DPath { get; set; }

        /// <summary>
        /// Traffic load on the inner crest (kPa) and its spreading angle in the soil (degrees); null
        /// when absent.
        /// </summary>
        public double? TrafficLoad { get; set; }

        public double? TrafficLoadDistributionAngle { get; set; }
    }

    /// <summary>
    /// Parameters of the PL lines: how far the head of the aquifer penetrates into the cover
    /// layer (m).
    /// </summary>
    public class ModelParametersForPlLines
    {
        public double PenetrationLength { get; set; }
    }

    public class Segment
    {
        public string Name { get; set; }

        public List<SoilGeometryProbability> SoilProfileProbabilities { get; } = new List<SoilGeometryProbability>();
    }
}
