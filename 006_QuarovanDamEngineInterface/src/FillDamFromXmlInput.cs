/*
 * Converts an Input into DamProjectData in a fixed order: project settings, soils, profiles,
 * segments, surface lines, then locations. Each later step looks up earlier results in name-keyed
 * dictionaries, so the order cannot change. A duplicate name overwrites the earlier entry in its
 * dictionary, and later lookups find only the last one. Absent XML arrays are treated as empty.
 * Values with an unset Specified flag leave the engine object's own default in place, or null
 * where the target is nullable. Surface lines are stored raw and converted once for every location
 * that names them.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Io.XmlInput;
using Location = Quarovan.DamEngine.Data.General.Location;
using Segment = Quarovan.DamEngine.Data.General.Segment;
using Soil = Quarovan.DamEngine.Data.Geotechnics.Soil;
using SoilProfile1D = Quarovan.DamEngine.Data.Geotechnics.SoilProfile1D;

namespace Quarovan.DamEngine.Interface
{
    /// <summary>
    /// Builds the engine's project from the XML input. Names tie the parts together (location to
    /// surface line and segment, segment to soil profiles, layer to soil); a name that is not found
    /// leaves a null reference, which EngineInterface.Validate reports.
    /// </summary>
    public class FillDamFromXmlInput
    {
        /// <summary>
        /// The input must not be null, since its members are read at once; EngineInterface calls
        /// this only for non-null input.
        /// </summary>
        public static DamProjectData CreateDamProjectData(Input input)
        {
            var damProjectData = new DamProjectData
            {
                DamProjectType = ConversionHelper.ConvertToDamProjectType(input.DamProjectType),
                AnalysisType = input.AnalysisTypeSpecified ? ConversionHelper.ConvertToAnalysisType(input.AnalysisType) : AnalysisType.NoAdaption,
                ProjectPath = input.ProjectPath,
                CalculationMap = input.CalculationMap
            };
            // If the value is not specified, DamProjectData keeps its own default number of cores.
            if (input.MaxCalculationCoresSpecified)
            {
                damProjectData.MaxCalculationCores = input.MaxCalculationCores;
            }
            // The three enums are converted independently. The piping model is set even for
            // stability runs, and the stability model even for piping.
            damProjectData.DamProjectCalculationSpecification.CurrentSpecification = new DamFailureMechanismeCalculationSpecification
            {
                FailureMechanismSystemType = ConversionHelper.ConvertToFailureMechanismSystemType(input.FailureMechanismSystemType),
                PipingModelType = ConversionHelper.ConvertToPipingModelType(input.PipingModelType),
                StabilityModelType = ConversionHelper.ConvertToStabilityModelType(input.StabilityModelType)
            };

            // Duplicate soil names: both soils are added to damProjectData.Soils, but name lookups
            // for layers and the embankment find only the last one.
            var soils = new Dictionary<string, Soil>();
            foreach (var inputSoil in input.Soils ?? new Io.XmlInput.Soil[0])
            {
                var soil = new Soil
                {
                    Name = inputSoil.Name,
                    AbovePhreaticLevel = inputSoil.AbovePhreaticLevel,
                    BelowPhreaticLevel = inputSoil.BelowPhreaticLevel,
                    Cohesion = inputSoil.Cohesion,
                    FrictionAngle = inputSoil.FrictionAngle,
                    PermeabKx = inputSoil.PermeabKx,
                    DiameterD50 = inputSoil.DiameterD50,
                    DiameterD70 = inputSoil.DiameterD70
                };
                // XmlSerializer sets these Specified flags when the element is present. When a
                // flag is unset, the Soil keeps its own default.
                if (inputSoil.WhitesConstantSpecified)
                {
                    soil.WhitesConstant = inputSoil.WhitesConstant;
                }
                if (inputSoil.BeddingAngleSpecified)
                {
                    soil.BeddingAngle = inputSoil.BeddingAngle;
                }
                soils[soil.Name] = soil;
                damProjectData.Soils.Add(soil);
            }

            var profiles = new Dictionary<string, SoilProfile1D>();
            foreach (var inputProfile in input.SoilProfiles1D ?? new Io.XmlInput.SoilProfile1D[0])
            {
                var profile = new SoilProfile1D { Name = inputProfile.Name, BottomLevel = inputProfile.BottomLevel };
                foreach (var inputLayer in inputProfile.Layers1D ?? new SoilProfile1DLayer1D[0])
                {
                    // An unknown or null SoilName gives a null Soil. The null check is needed
                    // because ContainsKey throws on a null key.
                    profile.Layers.Add(new SoilLayer1D
                    {
                        Name = inputLayer.Name,
                        Soil = inputLayer.SoilName != null && soils.ContainsKey(inputLayer.SoilName) ? soils[inputLayer.SoilName] : null,
                        TopLevel = inputLayer.TopLevel,
                        IsAquifer = inputLayer.IsAquifer
                    });
                }
                // Layers are added in input order and sorted only once the whole profile is built.
                profile.SortLayers();
                // Profiles are not added to the project directly; they reach it only through
                // segments that name them.
                profiles[profile.Name] = profile;
            }

            var segments = new Dictionary<string, Segment>();
            foreach (var inputSegment in input.Segments ?? new Io.XmlInput.Segment[0])
            {
                var segment = new Segment { Name = inputSegment.Name };
                foreach (var probability in inputSegment.SoilGeometryProbabilities ?? new SegmentSoilGeometryProbability[0])
                {
                    // The ?? "" guard is needed because TryGetValue throws on a null key. On a
                    // miss, profile is left null, but the entry is still added so ValidateInput
                    // can report it.
                    profiles.TryGetValue(probability.SoilProfileName ?? "", out var profile);
                    segment.SoilProfileProbabilities.Add(new SoilGeometryProbability
                    {
                        SoilProfile1D = profile,
                        SegmentFailureMechanismType = probability.SegmentFailureMechanismTypeSpecified
                            ? ConversionHelper.ConvertToSegmentFailureMechanismType(probability.SegmentFailureMechanismType)
                            : (SegmentFailureMechanismType?) null
                    });
                }
                // The same Segment instance is shared by every location that names it.
                segments[segment.Name] = segment;
            }

            var surfaceLines = new Dictionary<string, Io.XmlInput.SurfaceLine>();
            foreach (var inputSurfaceLine in input.SurfaceLines ?? new Io.XmlInput.SurfaceLine[0])
            {
                // Kept unconverted here, so each location builds its own SurfaceLine2 from it
                // below.
                surfaceLines[inputSurfaceLine.Name] = inputSurfaceLine;
            }

            foreach (var inputLocation in input.Locations ?? new Io.XmlInput.Location[0])
            {
                var location = new Location
                {
                    Name = inputLocation.Name,
                    PolderLevel = inputLocation.PolderLevel,
                    DampingFactorPl3 = inputLocation.DampingFactorPl3,
                };
                // The null check is needed because TryGetValue throws on a null key. A name that
                // is not found leaves SurfaceLine null, and ValidateInput reports it.
                if (inputLocation.SurfaceLineName != null && surfaceLines.TryGetValue(inputLocation.SurfaceLineName, out var inputSurfaceLine))
                {
                    // Each location gets its own surface line, as calculations may change it.
                    location.SurfaceLine = CreateSurfaceLine(inputSurfaceLine);
                }
                if (inputLocation.SegmentName != null && segments.TryGetValue(inputLocation.SegmentName, out var segment))
                {
                    location.Segment = segment;
                }
                // The embankment soil is the same Soil instance as the one in
                // damProjectData.Soils, not a copy.
                if (inputLocation.DikeEmbankmentMaterial != null && soils.TryGetValue(inputLocation.DikeEmbankmentMaterial, out var embankmentSoil))
                {
                    location.DikeEmbankmentSoil = embankmentSoil;
                }
                // The Location's own default factors are the base for the location-level factors.
                // Each scenario then refines the result. Example: the location sets
                // RequiredSafetyFactorPiping to 1.2 and a scenario specifies only
                // UpliftCriterionPiping as 1.5. The scenario gets 1.2 and 1.5, and the other two
                // factors are as in the location's set.
                location.ModelFactors = CreateModelFactors(location.ModelFactors, inputLocation.ModelFactors);
                if (inputLocation.ModelParametersForPlLines != null)
                {
                    // Only PenetrationLength is taken from the PL-line parameters.
                    location.ModelParametersForPlLines.PenetrationLength = inputLocation.ModelParametersForPlLines.PenetrationLength;
                }
                var stabilityOptions = inputLocation.StabilityOptions;
                if (stabilityOptions != null)
                {
                    // When the StabilityOptions element is present, an unspecified value becomes
                    // null. When the element is absent, both values keep the Location's defaults.
                    location.StabilityOptions.TrafficLoad = stabilityOptions.TrafficLoadSpecified ? stabilityOptions.TrafficLoad : (double?) null;
                    location.StabilityOptions.TrafficLoadDistributionAngle =
                        stabilityOptions.TrafficLoadDistributionAngleSpecified ? stabilityOptions.TrafficLoadDistributionAngle : (double?) null;
                }
                foreach (var inputScenario in inputLocation.DesignScenarios ?? new LocationDesignScenario[0])
                {
                    // Scenarios keep input order. Scenario ids are not checked for duplicates
                    // here.
                    location.DesignScenarios.Add(new DesignScenario
                    {
                        LocationScenarioID = inputScenario.Id,
                        RiverLevel = inputScenario.RiverLevel,
                        HeadPl3 = inputScenario.HeadPl3Specified ? inputScenario.HeadPl3 : (double?) null,
                        ModelFactors = CreateModelFactors(location.ModelFactors, inputScenario.ModelFactors)
                    });
                }
                damProjectData.Locations.Add(location);
            }
            return damProjectData;
        }

        /// <summary>
        /// The factors given (those specified), the others as in the factors they refine.
        /// </summary>
        private static ModelFactors CreateModelFactors(ModelFactors refined, LocationModelFactors factors)
        {
            // A new object is made on every call and only these four factors are carried over.
            // Changing a scenario's factors therefore leaves the location's factors unchanged.
            var modelFactors = new ModelFactors
            {
                RequiredSafetyFactorPiping = refined.RequiredSafetyFactorPiping,
                RequiredSafetyFactorStabilityInnerSlope = refined.RequiredSafetyFactorStabilityInnerSlope,
                UpliftCriterionPiping = refined.UpliftCriterionPiping,
                UpliftCriterionStability = refined.UpliftCriterionStability
            };
            // With no factors element, the result is a plain copy of refined.
            if (factors != null)
            {
                if (factors.RequiredSafetyFactorPipingSpecified)
                {
                    modelFactors.RequiredSafetyFactorPiping = factors.RequiredSafetyFactorPiping;
                }
                if (factors.RequiredSafetyFactorStabilityInnerSlopeSpecified)
                {
                    modelFactors.RequiredSafetyFactorStabilityInnerSlope = factors.RequiredSafetyFactorStabilityInnerSlope;
                }
                if (factors.UpliftCriterionPipingSpecified)
                {
                    modelFactors.UpliftCriterionPiping = factors.UpliftCriterionPiping;
                }
                if (factors.UpliftCriterionStabilitySpecified)
                {
                    modelFactors.UpliftCriterionStability = factors.UpliftCriterionStability;
                }
            }
            return modelFactors;
        }

        private static SurfaceLine2 CreateSurfaceLine(Io.XmlInput.SurfaceLine inputSurfaceLine)
        {
            var surfaceLine = new SurfaceLine2 { Name = inputSurfaceLine.Name };
            // Points are sorted by X first. OrderBy is stable, so points with equal X keep their
            // input order.
            foreach (var point in (inputSurfaceLine.Points ?? new SurfaceLinePoint[0]).OrderBy(p => p.X))
            {
                // Points at the same place share one Point2D (a point may carry several types).
                var point2D = surfaceLine.CharacteristicPoints.Select(p => p.Point).FirstOrDefault(p => p.X == point.X && p.Z == point.Z)
                              ?? new Point2D(point.X, point.Z);
                // Every input point is added, including those whose code converts to None.
                surfaceLine.CharacteristicPoints.Add(new CharacteristicPoint
                {
                    Point = point2D,
                    CharacteristicPointType = ConversionHelper.ConvertToPointType(point.PointType)
                });
            }
            return surfaceLine;
        }
    }
}
