/*
 * Builds project data in memory for the data tests. It makes one dike with two soils and one 1D
 * profile, and a water board with one segment. The one location has one scenario and shares its
 * surface line and segment objects with the dike and water board; the save and open test checks
 * that these objects are shared. The surface line puts local distances onto world X and Y through
 * the direction (0.6, 0.8), which has length 1, so a local distance equals the distance in the
 * world.
 */
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Tests.DamData
{
    /// <summary>
    /// A small project for the tests: one dike with one location whose surface line runs in the
    /// direction (0.6, 0.8) from (1000, 2000), so a point at distance d along it is at local X d.
    /// Local (X, Z): (0, 0) outside, (10, 0) toe at river, (20, 5) crest at river, (25, 5) crest
    /// at polder, (35, 0) toe at polder, (60, 0) inside.
    /// </summary>
    internal static class DamDataTestFactory
    {
        /// <summary>
        /// Each call returns a new line with the six points in order of increasing distance; the
        /// project uses the location's name for it.
        /// </summary>
        public static SurfaceLine2 CreateSurfaceLine(string name)
        {
            var line = new SurfaceLine2
            {
                Name = name,
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true }
            };
            Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            Add(line, 10, 0, CharacteristicPointType.DikeToeAtRiver);
            Add(line, 20, 5, CharacteristicPointType.DikeTopAtRiver);
            Add(line, 25, 5, CharacteristicPointType.DikeTopAtPolder);
            Add(line, 35, 0, CharacteristicPointType.DikeToeAtPolder);
            Add(line, 60, 0, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        private static void Add(SurfaceLine2 line, double distance, double z, CharacteristicPointType type)
        {
            // Example: the river crest at distance 20 lands at (1000 + 12, 2000 + 16, 5) = (1012,
            // 2016, 5); DamProjectTests checks this Y of 2016 after reopening.
            line.AddCharacteristicPoint(new GeometryPoint(1000 + 0.6 * distance, 2000 + 0.8 * distance, z), type);
        }

        public static DamProjectData CreateProject()
        {
            var data = new DamProjectData();
            data.WaterBoard.Name = "Board";
            var dike = new Dike { Name = "Dike 1" };
            // A value of 40 is set here so that reopening can show it is kept; the round-trip test
            // checks it on the first dike soil.
            var clay = new DamSoil("Clay") { TrafficLoadDegreeOfConsolidation = 40 };
            var sand = new DamSoil("Sand");
            dike.DamSoils.Add(clay);
            dike.DamSoils.Add(sand);
            var profile = new SoilProfile1D { Name = "Profile 1", BottomLevel = -20 };
            profile.Layers.Add(new SoilLayer1D(clay, 5) { IsAquifer = false });
            // The sand layer is flagged as aquifer and the clay is not; after reopening, only the
            // flag of the second layer is checked.
            profile.Layers.Add(new SoilLayer1D(sand, -3) { IsAquifer = true });
            dike.SoilProfiles.Add(profile);

            var segment = new Segment { Name = "Segment 1" };
            // The probability 80 is tied to stability inside; the round-trip test reads it back
            // through that mechanism.
            segment.AddSoilProfileProbability(profile, 80, FailureMechanismSystemType.StabilityInside);
            data.WaterBoard.Segments.Add(segment);

            var surfaceLine = CreateSurfaceLine("Location 1");
            dike.SurfaceLines2.Add(surfaceLine);
            // XRd and YRd equal the start point of the surface line, local distance 0.
            var location = new Location("Location 1")
            {
                SurfaceLine2 = surfaceLine,
                Segment = segment,
                XRd = 1000,
                YRd = 2000,
                PolderLevel = -1,
                DampingFactorPL3 = 0.3,
                TrafficLoad = 13,
                HeadPl3 = 1.25,
                DikeEmbankmentMaterial = "Clay",
                StabilityZoneType = MStabZonesType.ZoneAreas,
                ModelFactors = { UpliftCriterionStability = 1.2 }
            };
            // The scenario's river offset of 0.7 differs from the location's. The old-file test
            // uses this: it expects the location's 0.5 once the scenario's own attributes are
            // removed.
            location.Scenarios.Add(new Scenario
            {
                Location = location,
                LocationScenarioID = "1",
                RiverLevel = 4,
                PlLineOffsetBelowDikeTopAtRiver = 0.7,
                RequiredSafetyFactorStabilityInnerSlope = 1.1
            });
            dike.Locations.Add(location);
            data.Dike = dike;
            // Stability inside with Uplift-Van is set here and read back after opening in the
            // round-trip test.
            data.DamProjectCalculationSpecification.FailureMechanismSystemType = FailureMechanismSystemType.StabilityInside;
            data.DamProjectCalculationSpecification.StabilityModelType = MStabModelType.UpliftVan;
            // The caller disposes the data; the tests do this with using.
            return data;
        }
    }
}
