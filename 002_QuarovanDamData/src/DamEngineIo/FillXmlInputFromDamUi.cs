/*
 * CreateInput fills the header from the project and its current calculation specification. It then
 * collects, in order, the locations of the selected jobs, the distinct segments of those
 * locations, the distinct 1D profiles of those segments, and the soils. Each list is turned into
 * XML types by a private Create method. Because each list is derived from the one before, only
 * profiles and soils reachable from the selected locations are written, apart from the dike's
 * soils, which are all included. ConversionHelper throws ArgumentException for a mechanism or
 * stability model the engine cannot calculate.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.Geotechnics.SurfaceLines;
using Soil = Quarovan.Geotechnics.Soils.Soil;
using SoilProfile1D = Quarovan.Geotechnics.Soils.SoilProfile1D;
using InputLocation = Quarovan.DamEngine.Io.XmlInput.Location;
using InputSegment = Quarovan.DamEngine.Io.XmlInput.Segment;
using InputSoil = Quarovan.DamEngine.Io.XmlInput.Soil;
using InputSoilProfile1D = Quarovan.DamEngine.Io.XmlInput.SoilProfile1D;

namespace Quarovan.Dam.Data.DamEngineIo
{
    /// <summary>
    /// Builds the calculation engine's XML input from the project: the locations chosen to run
    /// (their scenarios, surface lines in local coordinates, segments), the 1D soil profiles
    /// and soils these use, and the calculation specification.
    /// </summary>
    public static class FillXmlInputFromDamUi
    {
        public static Input CreateInput(DamProjectData damProjectData)
        {
            // The specification comes from the project data, but the analysis type and the project
            // path are read from static members, so they depend on shared state rather than on
            // damProjectData.
            var specification = damProjectData.DamProjectCalculationSpecification.CurrentSpecification;
            // Piping model, analysis type and core count are always marked as specified; the
            // calculation folder is always named "Calc".
            var input = new Input
            {
                DamProjectType = ConversionHelper.ConvertToInputDamProjectType(damProjectData.DamProjectType),
                FailureMechanismSystemType = ConversionHelper.ConvertToInputFailureMechanismSystemType(specification.FailureMechanismSystemType),
                PipingModelType = ConversionHelper.ConvertToInputPipingModelType(specification.PipingModelType),
                PipingModelTypeSpecified = true,
                AnalysisType = ConversionHelper.ConvertToInputAnalysisType(DamProjectCalculationSpecification.SelectedAnalysisType),
                AnalysisTypeSpecified = true,
                ProjectPath = DamProject.ProjectWorkingPath,
                CalculationMap = "Calc",
                MaxCalculationCores = damProjectData.MaxCalculationCores,
                MaxCalculationCoresSpecified = true
            };
            // The stability model is set only outside piping, because its conversion throws for
            // models the engine lacks; for piping the Specified flag is left unset.
            if (input.FailureMechanismSystemType != InputFailureMechanismSystemType.Piping)
            {
                input.StabilityModelType = ConversionHelper.ConvertToInputStabilityModelType(specification.StabilityModelType);
                input.StabilityModelTypeSpecified = true;
            }

            // Jobs without a location are skipped; the location list is not made distinct.
            var locations = damProjectData.SelectedLocationJobs.Select(j => j.Location).Where(l => l != null).ToList();
            // A segment shared by several selected locations is written once.
            var segments = locations.Select(l => l.Segment).Where(s => s != null).Distinct().ToList();
            // Probability entries without a 1D profile are dropped, and a profile used by several
            // segments is written once.
            var profiles = segments.SelectMany(s => s.SoilProfileProbabilities).Select(p => p.SoilProfile)
                                   .Where(p => p != null).Distinct().ToList();

            input.Locations = locations.Select(CreateLocation).ToArray();
            // A location without a local XZ surface line adds no surface line, and its
            // SurfaceLineName below is null.
            input.SurfaceLines = locations.Where(l => l.LocalXZSurfaceLine2 != null)
                                          .Select(l => CreateSurfaceLine(l.LocalXZSurfaceLine2)).ToArray();
            input.Segments = segments.Select(CreateSegment).ToArray();
            input.SoilProfiles1D = profiles.Select(CreateSoilProfile).ToArray();
            input.Soils = GetSoils(damProjectData.Dike, profiles).Select(CreateSoil).ToArray();
            return input;
        }

        private static InputLocation CreateLocation(Location location)
        {
            // Example for HeadPl3: a scenario with none and a location with 2.5 sends 2.5 as
            // specified; if both lack it, 0 is sent with HeadPl3Specified false, so the engine
            // ignores that 0.
            var factors = location.ModelFactors;
            return new InputLocation
            {
                Name = location.Name,
                SurfaceLineName = location.LocalXZSurfaceLine2?.Name,
                SegmentName = location.Segment?.Name,
                PolderLevel = location.PolderLevel,
                DampingFactorPl3 = location.DampingFactorPL3,
                DikeEmbankmentMaterial = location.DikeEmbankmentMaterial,
                ModelFactors = factors == null ? null : CreateModelFactors(factors),
                ModelParametersForPlLines = new LocationModelParametersForPlLines { PenetrationLength = location.PenetrationLength },
                StabilityOptions = CreateStabilityOptions(location),
                // A scenario without its own river level or PL3 head takes the location's; its
                // factors that are set count over the location's.
                DesignScenarios = location.Scenarios.Select(s => new LocationDesignScenario
                {
                    Id = s.LocationScenarioID,
                    RiverLevel = s.RiverLevel ?? location.RiverLevel,
                    HeadPl3 = s.HeadPl3 ?? location.HeadPl3 ?? 0,
                    HeadPl3Specified = (s.HeadPl3 ?? location.HeadPl3).HasValue,
                    ModelFactors = s.ModelFactors == null ? null : CreateModelFactors(s.ModelFactors)
                }).ToArray()
            };
        }

        /// <summary>
        /// A factor of 0 is not set: the engine takes its default.
        /// </summary>
        private static LocationModelFactors CreateModelFactors(ModelFactors factors)
        {
            // A factor counts as set only when it is greater than 0: 1.2 is sent as specified,
            // while 0 or a negative value is left to the engine.
            return new LocationModelFactors
            {
                RequiredSafetyFactorPiping = factors.RequiredSafetyFactorPiping,
                RequiredSafetyFactorPipingSpecified = factors.RequiredSafetyFactorPiping > 0,
                RequiredSafetyFactorStabilityInnerSlope = factors.RequiredSafetyFactorStabilityInnerSlope,
                RequiredSafetyFactorStabilityInnerSlopeSpecified = factors.RequiredSafetyFactorStabilityInnerSlope > 0,
                RequiredSafetyFactorStabilityOuterSlope = factors.RequiredSafetyFactorStabilityOuterSlope,
                RequiredSafetyFactorStabilityOuterSlopeSpecified = factors.RequiredSafetyFactorStabilityOuterSlope > 0,
                UpliftCriterionPiping = factors.UpliftCriterionPiping,
                UpliftCriterionPipingSpecified = factors.UpliftCriterionPiping > 0,
                UpliftCriterionStability = factors.UpliftCriterionStability,
                UpliftCriterionStabilitySpecified = factors.UpliftCriterionStability > 0
            };
        }

        /// <summary>
        /// The traffic load lies between the surface line's traffic load points: without both it
        /// is not applied (as in the program's own stability calculation), nor is a load of 0.
        /// </summary>
        private static LocationStabilityOptions CreateStabilityOptions(Location location)
        {
            // Null when the location has no local surface line, and then no traffic load is marked
            // as specified.
            var points = location.LocalXZSurfaceLine2?.CharacteristicPoints;
            // Both load points must exist; a line with only one of them gets no traffic load.
            var hasLoadPoints = points != null && points.GetGeometryPoint(CharacteristicPointType.TrafficLoadOutside) != null &&
                                points.GetGeometryPoint(CharacteristicPointType.TrafficLoadInside) != null;
            // The angle is sent as 0 when absent, with its Specified flag false.
            return new LocationStabilityOptions
            {
                TrafficLoad = location.TrafficLoad,
                TrafficLoadSpecified = hasLoadPoints && location.TrafficLoad > 0,
                TrafficLoadDistributionAngle = location.TrafficLoadDistributionAngle ?? 0,
                TrafficLoadDistributionAngleSpecified = location.TrafficLoadDistributionAngle.HasValue
            };
        }

        /// <summary>
        /// One input point per characteristic point type of a point (the engine joins points at
        /// the same X and Z); a point without a type is a plain point.
        /// </summary>
        private static SurfaceLine CreateSurfaceLine(SurfaceLine2 surfaceLine)
        {
            // Only X and Z are written, so the line's Y values are not sent.
            var points = new List<SurfaceLinePoint>();
            foreach (var point in surfaceLine.Geometry.Points)
            {
                // Example: a point with two characteristic types gives two input points at the
                // same X and Z, one per type.
                var types = surfaceLine.GetCharacteristicPoints(point).Where(t => t != CharacteristicPointType.None).ToList();
                if (types.Count == 0)
                {
                    // A point with no type still gets one input point, of type None, so the
                    // geometry keeps every point.
                    types.Add(CharacteristicPointType.None);
                }
                points.AddRange(types.Select(t => new SurfaceLinePoint
                {
                    X = point.X,
                    Z = point.Z,
                    PointType = ConversionHelper.ConvertToInputPointType(t)
                }));
            }
            return new SurfaceLine { Name = surfaceLine.Name, Points = points.ToArray() };
        }

        private static InputSegment CreateSegment(Segment segment)
        {
            // Uses the same null-profile filter as CreateInput, so every profile name written here
            // is also written in SoilProfiles1D.
            return new InputSegment
            {
                Name = segment.Name,
                SoilGeometryProbabilities = segment.SoilProfileProbabilities.Where(p => p.SoilProfile != null)
                                                   .Select(p => new SegmentSoilGeometryProbability
                                                   {
                                                       SoilProfileName = p.SoilProfile.Name,
                                                       Probability = p.Probability,
                                                       // Without a mechanism the profile counts for every one.
                                                       SegmentFailureMechanismType = p.SegmentFailureMechanismType.HasValue
                                                           ? ConversionHelper.ConvertToInputFailureMechanismSystemType(p.SegmentFailureMechanismType.Value)
                                                           : default,
                                                       SegmentFailureMechanismTypeSpecified = p.SegmentFailureMechanismType.HasValue
                                                   }).ToArray()
            };
        }

        private static InputSoilProfile1D CreateSoilProfile(SoilProfile1D profile)
        {
            // Layers keep the order of profile.Layers; a layer without a soil gets a null
            // SoilName.
            return new InputSoilProfile1D
            {
                Name = profile.Name,
                BottomLevel = profile.BottomLevel,
                Layers1D = profile.Layers.Select(l => new SoilProfile1DLayer1D
                {
                    Name = l.Name,
                    SoilName = l.Soil?.Name,
                    TopLevel = l.TopLevel,
                    IsAquifer = l.IsAquifer
                }).ToArray()
            };
        }

        /// <summary>
        /// The dike's soils, and the soils of the profiles that the dike does not list (by name).
        /// </summary>
        private static IEnumerable<Soil> GetSoils(Dike dike, IEnumerable<SoilProfile1D> profiles)
        {
            // A copy, so the dike's own list is not changed; with no dike only the profiles' soils
            // are used.
            var soils = new List<Soil>(dike?.DamSoils ?? new List<DamSoil>());
            foreach (var soil in profiles.SelectMany(p => p.Layers).Select(l => l.Soil).Where(s => s != null))
            {
                // Matches by name, so the dike's soil wins over a profile soil of the same name,
                // and the dike's soils come first in the output.
                if (soils.All(s => s.Name != soil.Name))
                {
                    soils.Add(soil);
                }
            }
            return soils;
        }

        private static InputSoil CreateSoil(Soil soil)
        {
            // A NaN for Whites constant or bedding angle means not set; the value is still
            // written, but with its Specified flag false.
            return new InputSoil
            {
                Name = soil.Name,
                AbovePhreaticLevel = soil.AbovePhreaticLevel,
                BelowPhreaticLevel = soil.BelowPhreaticLevel,
                Cohesion = soil.Cohesion,
                FrictionAngle = soil.FrictionAngle,
                PermeabKx = soil.PermeabKx,
                DiameterD50 = soil.DiameterD50,
                DiameterD70 = soil.DiameterD70,
                WhitesConstant = soil.WhitesConstant,
                WhitesConstantSpecified = !double.IsNaN(soil.WhitesConstant),
                BeddingAngle = soil.BeddingAngle,
                BeddingAngleSpecified = !double.IsNaN(soil.BeddingAngle)
            };
        }
    }
}
