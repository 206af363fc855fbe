using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DamEngineIo;
using Quarovan.Dam.Tests.DamForms;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;
using Quarovan.DamEngine.Interface;
using Quarovan.DamEngine.Io;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;

namespace Quarovan.Dam.Tests.DamCalc
{
    /// <summary>
    /// The project's values reach the engine in the calculation as the program runs it
    /// (FillXmlInputFromDamUi, EngineInterface, FillDamUiFromXmlOutput): the scenario's required
    /// safety factor, the segment's profiles per mechanism, the PL-line data and traffic load;
    /// and a design stops at the end of the surface line or after its maximum of iterations.
    /// </summary>
    [TestFixture]
    public class ProjectValuesInEngineTests
    {
        [SetUp]
        public void SetUp()
        {
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.Sql;
        }

        [TearDown]
        public void TearDown()
        {
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.DocumentsFolder;
            DamProjectCalculationSpecification.SelectedAnalysisType = AnalysisType.NoAdaption;
        }

        /// <summary>
        /// Local X: outer toe (10, 0), crest (16, 4) to (20, 4) with the traffic load from 17 to 19,
        /// inner toe (26, 0), polder at 0 up to polderEnd. Clay (17 kN/m3) down to -3 over sand
        /// (D50 200 µm: Bligh's creep factor 15) down to -13. River level 3, polder level 0, no
        /// damping: uplift behind the dike, the exit point is the inner toe and Bligh's reduced
        /// fall 3 - 0.3·3 = 2.1. Piping by Bligh; the segment's profile is for piping.
        /// </summary>
        private static DamProjectData CreateProject(double polderEnd, AnalysisType analysisType)
        {
            var data = new DamProjectData();
            var dike = new Dike { Name = "Dike" };
            var clay = new DamSoil("Clay") { AbovePhreaticLevel = 17, BelowPhreaticLevel = 17 };
            var sand = new DamSoil("Sand") { AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, PermeabKx = 1e-4, DiameterD50 = 0.0002, DiameterD70 = 0.0003 };
            dike.DamSoils.Add(clay);
            dike.DamSoils.Add(sand);
            var profile = new SoilProfile1D { Name = "Profile1", BottomLevel = -13 };
            profile.Layers.Add(new SoilLayer1D(clay, 5) { Name = "L1" });
            profile.Layers.Add(new SoilLayer1D(sand, -3) { Name = "L2", IsAquifer = true });
            dike.SoilProfiles.Add(profile);
            var segment = new Segment { Name = "Segment1" };
            segment.AddSoilProfileProbability(profile, 100, FailureMechanismSystemType.Piping);
            data.WaterBoard.Segments.Add(segment);

            var line = new SurfaceLine2 { Name = "Line1", Geometry = new LocalizedGeometryPointString(), CharacteristicPoints = { GeometryMustContainPoint = true } };
            foreach (var (x, z, type) in new[]
                     {
                         (0.0, 0.0, CharacteristicPointType.SurfaceLevelOutside), (10.0, 0.0, CharacteristicPointType.DikeToeAtRiver),
                         (16.0, 4.0, CharacteristicPointType.DikeTopAtRiver), (17.0, 4.0, CharacteristicPointType.TrafficLoadOutside),
                         (19.0, 4.0, CharacteristicPointType.TrafficLoadInside), (20.0, 4.0, CharacteristicPointType.DikeTopAtPolder),
                         (26.0, 0.0, CharacteristicPointType.DikeToeAtPolder), (polderEnd, 0.0, CharacteristicPointType.SurfaceLevelInside)
                     })
            {
                line.AddCharacteristicPoint(new GeometryPoint(x, 0, z), type);
            }
            dike.SurfaceLines2.Add(line);
            var location = new Location("Loc1") { SurfaceLine2 = line, Segment = segment, PolderLevel = 0, DikeEmbankmentMaterial = "Clay" };
            location.Scenarios.Add(new Scenario { Location = location, LocationScenarioID = "1", RiverLevel = 3 });
            dike.Locations.Add(location);
            data.Dike = dike;
            data.DamProjectType = DamProjectType.Design;
            data.DamProjectCalculationSpecification.FailureMechanismSystemType = FailureMechanismSystemType.Piping;
            data.DamProjectCalculationSpecification.PipingModelType = PipingModelType.Bligh;
            DamProjectCalculationSpecification.SelectedAnalysisType = analysisType;
            data.LocationJobs[0].Run = true;
            return data;
        }

        /// <summary>
        /// The scenario requires 1.1 (the location sets no factor): with a shoulder from X 23 the
        /// seepage length must reach 1.1·15·2.1 = 34.65 m, so the shoulder widens by 2 m steps to
        /// 20 m and the inner toe moves to X 46 (length 36); at the engine's default of 1.0 it
        /// would stop at X 42.
        /// </summary>
        [Test]
        public void DesignAimsAtTheScenariosRequiredSafetyFactor()
        {
            var data = CreateProject(60, AnalysisType.AdaptGeometry);
            data.Locations[0].Scenarios[0].RequiredSafetyFactorPiping = 1.1;
            DamFormsTests.Calculate(data);

            var result = data.DesignCalculations.Single();
            Assert.AreEqual(CalculationResult.Succeeded, result.CalculationResult);
            Assert.AreEqual(36.0 / 15 / 2.1, result.BlighPipingFactor.Value, 1e-6);
            Assert.AreEqual(46, result.LocalPipingExitPointX.Value, 1e-6);
        }

        /// <summary>
        /// As segments.csv gives them: Profile2 for stability, Profile1 for stability (30) and for
        /// piping (100). Piping is calculated once, for Profile1.
        /// </summary>
        [Test]
        public void PipingIsCalculatedForTheSegmentsPipingProfilesOnly()
        {
            var data = CreateProject(60, AnalysisType.NoAdaption);
            var segment = data.Locations[0].Segment;
            var profile = segment.SoilProfileProbabilities[0].SoilProfile;
            var profile2 = new SoilProfile1D { Name = "Profile2", BottomLevel = -13 };
            profile2.Layers.Add(new SoilLayer1D(profile.Layers[0].Soil, 5) { Name = "L1" });
            profile2.Layers.Add(new SoilLayer1D(profile.Layers[1].Soil, -3) { Name = "L2", IsAquifer = true });
            data.Dike.SoilProfiles.Add(profile2);
            segment.SoilProfileProbabilities.Clear();
            segment.AddSoilProfileProbability(profile2, 70, FailureMechanismSystemType.Stability);
            segment.AddSoilProfileProbability(profile, 30, FailureMechanismSystemType.Stability);
            segment.AddSoilProfileProbability(profile, 100, FailureMechanismSystemType.Piping);
            DamFormsTests.Calculate(data);

            Assert.AreEqual(new[] { "Profile1" }, data.DesignCalculations.Select(r => r.ProfileName).ToArray());
        }

        /// <summary>
        /// The location's PL3 head of 2 at the inner toe: under the 3 m of clay (51 kPa) the water
        /// pushes 9.81·(2 + 3) = 49.05 kPa (without it, the river level 3: 58.86 kPa). The engine
        /// has the penetration length, and places the traffic load of 13 kPa between the line's
        /// traffic load points in the stability calculation.
        /// </summary>
        [Test]
        public void PlLineDataAndTrafficLoadReachTheEngine()
        {
            var data = CreateProject(60, AnalysisType.NoAdaption);
            var location = data.Locations[0];
            location.HeadPl3 = 2;
            location.PenetrationLength = 0.5;
            location.TrafficLoad = 13;
            DamFormsTests.Calculate(data);
            Assert.AreEqual(51 / 49.05, data.DesignCalculations.Single().UpliftFactor.Value, 1e-6);

            var engineLocation = new EngineInterface(FillXmlInputFromDamUi.CreateInput(data)).DamProjectData.Locations.Single();
            Assert.AreEqual(0.5, engineLocation.ModelParametersForPlLines.PenetrationLength);
            var trafficLoad = MacroStabilityCommonHelper.FillTrafficLoad(new DamKernelInput { Location = engineLocation });
            Assert.AreEqual(13, trafficLoad.Pressure);
            Assert.AreEqual(17, trafficLoad.XStart, 1e-9);
            Assert.AreEqual(19, trafficLoad.XEnd, 1e-9);
        }

        /// <summary>
        /// The polder ends at X 40: a 14 m shoulder brings the toe to X 40 (length 30, factor
        /// 30/31.5), a 16 m one would pass the end. The design stops at the 14 m shoulder and says
        /// why.
        /// </summary>
        [Test]
        public void ShoulderDesignStopsAtTheEndOfTheSurfaceLine()
        {
            var data = CreateProject(40, AnalysisType.AdaptGeometry);
            DamFormsTests.Calculate(data);

            var result = data.DesignCalculations.Single();
            Assert.AreEqual(CalculationResult.RunFailed, result.CalculationResult);
            Assert.AreEqual(30.0 / 15 / 2.1, result.BlighPipingFactor.Value, 1e-6);
            Assert.AreEqual(40, result.RedesignedSurfaceLine2.Geometry.Points.Max(p => p.X), 1e-6);
            StringAssert.StartsWith("The adapted inner side of surface line 'Line1' would pass the end of the line.", result.ResultMessage);
        }

        /// <summary>
        /// A required factor of 5 is out of reach: after 25 shoulder widenings (toe at X 76) the
        /// design gives up and the result says so.
        /// </summary>
        [Test]
        public void DesignThatGivesUpSaysSoInItsResult()
        {
            var data = CreateProject(200, AnalysisType.AdaptGeometry);
            data.Locations[0].Scenarios[0].RequiredSafetyFactorPiping = 5;
            DamFormsTests.Calculate(data);

            var result = data.DesignCalculations.Single();
            Assert.AreEqual(CalculationResult.RunFailed, result.CalculationResult);
            Assert.AreEqual(66.0 / 15 / 2.1, result.BlighPipingFactor.Value, 1e-6);
            StringAssert.StartsWith("No design found for profile 'Profile1' in scenario '1': maximum number of iterations reached.", result.ResultMessage);
        }
    }
}
