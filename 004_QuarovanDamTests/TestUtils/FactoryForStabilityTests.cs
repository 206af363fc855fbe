using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.TestHelper
{
    /// <summary>
    /// Objects for the stability tests on the tutorial dike (FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1):
    /// a scenario with river level 3 and polder level -0.5, a 1D profile of dike clay (from 5) on peat
    /// (from 0) on sand (aquifer, from -5) down to -20, Bishop parameters with a grid search in
    /// c-phi, and a dike with one location holding all of these.
    /// </summary>
    public static class FactoryForStabilityTests
    {
        public const string DikeMaterial = "Clay";
        public const double RiverLevel = 3.0;
        public const double PolderLevel = -0.5;

        /// <summary>
        /// Gives the location the surface line (may be null), the polder level and the dike material,
        /// and returns a scenario ("1") of it with the river level and the location's model factors.
        /// </summary>
        public static Scenario CreateScenarioForLocation(Location location, SurfaceLine2 surfaceLine)
        {
            location.SurfaceLine2 = surfaceLine;
            location.PolderLevel = PolderLevel;
            location.RiverLevel = RiverLevel;
            location.DikeEmbankmentMaterial = DikeMaterial;
            location.ShoulderEmbankmentMaterial = DikeMaterial;
            return new Scenario
            {
                LocationScenarioID = "1",
                Location = location,
                ModelFactors = location.ModelFactors,
                RiverLevel = RiverLevel,
                PolderLevel = PolderLevel
            };
        }

        /// <summary>Clay from 5 (the crest), peat from 0, sand (aquifer) from -5, bottom -20.</summary>
        public static SoilProfile1D CreateSoilProfile()
        {
            var profile = new SoilProfile1D { Name = "Tutorial1Profile", BottomLevel = -20 };
            profile.Layers.Add(Layer(new Soil(DikeMaterial, 18, 17) { Cohesion = 7, FrictionAngle = 22, SoilType = SoilType.Clay }, 5, false));
            profile.Layers.Add(Layer(new Soil("Peat", 11, 11) { Cohesion = 4, FrictionAngle = 15, SoilType = SoilType.Peat }, 0, false));
            profile.Layers.Add(Layer(new Soil("Sand", 20, 18) { Cohesion = 0, FrictionAngle = 30, SoilType = SoilType.Sand }, -5, true));
            profile.EnsureUniqueLayerIds();
            return profile;
        }

        /// <summary>Bishop, grid search, c-phi, 1D geometry with clay for dike and shoulder, no zones.</summary>
        public static MStabParameters CreateMStabParameters()
        {
            return new MStabParameters
            {
                Model = MStabModelType.Bishop,
                SearchMethod = MStabSearchMethod.Grid,
                ShearStrength = MStabShearStrength.CPhi,
                GeometryCreationOptions =
                {
                    SoilGeometryType = SoilGeometryType.SoilGeometry1D,
                    MaterialForDike = DikeMaterial,
                    MaterialForShoulder = DikeMaterial,
                    IsDrySituation = false
                },
                ZonesType = MStabZonesType.NoZones
            };
        }

        /// <summary>
        /// Dike "Dike" with the tutorial surface line and profile, and one location "Location1" on them:
        /// its segment holds the profile (probability 100, every mechanism), its soil list the
        /// profile's soils, and it has one scenario (CreateScenarioForLocation).
        /// </summary>
        public static Dike CreateDike()
        {
            var dike = new Dike { Name = "Dike" };
            var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1();
            var profile = CreateSoilProfile();
            dike.SurfaceLines2.Add(surfaceLine);
            dike.SoilProfiles.Add(profile);

            var segment = new Segment { Name = "Segment1" };
            segment.AddSoilProfileProbability(profile, 100, null);
            var location = new Location("Location1") { Segment = segment, SegmentId = segment.Name };
            foreach (var layer in profile.Layers)
            {
                location.SoilList.Add(layer.Soil);
            }
            location.Scenarios.Add(CreateScenarioForLocation(location, surfaceLine));
            dike.Locations.Add(location);
            return dike;
        }

        private static SoilLayer1D Layer(Soil soil, double topLevel, bool isAquifer)
        {
            return new SoilLayer1D(soil, topLevel) { IsAquifer = isAquifer };
        }
    }
}
