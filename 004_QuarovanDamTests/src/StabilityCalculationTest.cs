/*
 * SoilGeometry reports 1D whenever a 1D profile is given, even alongside a 2D name. It reports 2D
 * when only a name is given, and throws SoilGeometryException when both are null. The stability
 * tests build a fresh dike for each test and request a specification for each pairing of load
 * situation and dry sensitivity. IsDrySituation is expected to be true only for NormalTrafic
 * combined with DrySensitive.
 */
using Quarovan.Dam.Data;
using Quarovan.Dam.TestHelper;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class SoilGeometryTests
    {
        [Test]
        [ExpectedException(typeof(SoilGeometryException))]
        public void ThrowsExceptionWhenTypeIsAskedAndNoGeometryDefined()
        {
            var soilgeometry2D = new SoilGeometry(null, null);
            var type = soilgeometry2D.SoilGeometryType;
        }

        [Test]
        public void CanEvaluateToSoilGeometry1D()
        {
            var soilgeometry2D = new SoilGeometry(new Quarovan.Geotechnics.Soils.SoilProfile1D(), null);
            Assert.AreEqual(SoilGeometryType.SoilGeometry1D, soilgeometry2D.SoilGeometryType);
            soilgeometry2D = new SoilGeometry(new Quarovan.Geotechnics.Soils.SoilProfile1D(), "Geometry2dName");
            Assert.AreEqual(SoilGeometryType.SoilGeometry1D, soilgeometry2D.SoilGeometryType);
        }

        [Test]
        public void CanEvaluateToSoilGeometry2D()
        {
            var soilgeometry2D = new SoilGeometry(null, "Geometry2dName");
            Assert.AreEqual(SoilGeometryType.SoilGeometry2D, soilgeometry2D.SoilGeometryType);
        }
    }

    [TestFixture]
    public class StabilityCalculationTest
    {
        private const string DatabaseName = @"TestData\soilmaterials.mdb";

        private StabilityCalculation calculation;

        private Dike dike;
        private Location location;
        private Quarovan.Geotechnics.Soils.SoilProfile1D soilProfile;

        /// <summary>
        /// Runs before each test. The dike comes from the test factory, and its first location is
        /// given the soil database path before the soil list is built from location.SoilbaseDB. The
        /// profile is the first probability entry of that location's segment.
        /// </summary>
        [SetUp]
        public void Setup()
        {
            calculation = new StabilityCalculation();

            dike = FactoryForStabilityTests.CreateDike();

            location = dike.Locations[0];
            location.SoildatabaseName = DatabaseName;
            location.SoilList = location.SoilbaseDB.CreateSoilList();
            soilProfile = location.Segment.SoilProfileProbabilities[0].SoilProfile;
        }

        /// <summary>
        /// Disposes the dike that Setup created, so each test starts from a new dike.
        /// </summary>
        [TearDown]
        public void TearDown()
        {
            dike.Dispose();
        }

        [Test]
        public void TestWetNone()
        {
            DamFailureMechanismeCalculationSpecification specification = calculation.GetSpecification(DikeName, DatabaseName, location, new SoilGeometry(soilProfile), MStabModelType.SimpleWaternet, LoadSituation.FloodAndWind, DikeDrySensitivity.None, HydraulicShortcutType.NoBure, parameters);
            Assert.AreEqual(false, specification.FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.IsDrySituation);
        }

        /// <summary>
        /// Dry sensitivity alone does not give a dry situation: under FloodAndWind the flag stays
        /// false.
        /// </summary>
        [Test]
        public void TestWetDry()
        {
            DamFailureMechanismeCalculationSpecification specification = calculation.GetSpecification(DikeName, DatabaseName, location, new SoilGeometry(soilProfile), MStabModelType.SimpleWaternet, LoadSituation.FloodAndWind, DikeDrySensitivity.DrySensitive, HydraulicShortcutType.NoBure, parameters);
            Assert.AreEqual(false, specification.FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.IsDrySituation);
        }

        /// <summary>
        /// NormalTrafic without dry sensitivity also stays false, so both conditions are needed for
        /// a dry situation.
        /// </summary>
        [Test]
        public void TestDryNone()
        {
            DamFailureMechanismeCalculationSpecification specification = calculation.GetSpecification(DikeName, DatabaseName, location, new SoilGeometry(soilProfile), MStabModelType.SimpleWaternet, LoadSituation.NormalTrafic, DikeDrySensitivity.None, HydraulicShortcutType.NoBure, parameters);
            Assert.AreEqual(false, specification.FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.IsDrySituation);
        }

        [Test]
        public void TestDryDry()
        {
            DamFailureMechanismeCalculationSpecification specification = calculation.GetSpecification(DikeName, DatabaseName, location, new SoilGeometry(soilProfile), MStabModelType.SimpleWaternet, LoadSituation.NormalTrafic, DikeDrySensitivity.DrySensitive, HydraulicShortcutType.NoBure, parameters);
            Assert.AreEqual(true, specification.FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.IsDrySituation);
        }
        
        /// <summary>
        /// A single default MStabParameters instance is passed to every GetSpecification call in
        /// this fixture.
        /// </summary>
        private readonly MStabParameters parameters = new MStabParameters();

        #region setup

        private const string DikeName = "Dike13";
        #endregion setup
    }
}
