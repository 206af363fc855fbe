/*
 * Builds one small dike model for each test and checks that its parts stay linked. The dike holds
 * one location, one surface line and one soil profile. The location points to a segment and to
 * that surface line. The segment gives the soil profile a probability of 100 for StabilityInside.
 * The surface line gets six points, four of them tagged as river-side and polder-side dike toe and
 * top. TestSetup rebuilds this whole graph before every test and TearDown disposes the dike
 * afterwards, so no test sees changes made by another.
 */
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Soils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// DikeTest unit test.
    /// </summary>
    [TestFixture]
    public class DikeTest
    {
        /// <summary>
        /// Shared model, reassigned in TestSetup before each test; the tests only read it.
        /// </summary>
        private Dike dike;
        private Segment segment1;
        private Location location1;
        private SurfaceLine2 surfaceLine1;
        private SoilProfile1D soilProfile;

        /// <summary>
        /// Left empty: all state is built per test in TestSetup, not once per fixture.
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
        }

        [SetUp]
        public void TestSetup()
        {
            dike = new Dike();
            dike.Name = "Dike";

            segment1 = new Segment();
            segment1.Name = "Segment1";

            location1 = new Location();
            location1.Name = "Location1";
            location1.Segment = segment1;
            dike.Locations.Add(location1);

            // TestDikeSegmentsSurfaceLinePoints expects all six points added below to show up in
            // Geometry.Points, starting from this empty geometry.
            this.surfaceLine1 = new SurfaceLine2 {Geometry = new LocalizedGeometryPointString(), 
                                                  CharacteristicPoints = {GeometryMustContainPoint = true},
                                                  Name = "SurfaceLine1"};
            this.dike.SurfaceLines2.Add(surfaceLine1);

            this.soilProfile = new SoilProfile1D();
            this.soilProfile.Name = "SoilProfile1";
            dike.SoilProfiles.Add(soilProfile);

            this.location1.Segment = segment1;
            this.location1.SurfaceLine2 = surfaceLine1;
            // Probability 100 for StabilityInside; TestDikeSegmentsSoilProfileProbabilities reads
            // this exact value back for the same mechanism.
            segment1.AddSoilProfileProbability(this.soilProfile, 100, FailureMechanismSystemType.StabilityInside);
            
            // All points have Y = 0, so the profile lies in the X-Z plane. The first and last
            // points carry no type and the middle four carry the dike types, with X rising from
            // 15.3 to 85.4.
            this.surfaceLine1.AddCharacteristicPoint(new GeometryPoint(15.3, 0, -3.52));
            this.surfaceLine1.AddCharacteristicPoint(new GeometryPoint(19.4, 0, -1.46), CharacteristicPointType.DikeToeAtRiver);
            this.surfaceLine1.AddCharacteristicPoint(new GeometryPoint(27.4, 0, 8.56), CharacteristicPointType.DikeTopAtRiver);
            this.surfaceLine1.AddCharacteristicPoint(new GeometryPoint(35.2, 0, 8.62), CharacteristicPointType.DikeTopAtPolder);
            this.surfaceLine1.AddCharacteristicPoint(new GeometryPoint(41.5, 0, -3.76), CharacteristicPointType.DikeToeAtPolder);
            this.surfaceLine1.AddCharacteristicPoint(new GeometryPoint(85.4, 0, -3.61));
        }

        [TearDown]
        public void TearDown()
        {
            // Runs after every test, so each dike built in TestSetup is disposed before the next
            // one is created.
            this.dike.Dispose();
        }

        [Test]
        public void DefaultConstructor_ExpectedValues()
        {
            // A separate dike, disposed by the using block; it checks that a new instance starts
            // with empty collections, apart from the fixture's dike.
            using (var testDike = new Dike())
            {
                Assert.AreEqual(0, testDike.SurfaceLines2.Count);
                Assert.AreEqual(0, testDike.Locations.Count);
            }
        }

        [Test]
        public void TestDikeIntegrity()
        {
            Assert.IsNotNull(this.dike);
            Assert.AreEqual ("Dike", this.dike.Name);
            Assert.IsNotNull (this.dike.Locations);
            Assert.IsNotNull (this.dike.SurfaceLines2);
            Assert.IsNotNull (this.dike.SoilProfiles);
        }

        [Test]
        public void TestDikeLocations()
        {
            Assert.IsNotNull(this.location1);
            Assert.AreEqual(1, this.dike.Locations.Count);
            // AreEqual on the same object the setup added, so the list must hold that location at
            // index 0.
            Assert.AreEqual(this.location1, this.dike.Locations[0]);
            Assert.AreEqual("Location1", this.location1.Name);
        }

        [Test]
        public void TestDikeSurfaceLines()
        {
            Assert.IsNotNull(this.surfaceLine1);
            Assert.IsNotNull(this.surfaceLine1.Geometry.Points);
            Assert.AreEqual(1, this.dike.SurfaceLines2.Count);
            Assert.AreEqual(this.surfaceLine1, this.dike.SurfaceLines2[0]);
            Assert.AreEqual("SurfaceLine1", this.surfaceLine1.Name);
        }

        [Test]
        public void TestDikeSoilProfiles()
        {
            Assert.IsNotNull(this.soilProfile);
            Assert.AreEqual(1, this.dike.SoilProfiles.Count);
            Assert.AreEqual(this.soilProfile, this.dike.SoilProfiles[0]);
            Assert.AreEqual("SoilProfile1", this.soilProfile.Name);
        }

        [Test]
        public void TestDikeLocationSegments()
        {
            Assert.IsNotNull(this.location1.Segment);
            Assert.AreEqual(this.segment1, this.location1.Segment);
        }

        [Test]
        public void TestDikeLocationSurfaceLines()
        {
            Assert.IsNotNull(this.location1.SurfaceLine2);
            Assert.AreEqual(this.surfaceLine1, this.location1.SurfaceLine2);
        }

        [Test]
        public void TestDikeSegmentsSoilProfileProbabilities()
        {
            // Reads back the 100 stored in TestSetup, for the same profile and mechanism type.
            Assert.AreEqual(100, this.segment1.GetSoilProfileProbability(this.soilProfile, FailureMechanismSystemType.StabilityInside));
        }

        [Test]
        public void TestDikeSegmentsSurfaceLinePoints()
        {
            var points = this.surfaceLine1.Geometry.Points;
            // Six points, in the order they were added, which is also ascending X.
            Assert.AreEqual(6, points.Count);
            Assert.AreEqual(15.3, points[0].X);
            Assert.AreEqual(-3.52, points[0].Z);
            Assert.AreEqual(19.4, points[1].X);
            Assert.AreEqual(-1.46, points[1].Z);
            // Each typed characteristic point must resolve to the matching entry in
            // Geometry.Points, indices 1 to 4.
            Assert.AreEqual(points[1], surfaceLine1.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver));
            Assert.AreEqual(points[2], surfaceLine1.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver));
            Assert.AreEqual(points[3], surfaceLine1.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder));
            Assert.AreEqual(points[4], surfaceLine1.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder));
            // The first point was added without a type, so apart from None it must have no
            // characteristic type; filtering out None allows the result to contain None entries.
            Assert.AreEqual(0, surfaceLine1.GetCharacteristicPoints(points[0]).Count(cpt => cpt != CharacteristicPointType.None));
            Assert.AreEqual(CharacteristicPointType.DikeToeAtRiver, surfaceLine1.GetCharacteristicPoints(points[1]).First());
            // Expected true for a line carrying both toes and both tops.
            Assert.IsTrue(surfaceLine1.HasDike());
        }
    }
}
