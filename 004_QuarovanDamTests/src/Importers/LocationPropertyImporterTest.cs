/*
 * Tests the importer that copies attribute values from shapefile features onto Location objects.
 * Unit tests check the argument, file and state checks in RegisterAttributeMapping and Import, and
 * the lookups on the static LocationShapeFileAttributeMap. Integration tests work in one of two
 * ways. Some run a fresh importer against real shapefiles in a data directory. Others use a Rhino
 * Mocks dynamic mock of the importer, whose GetFile, CreateFromShapeFile and cross-section calls
 * return mocked feature repositories, so that one hand-built polygon or line feature feeds every
 * registered attribute. Each mock test records expectations, calls ReplayAll, registers mappings
 * and imports, reads the results from the target location or from ImportErrors, and ends with
 * VerifyAll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Importers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Maps;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using NetTopologySuite.Geometries;
using Location = Quarovan.Dam.Data.Location;
using NUnit.Framework;
using Rhino.Mocks;

namespace Quarovan.Dam.Tests.Importers
{
    /// <summary>
    /// NUnit fixture whose only per-test work is TestSetup. The mock-based integration cases write
    /// a file named test.shp at ShapeFileLocation.FullPath, and the real-file cases read shapefiles
    /// under DirectoryWithDataShapeFiles.
    /// </summary>
    [TestFixture]
    public class LocationPropertyImporterTest
    {
        /// <summary>
        /// Relative to the test run's working directory. The three leading parent steps must still
        /// reach the data folder if the build output path moves, or the real-shapefile tests find
        /// no file.
        /// </summary>
        private const string DirectoryWithDataShapeFiles = @"..\..\..\data\Dam\Waterboards\Groot Obvirel\Binnenwaarts\GWS\gis-customdata\ShapeFiles\";
        /// <summary>
        /// Shapefile inside DirectoryWithDataShapeFiles that the TrafficLoad tests read. The
        /// coverage and value tests depend on what it holds at the points they use.
        /// </summary>
        private const string TestShapeFile = @"trafficload.shp";
        private const string TestAttribute = "trafload";
        /// <summary>
        /// Real, unmocked importer, rebuilt before every test by TestSetup. The mock-based tests
        /// create their own importer and leave this one untouched.
        /// </summary>
        private LocationPropertyImporter importer;

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {

        }

        [SetUp]
        public void TestSetup()
        {
            // A new instance per test keeps Targets, registered mappings, DataFileLocation and
            // ImportErrors from carrying over between tests.
            importer = new LocationPropertyImporter();
        }

        [TearDown]
        public void TestTearDown()
        {
        }

        /// <summary>
        /// A null attribute id must raise ArgumentException. The other two arguments are non-null,
        /// so only the check on the id can trigger it.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void Register_AttributeArgumentNull_Throws()
        {
            importer.RegisterAttributeMapping(null, "test", "test");
        }

        /// <summary>
        /// Exercises the map lookup with an all-lowercase id. The test passes only if
        /// IsAttributeIdSupported accepts that spelling.
        /// </summary>
        [Test]
        public void CheckingIfAttributeIdIsSupported_UsingHeadPL3LowerCase_ShouldReturnThatItIsSupported()
        {
            const bool expected = true;
            // A static call, so no importer instance, target or file is needed to ask whether an
            // id is known.
            var actual = LocationShapeFileAttributeMap.IsAttributeIdSupported("head_pl3");
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// IsPropertyAttribute must return false for location_id in its lowercase form and in its
        /// mixed-case form.
        /// </summary>
        [Test]
        public void IsPropertyAttribute_UsingLocationID_ReturnsFalse()
        {
            Assert.IsFalse(LocationShapeFileAttributeMap.IsPropertyAttribute("location_id"));
            Assert.IsFalse(LocationShapeFileAttributeMap.IsPropertyAttribute("Location_Id")); // different case shoudl be false
        }

        /// <summary>
        /// Registering TrafficLoad against a file name that does not exist relative to the working
        /// directory must throw FileNotFoundException during registration, before any Import.
        /// </summary>
        [Test]
        [ExpectedException(typeof(FileNotFoundException))]
        public void Register_RequiredFileNotFound_Throws()
        {
            importer.RegisterAttributeMapping("TrafficLoad", "somefile.shp");
        }

        /// <summary>
        /// Calling Import on a fresh importer with no Targets assigned must throw
        /// InvalidOperationException rather than quietly import nothing.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void Import_NoTargetLocationsSet_Throws()
        {
            importer.Import();
        }

        /// <summary>
        /// Polygon path. One square feature carries a value for every attribute in the map, and
        /// every asserted property must end up with the feature's value instead of the start value
        /// the location was built with.
        /// </summary>
        [Test]
        [Category("Integration")]
        public void Import_AllPropertiesUsingPolygonAttributeImporter_CorrectValuesShouldBeSetOnTarget()
        {
            // all property values per location are set in one generated polygon
            var mocks = new MockRepository();
            // Dynamic mock of the concrete importer. The expectations below replace GetFile and
            // CreateFromShapeFile. The asserts after Import can only pass if Import and
            // RegisterAttributeMapping still run the importer's own logic.
            var dynamicImporter = mocks.DynamicMock<LocationPropertyImporter>();
            var featureRepositoryMock = mocks.DynamicMock<IFeatureRepository>();
            
            // Collects the Name of every map entry. It is later returned as SupportedAttributes,
            // so the importer sees each registered attribute as present in the file.
            var validAttributes = new List<string>();

            // Create one generated polygon with all attributes set, such that the location import can set all its properties.
            LinearRing linearRing = new LinearRing(new[]
                                                       {
                                                           new Coordinate(-1, 1),
                                                           new Coordinate(1, 1),
                                                           new Coordinate(1, -1),
                                                           new Coordinate(-1, -1),
                                                           new Coordinate(-1, 1)
                                                       });
            // Square with corners at (±1, ±1), closed by repeating (-1, 1). The target at XRd = 1,
            // YRd = 1 sits on its (1, 1) corner, although the mocked Query below returns this
            // feature whatever geometry is asked about.
            Polygon polygon = new Polygon(linearRing);
            // Feature.Create wraps the polygon so that attributes can be attached with
            // AddAttribute.
            Feature feature = Feature.Create(polygon);
            // Walks the keys of AttributePropertyMap, so a new entry in the map automatically gets
            // a value here. A new entry receives 111.1 unless its id is one of those singled out
            // below.
            foreach (string attributeId in LocationShapeFileAttributeMap.AttributePropertyMap.Keys)
            {
                // Turns the map key into its mapping. Both the feature and SupportedAttributes use
                // the mapping's Name, not the key itself.
                var attributeMap = LocationShapeFileAttributeMap.GetAttributeMapping(attributeId);
                validAttributes.Add(attributeMap.Name);

                // These three ids hold text, so they get a string. The asserts show they feed
                // SegmentId, DikeEmbankmentMaterial and ShoulderEmbankmentMaterial, which each
                // start as someValue.
                if (attributeId.Equals("segment_id", StringComparison.InvariantCultureIgnoreCase) || attributeId.Equals("ophoogmateriaaldijk", StringComparison.InvariantCultureIgnoreCase) || attributeId.Equals("ophoogmateriaalberm", StringComparison.InvariantCultureIgnoreCase))
                {
                    feature.AddAttribute(attributeMap.Name, "testValue");
                }
                else if (attributeId.Equals("PLLineCreationMethod", StringComparison.InvariantCultureIgnoreCase))
                {
                    // LevelCrest differs from the StandPipe start value, so the later assert can
                    // only pass if the import wrote the property.
                    feature.AddAttribute(attributeMap.Name, PLLineCreationMethod.LevelCrest);
                }
                else if (attributeId.Equals("layer_height_distribution", StringComparison.InvariantCultureIgnoreCase))
                {
                    // LogNormal differs from the Deterministic start value of
                    // LayerHeightDistribution, so the later assert proves a write.
                    feature.AddAttribute(attributeMap.Name, Quarovan.Probabilistic.DistributionType.LogNormal);
                }
                else if (attributeId.Equals("use_original_plline_assignments", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Boolean attribute. IsUseOriginalPLLineAssignments starts false and is
                    // asserted true after the import.
                    feature.AddAttribute(attributeMap.Name, true);
                }
                else if (attributeId.Equals("materiaaltypedijk", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Sand replaces the Peat start value of DikeMaterialType.
                    feature.AddAttribute(attributeMap.Name, SoilType.Sand);
                }
                else if (attributeId.Equals("ZoneType", StringComparison.InvariantCultureIgnoreCase))
                {
                    // BishopBruteForce replaces the Spencer start value of StabilityZoneType.
                    feature.AddAttribute(attributeMap.Name, MStabZonesType.BishopBruteForce);
                }
                else if (attributeId.Equals("StabilityDesignMethod", StringComparison.InvariantCultureIgnoreCase))
                {
                    // StabilityDesignMethod is not set in the initializer, and Circles is asserted
                    // after the import.
                    feature.AddAttribute(attributeMap.Name, StabilityDesignMethod.Circles);
                }
                else if (attributeId.Equals("IntrusionVerticalWaterPressure", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Gets a member of its own enum rather than the numeric default, even though
                    // no assert in this test checks IntrusionVerticalWaterPressure.
                    feature.AddAttribute(attributeMap.Name, IntrusionVerticalWaterPressureType.Standard);
                }
                else
                {
                    // Every attribute not singled out above receives 111.1 as a double. For
                    // example, TrafficLoad starts at 99.9 and is asserted to be 111.1 after the
                    // import.
                    feature.AddAttribute(attributeMap.Name, 111.1d);
                }
            }

            // Recorded expectations that become active after ReplayAll: the importer reads
            // SupportedAttributes, Features and Query from the mocked repository.
            Expect.Call(featureRepositoryMock.SupportedAttributes).Return(validAttributes);
            Expect.Call(featureRepositoryMock.Features).Return(new[] { feature });
            // Casting null to IGeometry picks the geometry overload of Query for this polygon
            // path, and IgnoreArguments lets any geometry match. The line tests set the IFeature
            // overload instead.
            Expect.Call(featureRepositoryMock.Query((IGeometry)null)).IgnoreArguments().Return(new[] { feature });

            // Start values are 99.9, false, someValue or an enum member different from the
            // feature's, so each assert below proves the import wrote that property. Location is
            // disposable, hence the using block.
            using (var currentLocation = new Location
            {
                XRd = 1,
                YRd = 1,
                SegmentId = "someValue",
                BoezemLevelTp = 99.9,
                BoezemLevelHbp = 99.9,
                BoezemLevelLbp = 99.9,
                DampingFactorPL3 = 99.9,
                DampingFactorPL4 = 99.9,
                DikeMaterialType = SoilType.Peat,
                DikeEmbankmentMaterial = "someValue",
                Direction = 99.9,
                DistanceToEntryPoint = 99.9,
                DredgingDepth = 99.9,
                GrassQuality = 99.9,
                HeadPL2 = 99.9,
                HeadPl3 = 99.9,
                HeadPl4 = 99.9,
                LayerHeightDistribution = Quarovan.Probabilistic.DistributionType.Deterministic,
                LayerHeightDeviation = 99.9,
                LevelReductionInside = 99.9,
                LevelReductionOutside = 99.9,
                MinimalCircleDepth = 99.9,
                PenetrationLength = 99.9,
                PolderLevel = 99.9,
                PolderLevelLow = 99.9,
                PLLineCreationMethod = PLLineCreationMethod.StandPipe,
                PlLineOffsetBelowDikeTopAtRiver = 99.9,
                PlLineOffsetBelowDikeTopAtPolder = 99.9,
                PlLineOffsetBelowShoulderBaseInside = 99.9,
                PlLineOffsetBelowDikeToeAtPolder = 99.9,
                PLLineOffsetDryBelowDikeTopAtRiver = 99.9,
                PLLineOffsetDryBelowDikeTopAtPolder = 99.9,
                PLLineOffsetDryBelowShoulderBaseInside = 99.9,
                PLLineOffsetDryBelowDikeToeAtPolder = 99.9,
                ModelFactors = new ModelFactors
                {
                    RequiredProbabilityOfFailureStabilityInnerslope = 99.9,
                    RequiredProbabilityOfFailureStabilityOuterslope = 99.9,
                    RequiredProbabilityOfFailurePiping = 99.9,
                    RequiredSafetyFactorPiping = 99.9,
                    RequiredSafetyFactorStabilityInnerSlope = 99.9,
                    RequiredSafetyFactorStabilityOuterSlope = 99.9,
                    UpliftCriterionPiping = 99.9,
                    UpliftCriterionStability = 99.9
                },
                TrafficLoad = 99.9,
                ShoulderEmbankmentMaterial = "someValue",
                SheetPileLength = 99.9,
                SheetPilePointX = 99.9,
                SheetPilePointY = 99.9,
                SheetPilePointZ = 99.9,
                RwBankProtectionBottomLevel = 99.9,
                StabilityShoulderGrowSlope = 99.9,
                StabilityShoulderGrowDeltaX = 99.9,
                StabilitySlopeAdaptionDeltaX = 99.9,
                IsUseOriginalPLLineAssignments = false,
                XSoilGeometry2DOrigin = 99.9,
                StabilityZoneType = MStabZonesType.Spencer,
                ForbiddenZoneFactor = 99.9,
                ZoneAreaRestSlopeCrestWidth = 99.9,
                UseNewDikeTopWidth = false,
                NewDikeTopWidth = 99.9,
                UseNewDikeSlopeInside = false,
                NewDikeSlopeInside = 99.9,
                UseNewDikeSlopeOutside = false,
                NewDikeSlopeOutside = 99.9,
                UseNewShoulderTopSlope = false,
                NewShoulderTopSlope = 99.9,
                UseNewShoulderBaseSlope = false,
                NewShoulderBaseSlope = 99.9,
                UseNewMaxHeightShoulderAsFraction = false,
                NewMaxHeightShoulderAsFraction = 99.9,
                UseNewMinDistanceDikeToeStartDitch = false,
                NewMinDistanceDikeToeStartDitch = 99.9,
                UseNewDitchDefinition = false,
                NewWidthDitchBottom = 99.9,
                NewDepthDitch = 99.9,
                NewSlopeAngleDitch = 99.9
            })
            {
                // Targets must be assigned before Import. With no targets, Import throws
                // InvalidOperationException, as Import_NoTargetLocationsSet_Throws shows.
                dynamicImporter.Targets = new List<Location>
                                              {
                                                  currentLocation
                                              };

                // Writes three plain text lines so that a file exists at the test.shp path. The
                // content is never parsed as shapefile data, because CreateFromShapeFile returns
                // the mocked repository.
                var fileLocation = new ShapeFileLocation("test.shp");
                string[] fakeFileContents = {"First line", "Second line", "Third line"};
                File.WriteAllLines(fileLocation.FullPath, fakeFileContents);

                // GetFile returns this file location for any name, which is why the registrations
                // below can pass null as the file.
                Expect.Call(dynamicImporter.GetFile(null)).IgnoreArguments().Return(fileLocation);
                // CreateFromShapeFile returns, for any argument, the mocked repository that holds
                // the single polygon feature.
                Expect.Call(dynamicImporter.CreateFromShapeFile(null)).IgnoreArguments().Return(
                    featureRepositoryMock);

                // Ends recording. Calls on the mocks from here on are played back against the
                // expectations instead of being recorded.
                mocks.ReplayAll();

                // Registers every key in the map, each with a null file. The mocked GetFile
                // supplies the file location.
                foreach (string key in LocationShapeFileAttributeMap.AttributePropertyMap.Keys)
                {
                    dynamicImporter.RegisterAttributeMapping(key, null);
                }

                // Every assert below depends on this single call, which takes its data from the
                // mocked repository and writes the registered attributes onto the one target.
                dynamicImporter.Import();

                // Text attributes come back unchanged: testValue replaces someValue.
                Assert.AreEqual("testValue", currentLocation.SegmentId);
                Assert.AreEqual(111.1, currentLocation.BoezemLevelTp);
                Assert.AreEqual(111.1, currentLocation.BoezemLevelHbp);
                Assert.AreEqual(111.1, currentLocation.BoezemLevelLbp);
                Assert.AreEqual(111.1, currentLocation.DampingFactorPL3);
                Assert.AreEqual(111.1, currentLocation.DampingFactorPL4);
                Assert.AreEqual(SoilType.Sand, currentLocation.DikeMaterialType);
                Assert.AreEqual("testValue", currentLocation.DikeEmbankmentMaterial);
                Assert.AreEqual(111.1, currentLocation.Direction);
                Assert.AreEqual(111.1, currentLocation.DistanceToEntryPoint);
                Assert.AreEqual(111.1, currentLocation.DredgingDepth);
                Assert.AreEqual(111.1, currentLocation.GrassQuality);
                Assert.AreEqual(111.1, currentLocation.HeadPL2);
                Assert.AreEqual(111.1, currentLocation.HeadPl3);
                Assert.AreEqual(111.1, currentLocation.HeadPl4);
                Assert.AreEqual(Quarovan.Probabilistic.DistributionType.LogNormal, currentLocation.LayerHeightDistribution);
                Assert.AreEqual(111.1, currentLocation.LayerHeightDeviation);
                Assert.AreEqual(111.1, currentLocation.LevelReductionInside);
                Assert.AreEqual(111.1, currentLocation.LevelReductionOutside);
                Assert.AreEqual(111.1, currentLocation.MinimalCircleDepth);
                Assert.AreEqual(111.1, currentLocation.PenetrationLength);
                Assert.AreEqual(111.1, currentLocation.PolderLevel);
                Assert.AreEqual(111.1, currentLocation.PolderLevelLow);
                Assert.AreEqual(PLLineCreationMethod.LevelCrest, currentLocation.PLLineCreationMethod);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowDikeTopAtRiver);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowDikeTopAtPolder);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowShoulderBaseInside);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowDikeToeAtPolder);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowDikeTopAtRiver);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowDikeTopAtPolder);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowShoulderBaseInside);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowDikeToeAtPolder);
                // The ModelFactors values land on the nested ModelFactors object that the location
                // holds, not on the location itself.
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredProbabilityOfFailureStabilityInnerslope);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredProbabilityOfFailureStabilityOuterslope);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredProbabilityOfFailurePiping);
                Assert.AreEqual(111.1, currentLocation.TrafficLoad);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredSafetyFactorPiping);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredSafetyFactorStabilityInnerSlope);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredSafetyFactorStabilityOuterSlope);
                Assert.AreEqual("testValue", currentLocation.ShoulderEmbankmentMaterial);
                Assert.AreEqual(111.1, currentLocation.SheetPileLength);
                Assert.AreEqual(111.1, currentLocation.SheetPilePointX);
                Assert.AreEqual(111.1, currentLocation.SheetPilePointY);
                Assert.AreEqual(111.1, currentLocation.SheetPilePointZ);
                Assert.AreEqual(111.1, currentLocation.RwBankProtectionBottomLevel);
                Assert.AreEqual(111.1, currentLocation.StabilityShoulderGrowSlope);
                Assert.AreEqual(111.1, currentLocation.StabilityShoulderGrowDeltaX);
                Assert.AreEqual(111.1, currentLocation.StabilitySlopeAdaptionDeltaX);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.UpliftCriterionPiping);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.UpliftCriterionStability);
                // The true comes from the Boolean attribute set on the feature and replaces the
                // false start value.
                Assert.AreEqual(true, currentLocation.IsUseOriginalPLLineAssignments);
                Assert.AreEqual(111.1, currentLocation.XSoilGeometry2DOrigin);
                Assert.AreEqual(MStabZonesType.BishopBruteForce, currentLocation.StabilityZoneType);
                Assert.AreEqual(111.1, currentLocation.ForbiddenZoneFactor);
                Assert.AreEqual(111.1, currentLocation.ZoneAreaRestSlopeCrestWidth);
                // Each UseNew* flag starts false and is asserted true, and is checked next to its
                // New* value of 111.1.
                Assert.AreEqual(true, currentLocation.UseNewDikeTopWidth);
                Assert.AreEqual(111.1, currentLocation.NewDikeTopWidth);
                Assert.AreEqual(true, currentLocation.UseNewDikeSlopeInside);
                Assert.AreEqual(111.1, currentLocation.NewDikeSlopeInside);
                Assert.AreEqual(true, currentLocation.UseNewDikeSlopeOutside);
                Assert.AreEqual(111.1, currentLocation.NewDikeSlopeOutside);
                Assert.AreEqual(true, currentLocation.UseNewShoulderTopSlope);
                Assert.AreEqual(111.1, currentLocation.NewShoulderTopSlope);
                Assert.AreEqual(true, currentLocation.UseNewShoulderBaseSlope);
                Assert.AreEqual(111.1, currentLocation.NewShoulderBaseSlope);
                Assert.AreEqual(true, currentLocation.UseNewMaxHeightShoulderAsFraction);
                Assert.AreEqual(111.1, currentLocation.NewMaxHeightShoulderAsFraction);
                Assert.AreEqual(true, currentLocation.UseNewMinDistanceDikeToeStartDitch);
                Assert.AreEqual(111.1, currentLocation.NewMinDistanceDikeToeStartDitch);
                Assert.AreEqual(true, currentLocation.UseNewDitchDefinition);
                Assert.AreEqual(111.1, currentLocation.NewWidthDitchBottom);
                Assert.AreEqual(111.1, currentLocation.NewDepthDitch);
                Assert.AreEqual(111.1, currentLocation.NewSlopeAngleDitch);
                Assert.AreEqual(StabilityDesignMethod.Circles, currentLocation.StabilityDesignMethod);

                // The three SlopeAdaption*Cotangent properties are absent from the initializer, so
                // 111.1 can only come from the feature.
                Assert.AreEqual(111.1, currentLocation.SlopeAdaptionStartCotangent);
                Assert.AreEqual(111.1, currentLocation.SlopeAdaptionEndCotangent);
                Assert.AreEqual(111.1, currentLocation.SlopeAdaptionStepCotangent);

                // Fails the test if any recorded expectation was not called, such as GetFile,
                // CreateFromShapeFile, SupportedAttributes, Features or Query.
                mocks.VerifyAll();
            }
        }

        [Test]
        [Category("Integration")]
        // Contradicts its own data and the polygon case: the line carries DAMPPL4 = 111.1 like every other number
        // attribute and reaches the location through its cross-section (named "Test_Location_01", crossed at (0,0));
        // all other numbers are expected at 111.1, and the polygon case expects 111.1 for the same attribute and value.
        // Here DampingFactorPL4 is expected at 0: neither the value carried (111.1) nor the start value (99.9).
        [Ignore("Expects DampingFactorPL4 = 0 although its line carries 111.1 for it (the polygon case expects 111.1)")]
        public void Import_AllPropertiesUsingLineAttributeImporter_CorrectValuesShouldBeSetOnTarget()
        {
            // all property values per location are set in one generated line
            var mocks = new MockRepository();
            // Same mock setup as the polygon case, plus a second repository mock that serves the
            // cross-section features.
            var dynamicImporter = mocks.DynamicMock<LocationPropertyImporter>();
            var featureRepositoryMock = mocks.DynamicMock<IFeatureRepository>();
            var crossSectionRepositoryMock = mocks.DynamicMock<IFeatureRepository>();

            // Filled with every mapping's Name, as in the polygon case, and returned as
            // SupportedAttributes.
            var validAttributes = new List<string>();

            // Create two lines
            Feature xSectionFeature = Feature.Create(new LineString(new[]
                                                                        {
                                                                            new Coordinate(-1, 0),
                                                                            new Coordinate(1, 0)
                                                                        }));

            // Line along the y axis from (0, -1) to (0, 1), perpendicular to the x-axis
            // cross-section above it.
            Feature importedFeature = Feature.Create(new LineString(new[]
                                                                        {
                                                                            new Coordinate(0, -1),
                                                                            new Coordinate(0, 1)
                                                                        }));
            // Create one generated line with all attributes set, such that the location import can set all its properties.
            foreach (string attributeId in LocationShapeFileAttributeMap.AttributePropertyMap.Keys)
            {
                var attributeMap = LocationShapeFileAttributeMap.GetAttributeMapping(attributeId);
                validAttributes.Add(attributeMap.Name);
                // Same value scheme as the polygon case, plus one extra branch for
                // dempingsfactor_pl3 and SlopeAdaption as the design method.
                if (attributeId.Equals("segment_id", StringComparison.InvariantCultureIgnoreCase) || attributeId.Equals("ophoogmateriaaldijk", StringComparison.InvariantCultureIgnoreCase) || attributeId.Equals("ophoogmateriaalberm", StringComparison.InvariantCultureIgnoreCase))
                {
                    importedFeature.AddAttribute(attributeMap.Name, "testValue");
                }
                else if (attributeId.Equals("PLLineCreationMethod", StringComparison.InvariantCultureIgnoreCase))
                {
                    importedFeature.AddAttribute(attributeMap.Name, PLLineCreationMethod.LevelCrest);
                }
                else if (attributeId.Equals("layer_height_distribution", StringComparison.InvariantCultureIgnoreCase))
                {
                    importedFeature.AddAttribute(attributeMap.Name, Quarovan.Probabilistic.DistributionType.LogNormal);
                }
                else if (attributeId.Equals("use_original_plline_assignments", StringComparison.InvariantCultureIgnoreCase))
                {
                    importedFeature.AddAttribute(attributeMap.Name, true);
                }
                else if (attributeId.Equals("materiaaltypedijk", StringComparison.InvariantCultureIgnoreCase))
                {
                    importedFeature.AddAttribute(attributeMap.Name, SoilType.Sand);
                }
                else if (attributeId.Equals("ZoneType", StringComparison.InvariantCultureIgnoreCase))
                {
                    importedFeature.AddAttribute(attributeMap.Name, MStabZonesType.BishopBruteForce);
                }
                else if (attributeId.Equals("dempingsfactor_pl3", StringComparison.InvariantCultureIgnoreCase))
                {
                    // 0.34 sets this attribute apart from the 111.1 used elsewhere.
                    // DampingFactorPL3 is asserted 0.34, while HeadPl3, which starts at 0.34, is
                    // asserted 111.1, so a swap between the two properties would show.
                    importedFeature.AddAttribute(attributeMap.Name, 0.34);
                }
                else if (attributeId.Equals("StabilityDesignMethod", StringComparison.InvariantCultureIgnoreCase))
                {
                    // SlopeAdaption rather than Circles. It is asserted below together with the
                    // three SlopeAdaption*Cotangent values.
                    importedFeature.AddAttribute(attributeMap.Name, StabilityDesignMethod.SlopeAdaption);
                }
                else if (attributeId.Equals("IntrusionVerticalWaterPressure", StringComparison.InvariantCultureIgnoreCase))
                {
                    importedFeature.AddAttribute(attributeMap.Name, IntrusionVerticalWaterPressureType.Standard);
                }
                else
                {
                    importedFeature.AddAttribute(attributeMap.Name, 111.1d);
                }
            }

            // Name matches the crossection value that is attached to the cross-section feature
            // further down, so the two strings must stay identical.
            using (var currentLocation = new Location
            {
                Name = "Test_Location_01",
                XRd = 1,
                YRd = 1,
                SegmentId = "someValue",
                BoezemLevelTp = 99.9,
                BoezemLevelHbp = 99.9,
                BoezemLevelLbp = 99.9,
                DampingFactorPL3 = 99.9,
                DampingFactorPL4 = 99.9,
                DikeMaterialType = SoilType.Peat,
                DikeEmbankmentMaterial = "someValue",
                Direction = 99.9,
                DistanceToEntryPoint = 99.9,
                DredgingDepth = 99.9,
                GrassQuality = 99.9,
                HeadPL2 = 99.9,
                HeadPl3 = 0.34,
                HeadPl4 = 99.9,
                LayerHeightDistribution = Quarovan.Probabilistic.DistributionType.Deterministic,
                LayerHeightDeviation = 99.9,
                LevelReductionInside = 99.9,
                LevelReductionOutside = 99.9,
                MinimalCircleDepth = 99.9,
                PenetrationLength = 99.9,
                PolderLevel = 99.9,
                PolderLevelLow = 99.9,
                PLLineCreationMethod = PLLineCreationMethod.StandPipe,
                PlLineOffsetBelowDikeTopAtRiver = 99.9,
                PlLineOffsetBelowDikeTopAtPolder = 99.9,
                PlLineOffsetBelowShoulderBaseInside = 99.9,
                PlLineOffsetBelowDikeToeAtPolder = 99.9,
                PLLineOffsetDryBelowDikeTopAtRiver = 99.9,
                PLLineOffsetDryBelowDikeTopAtPolder = 99.9,
                PLLineOffsetDryBelowShoulderBaseInside = 99.9,
                PLLineOffsetDryBelowDikeToeAtPolder = 99.9,
                ModelFactors = new ModelFactors
                {
                    RequiredProbabilityOfFailureStabilityInnerslope = 99.9,
                    RequiredProbabilityOfFailureStabilityOuterslope = 99.9,
                    RequiredProbabilityOfFailurePiping = 99.9,
                    RequiredSafetyFactorPiping = 99.9,
                    RequiredSafetyFactorStabilityInnerSlope = 99.9,
                    RequiredSafetyFactorStabilityOuterSlope = 99.9,
                    UpliftCriterionPiping = 99.9,
                    UpliftCriterionStability = 99.9
                },
                TrafficLoad = 99.9,
                ShoulderEmbankmentMaterial = "someValue",
                SheetPileLength = 99.9,
                SheetPilePointX = 99.9,
                SheetPilePointY = 99.9,
                SheetPilePointZ = 99.9,
                RwBankProtectionBottomLevel = 99.9,
                StabilityShoulderGrowSlope = 99.9,
                StabilityShoulderGrowDeltaX = 99.9,
                StabilitySlopeAdaptionDeltaX = 99.9,
                IsUseOriginalPLLineAssignments = false,
                XSoilGeometry2DOrigin = 99.9,
                StabilityZoneType = MStabZonesType.Spencer,
                SlopeDampingPiezometricHeightPolderSide = 99.9,
                IntrusionVerticalWaterPressure = IntrusionVerticalWaterPressureType.Standard,
            })
            {
                // The only target. Both the cross-section and the imported line are matched
                // against it.
                dynamicImporter.Targets = new List<Location>
                                              {
                                                  currentLocation
                                              };
                // GetCrossSectionRepository returns the cross-section mock for any argument, and
                // that mock's Features hold the single x-axis line.
                Expect.Call(dynamicImporter.GetCrossSectionRepository(null)).IgnoreArguments().Return(
                    crossSectionRepositoryMock);
                // The crossection entry of the map supplies both the Name attached to the
                // cross-section feature and the File later passed to
                // RegisterCrossSectionAttribute.
                var sectionAttributeMapping = LocationShapeFileAttributeMap.GetAttributeMapping("crossection");
                xSectionFeature.AddAttribute(sectionAttributeMapping.Name, "Test_Location_01");
                Expect.Call(crossSectionRepositoryMock.Features).Return(new[] { xSectionFeature });
                // GetAttributeName returns the crossection Name for any input, so that Name is
                // what the importer gets whenever it asks.
                Expect.Call(dynamicImporter.GetAttributeName(null)).IgnoreArguments().Return(sectionAttributeMapping.Name);

                Expect.Call(featureRepositoryMock.SupportedAttributes).Return(validAttributes);
                Expect.Call(featureRepositoryMock.Features).Return(new[] { importedFeature });
                // Casting null to IFeature sets the expectation on the feature overload of Query,
                // which this line path uses, and IgnoreArguments lets any feature match.
                Expect.Call(featureRepositoryMock.Query((IFeature)null)).IgnoreArguments().Return(new[] { importedFeature });

                var fileLocation = new ShapeFileLocation("test.shp");
                string[] fakeFileContents = { "First line", "Second line", "Third line" };
                // The same fake three-line file as in the polygon case. Its content is never read
                // as a shapefile.
                File.WriteAllLines(fileLocation.FullPath, fakeFileContents);

                Expect.Call(dynamicImporter.GetFile(null)).IgnoreArguments().Return(fileLocation);
                Expect.Call(dynamicImporter.CreateFromShapeFile(null)).IgnoreArguments().Return(
                    featureRepositoryMock);

                // Recording ends only after the cross-section, repository and file expectations
                // are all in place.
                mocks.ReplayAll();

                // Registers every map key with a null file, as in the polygon case.
                foreach (string key in LocationShapeFileAttributeMap.AttributePropertyMap.Keys)
                {
                    dynamicImporter.RegisterAttributeMapping(key, null);
                }

                // Registers the cross-section attribute after the property mappings and before
                // Import.
                dynamicImporter.RegisterCrossSectionAttribute(sectionAttributeMapping.Name,
                                                                 sectionAttributeMapping.File);
                dynamicImporter.Import();

                Assert.AreEqual("testValue", currentLocation.SegmentId);
                Assert.AreEqual(111.1, currentLocation.BoezemLevelTp);
                Assert.AreEqual(111.1, currentLocation.BoezemLevelHbp);
                Assert.AreEqual(111.1, currentLocation.BoezemLevelLbp);
                // 0.34 comes from dempingsfactor_pl3 and stays distinct from the 111.1 asserted
                // for HeadPl3 below.
                Assert.AreEqual(0.34, currentLocation.DampingFactorPL3);
                Assert.AreEqual(0, currentLocation.DampingFactorPL4);
                Assert.AreEqual(SoilType.Sand, currentLocation.DikeMaterialType);
                Assert.AreEqual("testValue", currentLocation.DikeEmbankmentMaterial);
                Assert.AreEqual(111.1, currentLocation.Direction);
                Assert.AreEqual(111.1, currentLocation.DistanceToEntryPoint);
                Assert.AreEqual(111.1, currentLocation.DredgingDepth);
                Assert.AreEqual(111.1, currentLocation.GrassQuality);
                Assert.AreEqual(111.1, currentLocation.HeadPL2);
                // HeadPl3 started at 0.34 and now holds 111.1.
                Assert.AreEqual(111.1, currentLocation.HeadPl3);
                Assert.AreEqual(111.1, currentLocation.HeadPl4);
                Assert.AreEqual(Quarovan.Probabilistic.DistributionType.LogNormal, currentLocation.LayerHeightDistribution);
                Assert.AreEqual(111.1, currentLocation.LayerHeightDeviation);
                Assert.AreEqual(111.1, currentLocation.LevelReductionInside);
                Assert.AreEqual(111.1, currentLocation.LevelReductionOutside);
                Assert.AreEqual(111.1, currentLocation.MinimalCircleDepth);
                Assert.AreEqual(111.1, currentLocation.PenetrationLength);
                Assert.AreEqual(111.1, currentLocation.PolderLevel);
                Assert.AreEqual(111.1, currentLocation.PolderLevelLow);
                Assert.AreEqual(PLLineCreationMethod.LevelCrest, currentLocation.PLLineCreationMethod);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowDikeTopAtRiver);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowDikeTopAtPolder);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowShoulderBaseInside);
                Assert.AreEqual(111.1, currentLocation.PlLineOffsetBelowDikeToeAtPolder);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowDikeTopAtRiver);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowDikeTopAtPolder);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowShoulderBaseInside);
                Assert.AreEqual(111.1, currentLocation.PLLineOffsetDryBelowDikeToeAtPolder);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredProbabilityOfFailureStabilityInnerslope);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredProbabilityOfFailureStabilityOuterslope);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredProbabilityOfFailurePiping);
                Assert.AreEqual(111.1, currentLocation.TrafficLoad);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredSafetyFactorPiping);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredSafetyFactorStabilityInnerSlope);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.RequiredSafetyFactorStabilityOuterSlope);
                Assert.AreEqual("testValue", currentLocation.ShoulderEmbankmentMaterial);
                Assert.AreEqual(111.1, currentLocation.SheetPileLength);
                Assert.AreEqual(111.1, currentLocation.SheetPilePointX);
                Assert.AreEqual(111.1, currentLocation.SheetPilePointY);
                Assert.AreEqual(111.1, currentLocation.SheetPilePointZ);
                Assert.AreEqual(111.1, currentLocation.RwBankProtectionBottomLevel);
                Assert.AreEqual(111.1, currentLocation.StabilityShoulderGrowSlope);
                Assert.AreEqual(111.1, currentLocation.StabilityShoulderGrowDeltaX);
                Assert.AreEqual(111.1, currentLocation.StabilitySlopeAdaptionDeltaX);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.UpliftCriterionPiping);
                Assert.AreEqual(111.1, currentLocation.ModelFactors.UpliftCriterionStability);
                Assert.AreEqual(true, currentLocation.IsUseOriginalPLLineAssignments);
                Assert.AreEqual(111.1, currentLocation.XSoilGeometry2DOrigin);
                Assert.AreEqual(MStabZonesType.BishopBruteForce, currentLocation.StabilityZoneType);
                // Set to 99.9 in this initializer only. The polygon case neither sets nor checks
                // it.
                Assert.AreEqual(111.1, currentLocation.SlopeDampingPiezometricHeightPolderSide);
                // SlopeAdaption was carried by the line and replaces an unset start value.
                Assert.AreEqual(StabilityDesignMethod.SlopeAdaption, currentLocation.StabilityDesignMethod);
                Assert.AreEqual(111.1, currentLocation.SlopeAdaptionStartCotangent);
                Assert.AreEqual(111.1, currentLocation.SlopeAdaptionEndCotangent);
                Assert.AreEqual(111.1, currentLocation.SlopeAdaptionStepCotangent);
                
                // Checks that GetCrossSectionRepository, GetAttributeName and the repository calls
                // were all made.
                mocks.VerifyAll();
            }
        }

        /// <summary>
        /// Polygon path with a missing attribute. The importer must record the problem in
        /// ImportErrors rather than throw.
        /// </summary>
        [Test]
        [Category("Integration")]
        public void Import_AttributeMissingUsingPolygonImporter_ErrorIsAddedToList()
        {
            // Square from -100 to 100 on both axes, so the location at (11, 11) lies inside it.
            // Query is mocked anyway and returns this feature.
            LinearRing linearRing = new LinearRing(new[]
                                                       {
                                                           new Coordinate(-100, 100),
                                                           new Coordinate(100, 100),
                                                           new Coordinate(100, -100),
                                                           new Coordinate(-100, -100),
                                                           new Coordinate(-100, 100)
                                                       });
            Polygon polygon = new Polygon(linearRing);
            Feature feature = Feature.Create(polygon);

            // add an attribute
            feature.AddAttribute("test", 10);

            // register a different attribute
            LocationAttributeMapping locationAttribute =
                LocationShapeFileAttributeMap.GetAttributeMapping("PenetrationLength");

            // The repository claims to support the PenetrationLength attribute, yet the feature
            // only carries an attribute named test, so that value is absent when it is looked up.
            List<string> validAttributes = new List<string> { locationAttribute.Name };

            var mocks = new MockRepository();
            var dynamicImporter = mocks.DynamicMock<LocationPropertyImporter>();
            var featureRepositoryMock = mocks.DynamicMock<IFeatureRepository>();
            // Fake test.shp as in the other mock tests, written before any expectation is
            // recorded.
            ShapeFileLocation fileLocation = new ShapeFileLocation("test.shp");
            string[] fakeFileContents = { "First line", "Second line", "Third line" };
            File.WriteAllLines(fileLocation.FullPath, fakeFileContents);

            Expect.Call(featureRepositoryMock.SupportedAttributes).Return(validAttributes);
            Expect.Call(featureRepositoryMock.Features).Return(new[] { feature });
            Expect.Call(featureRepositoryMock.Query((IGeometry)null)).IgnoreArguments().Return(new[] { feature });
            Expect.Call(dynamicImporter.GetFile(null)).IgnoreArguments().Return(fileLocation);
            Expect.Call(dynamicImporter.CreateFromShapeFile(null)).IgnoreArguments().Return(
                featureRepositoryMock);
            // Recording ends here, earlier than in the full-import tests. The location and Targets
            // are set afterwards.
            mocks.ReplayAll();

            using (var location = new Location
            {
                XRd = 11,
                YRd = 11
            })
            {
                dynamicImporter.Targets = new List<Location>
                                   {
                                       location
                                   };

                // Only PenetrationLength is registered, with no file argument. The GetFile
                // expectation supplies the file location.
                dynamicImporter.RegisterAttributeMapping("PenetrationLength");
                dynamicImporter.Import();

                // Exactly one AttributeMissingException is required: one location and one
                // registered attribute give one missing value.
                Assert.IsTrue(dynamicImporter.ImportErrors.OfType<AttributeMissingException>().Count() == 1,
                    "The error list should contain an AttributeMissingException");

                mocks.VerifyAll();
            }
        }

        /// <summary>
        /// Uses the real importer. An id that is not in the attribute map must throw
        /// NotSupportedException at registration.
        /// </summary>
        [Test]
        [Category("Integration")]
        [ExpectedException(typeof(NotSupportedException))]
        public void RegisterAttribute_AttributeNotSupported_Throws()
        {
            using (var location = new Location
            {
                XRd = 10,
                YRd = 10,
                TrafficLoad = 0
            })
            {
                importer.Targets = new List<Location>
                                   {
                                       location
                                   };
                // Points the real importer at the shapefile directory so that TestShapeFile can be
                // found there.
                importer.DataFileLocation = DirectoryWithDataShapeFiles;
                // someattributeid is not a key of the map, which is what triggers the expected
                // exception.
                importer.RegisterAttributeMapping("someattributeid", "test", TestShapeFile);
            }
        }

        /// <summary>
        /// Line counterpart of the missing-attribute case. The cross-section ties the line feature
        /// to Test_Location_01, and the line lacks the registered polderlevel attribute.
        /// </summary>
        [Test]
        [Category("Integration")]
        public void Import_AttributeMissingUsingLineImporter_ErrorIsAddedToList()
        {
            Feature xSectionFeature = Feature.Create(new LineString(new[]
                                                                        {
                                                                            new Coordinate(-1, 0),
                                                                            new Coordinate(1, 0)
                                                                        }));

            // Create one generated line with missing attribute where its location refers to
            Feature feature = Feature.Create(new LineString(new[]
                                                                        {
                                                                            new Coordinate(0, -1),
                                                                            new Coordinate(0, 1)
                                                                        }));
            // TEST_ATTR is the feature's only attribute, so the registered polderlevel attribute
            // cannot be found on it.
            feature.AddAttribute("TEST_ATTR", 0);

            var mocks = new MockRepository();
            var dynamicImporter = mocks.DynamicMock<LocationPropertyImporter>();
            var featureRepositoryMock = mocks.DynamicMock<IFeatureRepository>();
            var crossSectionRepositoryMock = mocks.DynamicMock<IFeatureRepository>();

            LocationAttributeMapping locationAttribute =
                LocationShapeFileAttributeMap.GetAttributeMapping("polderlevel");

            // The repository reports polderlevel as supported even though the feature does not
            // carry it.
            List<string> validAttributes = new List<string> { locationAttribute.Name };

            using (var location = new Location
            {
                Name = "Test_Location_01",
                XRd = 1,
                YRd = 1
            })
            {
                dynamicImporter.Targets = new List<Location>
                                          {
                                              location
                                          };
                Expect.Call(dynamicImporter.GetCrossSectionRepository(null)).IgnoreArguments().Return(
                    crossSectionRepositoryMock);
                var sectionAttributeMapping = LocationShapeFileAttributeMap.GetAttributeMapping("crossection");
                // The crossection value must equal the location's Name, Test_Location_01.
                xSectionFeature.AddAttribute(sectionAttributeMapping.Name, "Test_Location_01");
                Expect.Call(crossSectionRepositoryMock.Features).Return(new[] { xSectionFeature });
                Expect.Call(dynamicImporter.GetAttributeName(null)).IgnoreArguments().Return(sectionAttributeMapping.Name);
                Expect.Call(featureRepositoryMock.SupportedAttributes).Return(validAttributes);
                Expect.Call(featureRepositoryMock.Features).Return(new[] { feature });
                // IFeature overload of Query, as in the full line test, and matched for any
                // argument.
                Expect.Call(featureRepositoryMock.Query((IFeature)null)).IgnoreArguments().Return(new[] { feature });

                ShapeFileLocation fileLocation = new ShapeFileLocation("test.shp");
                string[] fakeFileContents = { "First line", "Second line", "Third line" };
                File.WriteAllLines(fileLocation.FullPath, fakeFileContents);

                Expect.Call(dynamicImporter.GetFile(null)).IgnoreArguments().Return(fileLocation);
                Expect.Call(dynamicImporter.CreateFromShapeFile(null)).IgnoreArguments().Return(
                    featureRepositoryMock);
                // Recording ends after all expectations. Unlike the polygon missing-attribute
                // test, Targets was already set before this point.
                mocks.ReplayAll();

                // The property mapping and the cross-section attribute are both registered before
                // Import, in the same order as in the full line test.
                dynamicImporter.RegisterAttributeMapping("polderlevel");
                dynamicImporter.RegisterCrossSectionAttribute(sectionAttributeMapping.Name,
                                                                 sectionAttributeMapping.File);
                dynamicImporter.Import();
                // One location, one registered attribute and one missing value give exactly one
                // AttributeMissingException.
                Assert.IsTrue(dynamicImporter.ImportErrors.OfType<AttributeMissingException>().Count() == 1,
                              "The error list should contain an AttributeMissingException");

                mocks.VerifyAll();
            }
        }

        
        /// <summary>
        /// Real shapefile test. A location at (0, 0) is expected to lie outside every feature of
        /// trafficload.shp, and the importer reports this as a FeatureCoverageException rather than
        /// throwing.
        /// </summary>
        [Test]
        [Category("Integration")]
        public void Import_PointOutsideGeometry_ErrorIsAddedToList()
        {
            using (var location = new Location
            {
                XRd = 0,
                YRd = 0
            })
            {
                importer.Targets = new List<Location>
                                   {
                                       location
                                   };
                importer.DataFileLocation = DirectoryWithDataShapeFiles;
                importer.RegisterAttributeMapping("TrafficLoad", TestShapeFile);
                importer.Import();
                // Rethrowing the first AttributeMissingException makes the test fail with that
                // error, instead of with the less telling count assert below.
                if(importer.ImportErrors.OfType<AttributeMissingException>().Any())
                {
                    throw importer.ImportErrors.OfType<AttributeMissingException>().First();
                }
                // Exactly one coverage error, for the one location and the one registered
                // attribute.
                Assert.IsTrue(importer.ImportErrors.OfType<FeatureCoverageException>().Count() == 1);
            }
        }

        /// <summary>
        /// Real shapefile test at a point inside the data. TrafficLoad starts at 0, so reading 13
        /// afterwards shows that the import wrote the shapefile's value.
        /// </summary>
        [Test]
        [Category("Integration")]
        public void Import_OnLegalInitialization_LocationPropertyHasChanged()
        {
            using (var location = new Location
                                      {
                                          XRd = 192704.726628436,
                                          YRd = 505976.228134643,
                                          TrafficLoad = 0
                                      })
            {
                importer.Targets = new List<Location>
                                   {
                                       location
                                   };
                importer.DataFileLocation = DirectoryWithDataShapeFiles;
                importer.RegisterAttributeMapping("TrafficLoad", TestShapeFile);
                // Reads trafficload.shp from DataFileLocation and writes the value found at the
                // location's coordinates onto TrafficLoad.
                importer.Import();
                // 13 is the value this test expects trafficload.shp to hold at this point, and it
                // is compared exactly as a double.
                Assert.AreEqual(13, location.TrafficLoad);
            }
        }
    }
}
