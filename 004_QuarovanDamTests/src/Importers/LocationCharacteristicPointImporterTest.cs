/*
 * Tests LocationCharacteristicPointImporter against two Rhino Mocks feature repositories, one for
 * profile location lines and one for characteristic lines. Each test records Expect.Call results,
 * calls ReplayAll, runs Import, and the teardown's VerifyAll then checks that the recorded calls
 * were made. The failure tests expect an exception for a missing data folder or missing line
 * attributes. The success test crosses a horizontal profile line with a vertical characteristic
 * line and expects a surface line point to move to their crossing at the origin.
 */
using System;
using System.Collections.Generic;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Importers;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Maps;
using NUnit.Framework;
using Rhino.Mocks;

namespace Quarovan.Dam.Tests.Importers
{
    /// <summary>
    /// Unit tests which tests the location characteristic point importer 
    /// </summary>
    [TestFixture]
    public class LocationCharacteristicPointImporterTest
    {
        private LocationCharacteristicPointImporter importer;
        private MockRepository mocks;
        private IFeatureRepository profiles;
        private IFeatureRepository characteresticLines;
        /// <summary>
        /// Rebuilt in TestSetup before every test, so attributes added by one test do not carry
        /// into the next.
        /// </summary>
        private Feature profileLine;
        private Feature characteristicLine;
        private const string TestDataFolder = @"..\..\..\data\Dam\Waterboards\Example Board\Binnenwaarts\GWS\gis-irisdata\ShapeFiles";

        /// <summary>
        /// Fixture setup.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            // The repository lives for the whole fixture, while TestSetup creates fresh mocks from
            // it for each test.
            mocks = new MockRepository();
        }

        /// <summary>
        /// Fixture teardown. Called after all tests are ran.
        /// </summary>
        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        /// <summary>
        /// Test setup. Called once for each test.
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
            // Dynamic mocks return default values for calls that were not recorded instead of
            // failing on them.
            profiles = mocks.DynamicMock<IFeatureRepository>();
            characteresticLines = mocks.DynamicMock<IFeatureRepository>();
            // Profile line along the x axis from (-1, 0) to (1, 0).
            profileLine = Feature.Create(new NetTopologySuite.Geometries.LineString(new[] { new NetTopologySuite.Geometries.Coordinate(-1, 0), new NetTopologySuite.Geometries.Coordinate(1, 0) }));
            // Characteristic line along the y axis from (0, -1) to (0, 1); it crosses the profile
            // line at (0, 0).
            characteristicLine = Feature.Create(new NetTopologySuite.Geometries.LineString(new[] { new NetTopologySuite.Geometries.Coordinate(0, -1), new NetTopologySuite.Geometries.Coordinate(0, 1) }));
        }

        /// <summary>
        /// Test teardown. Called once for each test after all test assertions.
        /// </summary>
        [TearDown]
        public void TestTearDown()
        {
            // This also runs after tests that expect an exception, so each recorded Features call
            // must have happened before Import threw.
            mocks.VerifyAll();
        }

        /// <summary>
        /// Tests if a directory not found exception is thrown if the data folder for a plugin isn't found.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.IO.DirectoryNotFoundException))]
        public void Import_DataFolderNotFound_Throws()
        {
            // No expectations are recorded here; replay is entered only so that VerifyAll in
            // teardown has nothing left to check.
            mocks.ReplayAll();
            // The data folder does not exist, and the ExpectedException attribute requires Import
            // to throw DirectoryNotFoundException.
            importer = new LocationCharacteristicPointImporter(@"\someunknowndirectory",new List<Location>());

            importer.Import();
        }

        /// <summary>
        /// Tests if an exception is thrown when the shapefile isn't loaded into the corresponding repository.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void ImportRepository_DoesNotContainTheReguiredAttributeLocationID_Throws()
        {
            //setup
            importer = new LocationCharacteristicPointImporter(new List<Location>())
                           {
                               CharacteristicLineRepository = characteresticLines,
                               ProfileLocationsRepository = profiles
                           };
            // The profile line gets DIKERINGID but no LOCATION attribute; the values are bare
            // objects.
            profileLine.AddAttribute("DIKERINGID", new object());
            characteristicLine.AddAttribute("TEMP_ID", new object());

            // sequence
            Expect.Call(profiles.Features).Return(new[] {
                                                          profileLine
                                                      });
            // Both Features reads are recorded, so VerifyAll requires Import to read both
            // repositories before it throws.
            Expect.Call(characteresticLines.Features).Return(new[] {characteristicLine});

            // Switches the mocks from recording to replay, so Import receives the recorded return
            // values.
            mocks.ReplayAll();

            //test
            importer.Import();
        }

        /// <summary>
        /// Tests if an exception is thrown when the shapefile isn't loaded into the corresponding repository.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void ImportRepository_DoesNotContainTheReguiredAttributeDikeID_Throws()
        {
            //setup
            importer = new LocationCharacteristicPointImporter(new List<Location>())
            {
                CharacteristicLineRepository = characteresticLines,
                ProfileLocationsRepository = profiles
            };
            // This is the reverse of the previous test: LOCATION is present and DIKERINGID is
            // missing.
            profileLine.AddAttribute("LOCATION", new object());
            characteristicLine.AddAttribute("TEMP_ID", new object());
            // sequence
            Expect.Call(profiles.Features).Return(new[] {
                                                          profileLine
                                                      });
            Expect.Call(characteresticLines.Features).Return(new[] { characteristicLine });
            mocks.ReplayAll();

            //test
            importer.Import();
        }

        /// <summary>
        /// Tests if an exception is thrown when the shapefile isn't loaded into the corresponding repository.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void ImportRepository_DoesNotContainAReguiredAttribute_Throws()
        {
            //setup
            importer = new LocationCharacteristicPointImporter(new List<Location>())
            {
                CharacteristicLineRepository = characteresticLines,
                ProfileLocationsRepository = profiles
            };
            // Only the characteristic Features read is recorded; the profile line has no
            // attributes, and the dynamic profile mock returns its default for Features.
            Expect.Call(characteresticLines.Features).Return(new[] { characteristicLine });

            mocks.ReplayAll();

            //test
            importer.Import();
        }

        [Test]
        public void ImportRepositories_LineIntersectionResultsAreRetrieved_LocationsValuesAreSet()
        {
            // Both objects are disposed at the end of the using blocks; GeometryMustContainPoint
            // is set before any characteristic point is added.
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                }
            })
            using (var testLocation = new Location
            {
                Name = "testloc",
                SurfaceLine2 = surfaceLine
            })
            {
                // Starts the DikeTopAtPolder point at 9, 9, 9, so moving it to the crossing at 0,
                // 0 is visible in the assertions.
                surfaceLine.EnsurePointOfType(9, 9, 9, CharacteristicPointType.DikeTopAtPolder);
                
                // setup
                importer = new LocationCharacteristicPointImporter(new List<Location> { testLocation })
                {
                    CharacteristicLineRepository = characteresticLines,
                    ProfileLocationsRepository = profiles
                };
                profileLine.AddAttribute("DIKERINGID", new object());
                // "testloc" matches testLocation.Name, which ties this profile line to the
                // location passed to the importer.
                profileLine.AddAttribute("LOCATION", "testloc");
                // The assertions below expect this TEMP_ID value to set the DikeTopAtPolder point.
                characteristicLine.AddAttribute("TEMP_ID", "kruin-binnen");

                // sequence
                Expect.Call(profiles.Features).Return(new[] {
                                                          profileLine
                                                      });
                Expect.Call(characteresticLines.Features).Return(new[] { characteristicLine });
                // IgnoreArguments makes the query return the characteristic line whatever feature
                // Import passes in.
                Expect.Call(characteresticLines.Query((IFeature)null)).IgnoreArguments().Return(new[] { characteristicLine });

                mocks.ReplayAll();

                // test
                importer.Import();

                // assert
                Assert.AreEqual(0, testLocation.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X);
                // Worked value: the line from (-1, 0) to (1, 0) and the line from (0, -1) to (0,
                // 1) cross at x = 0, y = 0, which replaces the starting 9, 9.
                Assert.AreEqual(0, testLocation.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Y);
            }
        }
    }
}
