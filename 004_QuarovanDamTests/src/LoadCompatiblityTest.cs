/*
 * Integration tests that load stored project files written by several older program versions and
 * check that the loaded data matches fixed expected values. One expected Location is built by
 * CreateLanvotraTplHempolder100 and checked against each loaded copy in three steps.
 * CompareSegments walks the segment's soil profiles layer by layer, the CompareLogic set up in
 * Initialize compares the location's own members while skipping the listed geometry and soil
 * members, and CheckHempolderSurfaceline checks the surface line. Other tests check that scenario
 * PL-line values repeat those of their location, that the global and local surface lines are
 * separate objects with the same characteristic points, and that a save and reload round trip
 * keeps the expected values. Initialize runs before every test, so each test starts with a newly
 * configured comparer.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Probabilistic;
using KellermanSoftware.CompareNetObjects;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// NUnit fixture whose only instance state is the comparer below; every test builds its own
    /// expected location and loads its own project.
    /// </summary>
    [TestFixture]
    public class LoadCompatiblityTest
    {
        /// <summary>
        /// Deep comparer shared by the three versioned load tests and the save/reload test; it is
        /// replaced in Initialize before each test, so settings never carry over from one test to
        /// the next.
        /// </summary>
        private CompareLogic compare;
        
        /// <summary>
        /// Runs before every test in the fixture, which is why the tests can use the comparer
        /// without setting it up themselves.
        /// </summary>
        [SetUp]
        public void Initialize()
        {
            // A fresh instance per test so earlier comparisons leave no state behind.
            compare = new CompareLogic();
            // Lets one comparison collect up to 100 differences, so DifferencesString in the
            // failing assertion lists many mismatches at once instead of stopping at the first.
            compare.Config.MaxDifferences = 100;
            // Only the location's own members are compared; child objects are not descended into,
            // which is why the soil profiles under Segment are checked separately by
            // CompareSegments.
            compare.Config.CompareChildren = false;
            // Members with these names are skipped wherever they occur. The surface line is
            // checked on its own in CheckHempolderSurfaceline and the 1D layers in
            // CompareSoilProfiles, so these exclusions do not leave those parts unchecked in the
            // versioned load tests.
            compare.Config.MembersToIgnore = new List<string>
                {
                    "SheetPilePoint", 
                    "SheetPilePointX", 
                    "SheetPilePointY", 
                    "SheetPilePointZ", 
                    "LocalXZSheetPilePoint",
                    "SoilbaseDB", 
                    "SurfaceLine", 
                    "LocalXZSurfaceLine", 
                    "SoilLayer1D", 
                    "SoildatabaseName",
                    "SoilList", 
                    "MapForSoilGeometries2D"
                };
        }

        /// <summary>
        /// Create an expected Location instanceof the TPL_Hempolder 100-location
        /// </summary>
        private Location CreateLanvotraTplHempolder100()
        {
            // Expected values for location TPL_Hempolder_0100 as stored in the LANVOTRA project
            // files. Every versioned load test and the save/reload test must produce exactly these
            // values, so changing one field here changes what all of them accept.
            var location = new Location
                {
                    AreLocalXZObjectsCreated = true,
                    DamType = DamType.Waterboard,
                    Name = "TPL_Hempolder_0100",
                    DikeRingId = "TPL_Hempolder",
                    Description = "",
                    XRd = 111232.178664511,
                    YRd = 507197.06382921,
                    SegmentId = "234",
                    DredgingDepth = -1.59999995232,
                    PolderLevel = -1.29999995232,
                    PolderLevelLow = -1.39999997616,
                    HeadPL2 = -1.3,
                    HeadPl3 = -1.6,
                    HeadPl4 = null,
                    GrassQuality = 1,
                    Direction = 1,
                    XSoilGeometry2DOrigin = 0,
                    DikeMaterialType = SoilType.Clay,
                    DikeEmbankmentMaterial = "LANVOTRA1_Bfg",
                    ShoulderEmbankmentMaterial = "LANVOTRA1_Bfl",
                    DampingFactorPL3 = 0,
                    DampingFactorPL4 = 0,
                    SheetPilePointX = -151610.123065615,
                    SheetPilePointY = 0,
                    SheetPilePointZ = 0,
                    SheetPileLength = 2.19999990464,
                    RwBankProtectionBottomLevel = 0,
                    IsUseOriginalPLLineAssignments = false,
                    PenetrationLength = 0,
                    TrafficLoad = 5,
                    PLLineCreationMethod = default(PLLineCreationMethod),
                    PlLineOffsetBelowDikeTopAtRiver = 0,
                    PlLineOffsetBelowDikeTopAtPolder = 0,
                    PlLineOffsetBelowShoulderBaseInside = 0.25,
                    PlLineOffsetBelowDikeToeAtPolder = 0,
                    PLLineOffsetDryBelowDikeTopAtRiver = 1.5,
                    PLLineOffsetDryBelowDikeTopAtPolder = 1.5,
                    PLLineOffsetDryBelowShoulderBaseInside = 1.5,
                    PLLineOffsetDryBelowDikeToeAtPolder = 0,
                    StabilityShoulderGrowSlope = 0.333333333333333,
                    StabilityShoulderGrowDeltaX = 2,
                    StabilitySlopeAdaptionDeltaX = 2,
                    BoezemLevelTp = -0.15,
                    BoezemLevelHbp = -0.5,
                    BoezemLevelLbp = -0.3,
                    MinimalCircleDepth = 1.5,
                    LevelReductionInside = 0.5,
                    LevelReductionOutside = 0.6,
                    LayerHeightDistribution = default(DistributionType),
                    LayerHeightDeviation = 0,
                    DistanceToEntryPoint = 0,
                    DetrimentFactor = 1,
                    StabilityZoneType = default(MStabZonesType),
                    DikeTableHeight = 0,
                    ModelFactors = new ModelFactors
                        {
                            RequiredProbabilityOfFailureStabilityInnerslope = 1.0E-08,
                            RequiredProbabilityOfFailureStabilityOuterslope = 1.0E-08,
                            UpliftCriterionPiping = 1.2,
                            UpliftCriterionStability = 1.2,
                        },
                    SheetPilePoint = new GeometryPoint
                        {
                            X = -151610.123065615,
                            Y = 0,
                            Z = 0
                        },
                    LocalXZSheetPilePoint = new GeometryPoint
                        {
                            X = -151610.123065615,
                            Y = 0,
                            Z = 0
                        },
                    Segment = new Segment
                        {
                            Name = "234",
                        }
                };

            // First of four 1D profiles on the segment. All four share bottom level -29, and their
            // layers are listed with the second constructor argument falling from 30 down to -24;
            // only the two lowest layers are marked as aquifers.
            var expectedSoilProfile1D = new SoilProfile1D
                {
                    Name = "Segment_234_1D1",
                    BottomLevel = -29,
                    Layers =
                        {
                            new SoilLayer1D(new Soil {Name = "LANVOTRA1_kade"}, 30) {IsAquifer = false},
                            new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfo"}, -1) {IsAquifer = false},
                            new SoilLayer1D(new Soil {Name = "LANVOTRA1_Ppp"}, -1.5) {IsAquifer = false},
                            new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfg"}, -4) {IsAquifer = false},
                            new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tcs"}, -5.5) {IsAquifer = true},
                            new SoilLayer1D(new Soil {Name = "LANVOTRA1_Bss"}, -24) {IsAquifer = true},
                        }
                };
            // Registers the profile for StabilityInside with 0 as the second argument; the actual
            // probability is assigned on the next line.
            location.Segment.AddSoilProfileProbability(expectedSoilProfile1D, 0, FailureMechanismSystemType.StabilityInside);
            // Index 0 because this is the first profile added, so the indices 0 to 3 follow the
            // order of the four Add calls. The four probabilities 69.3 + 0.7 + 29.7 + 0.3 add up
            // to 100.
            location.Segment.SoilProfileProbabilities[0].Probability = 69.3;

            // Differs from the first profile by an extra non-aquifer Tcc layer at -5.5, which
            // pushes the Tcs aquifer down to -12.5 and gives seven layers instead of six.
            expectedSoilProfile1D = new SoilProfile1D
            {
                Name = "Segment_234_1D2",
                BottomLevel = -29,
                Layers =
                    {
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_kade"}, 30) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfo"}, -1) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Ppp"}, -1.5) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfg"}, -4) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tcc"}, -5.5) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tcs"}, -12.5) {IsAquifer = true},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Bss"}, -24) {IsAquifer = true}
                    }
            };
            // Second profile added, so it is read back at index 1 on the next line.
            location.Segment.AddSoilProfileProbability(expectedSoilProfile1D, 0, FailureMechanismSystemType.StabilityInside);
            // Assigned by index, so this value belongs to the profile just added only while the
            // Add calls keep their order.
            location.Segment.SoilProfileProbabilities[1].Probability = 0.7;


            // Same six layers as the first profile, except that the Tcs aquifer starts at -7
            // instead of -5.5.
            expectedSoilProfile1D = new SoilProfile1D
            {
                Name = "Segment_234_1D3",
                BottomLevel = -29,
                Layers =
                    {
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_kade"}, 30) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfo"}, -1) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Ppp"}, -1.5) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfg"}, -4) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tcs"}, -7) {IsAquifer = true},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Bss"}, -24) {IsAquifer = true}
                    }
            };
            // Third profile added; its probability is set at index 2 below.
            location.Segment.AddSoilProfileProbability(expectedSoilProfile1D, 0, FailureMechanismSystemType.StabilityInside);
            // Together with 69.3 and 0.7 this brings the running total to 99.7.
            location.Segment.SoilProfileProbabilities[2].Probability = 29.7;

            // Like the second profile but with Tcc at -7 and Tcs at -14, giving seven layers
            // again.
            expectedSoilProfile1D = new SoilProfile1D
            {
                Name = "Segment_234_1D4",
                BottomLevel = -29,
                Layers =
                    {
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_kade"}, 30) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfo"}, -1) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Ppp"}, -1.5) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tfg"}, -4) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tcc"}, -7) {IsAquifer = false},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Tcs"}, -14) {IsAquifer = true},
                        new SoilLayer1D(new Soil {Name = "LANVOTRA1_Bss"}, -24) {IsAquifer = true}
                    }
            };
            // Fourth and last profile; CompareSegments will expect the loaded segment to hold
            // profiles in this same order.
            location.Segment.AddSoilProfileProbability(expectedSoilProfile1D, 0, FailureMechanismSystemType.StabilityInside);
            // Index 3; the 0.3 brings the sum of the four probabilities to 100.
            location.Segment.SoilProfileProbabilities[3].Probability = 0.3;

            // The caller owns the returned location and disposes it through its using block.
            return location;
        }

        /// <summary>
        /// Compares the 1D soil profiles.
        /// </summary>
        /// <param name="expectedSoilProfile1D">The expected soil profile1 d.</param>
        /// <param name="actualSoilProfile1D">The actual soil profile1 d.</param>
        private void CompareSoilProfiles(SoilProfile1D expectedSoilProfile1D, SoilProfile1D actualSoilProfile1D)
        {
            // Layer counts are compared first, so a profile with missing or extra layers fails
            // with both counts shown before the index loop runs.
            var nrOfLayersExpected = expectedSoilProfile1D.Layers.Count;
            var nrOfLayersActual = actualSoilProfile1D.Layers.Count;
            // When this passes, indices 0 to count - 1 exist in both lists, so the loop below
            // cannot run past the actual layers.
            Assert.AreEqual(nrOfLayersExpected, nrOfLayersActual);

            for (var i = 0; i < nrOfLayersExpected; i++)
            {
                // Layers are matched by position, so the expected order must equal the order the
                // loader produces. Only the soil name and the aquifer flag are compared per layer.
                Assert.AreEqual(expectedSoilProfile1D.Layers[i].Soil.Name, actualSoilProfile1D.Layers[i].Soil.Name, 
                    string.Format("Non-matching name in layer {0}", i));
                // The message carries the layer index, so a failure points at the exact layer, for
                // example "Non-matching isAquifer in layer 4".
                Assert.AreEqual(expectedSoilProfile1D.Layers[i].IsAquifer, actualSoilProfile1D.Layers[i].IsAquifer,
                    string.Format("Non-matching isAquifer in layer {0}", i));
            }
        }

        /// <summary>
        /// Make sure the DamEngine is backwards load-compatible:
        /// Check that loading the input from LANVOTRA's TPL_Hempolder model from DAM 1-3-3-1 yields the correct result.
        /// </summary>
        [Test]
        [Category("Integration")]
        public void CanLoadVersion_1_3_3_1()
        {
            // The path is resolved against the current working directory. Both the loaded project
            // and the expected location are disposable and are released when the block ends.
            using (var projectData = Quarovan.Dam.TestHelper.ProjectLoader.LoadProjectData(@"..\..\..\data\Dam\Versions\V 1.3.3.1\LANVOTRA\TPL_Hempolder.damx"))
            using (var expectedLocation = CreateLanvotraTplHempolder100())
            {
                // The expected soil file name is the project's folder and base name with
                // "0.soilmaterials.mdb" appended, a pattern the other versioned tests repeat with
                // their own folder.
                expectedLocation.SoildatabaseName = @"..\..\..\data\Dam\Versions\V 1.3.3.1\LANVOTRA\TPL_Hempolder0.soilmaterials.mdb";

                // Single throws when no location, or more than one, carries this name, so a
                // missing or duplicated location fails the test here.
                var actualLocation = projectData.Locations.Single(s => s.Name == "TPL_Hempolder_0100");
            
                // Soil profiles are checked before the generic comparison because the comparer
                // does not descend into the segment's children.
                CompareSegments(expectedLocation, actualLocation);
                
                // Compares the location's own members, apart from the names in MembersToIgnore.
                var comparison = compare.Compare(expectedLocation, actualLocation);
                // Zero differences are required; on failure the message lists each differing
                // member, up to 100.
                Assert.AreEqual(0, comparison.Differences.Count, comparison.DifferencesString);

                // The surface line is checked last with its own assertions, since the comparer
                // skips it.
                CheckHempolderSurfaceline(actualLocation);
            }
        }

        /// <summary>
        /// Shared by the three versioned load tests. It checks that the surface line exists,
        /// carries the location's name, has a dike, and puts DikeTopAtRiver within 0.001 of fixed X
        /// and Y values.
        /// </summary>
        private static void CheckHempolderSurfaceline(Location actualLocation)
        {
            // Fails early with a clear message instead of a null reference in the following
            // checks.
            Assert.NotNull(actualLocation.SurfaceLine2);
            Assert.AreEqual("TPL_Hempolder_0100", actualLocation.SurfaceLine2.Name);
            // Requires characteristic points to be tied to points of the geometry.
            Assert.AreEqual(true, actualLocation.SurfaceLine2.CharacteristicPoints.GeometryMustContainPoint);
            Assert.AreEqual(true, actualLocation.SurfaceLine2.HasDike());

            // FirstOrDefault yields null when the line has no DikeTopAtRiver point, which the next
            // assertion turns into a test failure.
            var dikelPoint = actualLocation.SurfaceLine2.CharacteristicPoints.FirstOrDefault(p => p.CharacteristicPointType == CharacteristicPointType.DikeTopAtRiver);
            Assert.NotNull(dikelPoint);
            // Tolerance 0.001 on both coordinates; any loader change that moves the point by more
            // than that fails all three versioned tests.
            Assert.AreEqual(111222.28, dikelPoint.X, 0.001);
            Assert.AreEqual(507206.24, dikelPoint.Y, 0.001);
        }

        /// <summary>
        /// Compares the segments.
        /// </summary>
        /// <param name="expectedLocation">The expected location.</param>
        /// <param name="actualLocation">The actual location.</param>
        private void CompareSegments(Location expectedLocation, Location actualLocation)
        {
            // The loop bound is the expected count, and the actual list is read at the same
            // positions, so it must hold at least as many entries in the same order.
            for (var i = 0; i < expectedLocation.Segment.SoilProfileProbabilities.Count; i++)
            {
                // Each pair of profiles is compared layer by layer; profile probabilities and
                // levels are not part of this check.
                CompareSoilProfiles(expectedLocation.Segment.SoilProfileProbabilities[i].SoilProfile, 
                    actualLocation.Segment.SoilProfileProbabilities[i].SoilProfile);
            }
        }

        /// <summary>
        /// Checks if we can load DAM2.0 input with respect to the scenario parameters for the PL-line computation
        /// </summary>
        [Category("Integration")]
        [Test]
        public void CanLoadVersion_1_5_1_7_ScenariosPLLineParameters()
        {
            // Loads the tutorial project and checks, for every scenario, that its PL-line
            // parameters repeat the values held on its location.
            using (var projectData = Quarovan.Dam.TestHelper.ProjectLoader.LoadProjectData(@"..\..\..\data\Dam\Versions\V 1.5.1.7\Tutorial Design\DAM Tutorial Design (Old 1.5.1.7).damx"))
            {
                // All locations in the project are visited, not one named location as in the other
                // load tests.
                foreach (var location in projectData.Locations)
                {
                    // All assertions sit inside the scenario loop, so a location with no scenarios
                    // gets no checks, the surface line checks included.
                    foreach (var scenario in location.Scenarios)
                    {
                        // Nullable location values are compared only when set. If the location has
                        // a value and the scenario does not, reading scenario .Value throws
                        // InvalidOperationException and fails the test.
                        if (location.UsePlLineOffsetBelowDikeCrestMiddle != null)
                        {
                            // A flag value, so it is compared exactly with no tolerance.
                            Assert.AreEqual(location.UsePlLineOffsetBelowDikeCrestMiddle.Value, scenario.UsePlLineOffsetBelowDikeCrestMiddle.Value);
                        }
                        if (location.PlLineOffsetBelowDikeCrestMiddle != null)
                        {
                            // Numeric offsets use a tolerance of 0.001.
                            Assert.AreEqual(location.PlLineOffsetBelowDikeCrestMiddle.Value, scenario.PlLineOffsetBelowDikeCrestMiddle.Value, 0.001);
                        }
                        // These four offsets are not guarded by null checks, so they are compared
                        // for every scenario with a tolerance of 0.001.
                        Assert.AreEqual(location.PlLineOffsetBelowDikeToeAtPolder, scenario.PlLineOffsetBelowDikeToeAtPolder, 0.001);
                        Assert.AreEqual(location.PlLineOffsetBelowDikeTopAtPolder, scenario.PlLineOffsetBelowDikeTopAtPolder, 0.001);
                        Assert.AreEqual(location.PlLineOffsetBelowDikeTopAtRiver, scenario.PlLineOffsetBelowDikeTopAtRiver, 0.001);
                        Assert.AreEqual(location.PlLineOffsetBelowShoulderBaseInside, scenario.PlLineOffsetBelowShoulderBaseInside, 0.001);
                        // Same guarded pattern as above: compared only when the location carries a
                        // value.
                        if (location.UsePlLineOffsetFactorBelowShoulderCrest != null)
                        {
                            Assert.AreEqual(location.UsePlLineOffsetFactorBelowShoulderCrest.Value, scenario.UsePlLineOffsetFactorBelowShoulderCrest.Value);
                        }
                        if (location.PlLineOffsetFactorBelowShoulderCrest != null)
                        {
                            Assert.AreEqual(location.PlLineOffsetFactorBelowShoulderCrest.Value, scenario.PlLineOffsetFactorBelowShoulderCrest.Value, 0.001);
                        }
                        // Heads follow the same rule; a scenario must match its location within
                        // 0.001 whenever the location sets one.
                        if (location.HeadPl3 != null)
                        {
                            Assert.AreEqual(location.HeadPl3.Value, scenario.HeadPl3.Value, 0.001);
                        }
                        if (location.HeadPl4 != null)
                        {
                            Assert.AreEqual(location.HeadPl4.Value, scenario.HeadPl4.Value, 0.001);
                        }

                        // These depend only on the location, yet they repeat once per scenario
                        // because they sit inside the scenario loop.
                        Assert.NotNull(location.SurfaceLine2);
                        // Each surface line must carry the name of the location it belongs to.
                        Assert.AreEqual(location.Name, location.SurfaceLine2.Name);
                        Assert.AreEqual(true, location.SurfaceLine2.CharacteristicPoints.GeometryMustContainPoint);
                        Assert.AreEqual(true, location.SurfaceLine2.HasDike());
                    }
                }
            }
        }

        /// <summary>
        /// Check that we can load Dam 1.5.2.1 input
        /// </summary>
        [Test]
        [Category("Integration")]
        public void CanLoadVersion_1_5_2_1()
        {
            using (var projectData = Quarovan.Dam.TestHelper.ProjectLoader.LoadProjectData(@"..\..\..\data\Dam\Versions\V 1.5.2.1\LANVOTRA\TPL_Hempolder.damx"))
            using (var expectedLocation = CreateLanvotraTplHempolder100())
            {
                expectedLocation.SoildatabaseName = @"..\..\..\data\Dam\Versions\V 1.5.2.1\LANVOTRA\TPL_Hempolder0.soilmaterials.mdb";

                // Throws unless exactly one location carries this name.
                var actualLocation = projectData.Locations.Single(s => s.Name == "TPL_Hempolder_0100");
            
                // Profiles first, because the comparer skips the segment's children.
                CompareSegments(expectedLocation, actualLocation);
                
                // The comparison runs with the same ignore list as in the other load tests.
                var comparison = compare.Compare(expectedLocation, actualLocation);
                // Zero differences are required, as for the other versions.
                Assert.AreEqual(0, comparison.Differences.Count, comparison.DifferencesString);

                // The same fixed DikeTopAtRiver coordinates must come out of this version too.
                CheckHempolderSurfaceline(actualLocation);
            }
        }

        /// <summary>
        /// Check that we can load Dam 14.1.1.14 input
        /// </summary>
        [Test]
        [Category("Integration")]
        public void CanLoadVersion_14_1_1_14()
        {
            using (var projectData = Quarovan.Dam.TestHelper.ProjectLoader.LoadProjectData(@"..\..\..\data\Dam\Versions\V 14.1.1.14\LANVOTRA\TPL_Hempolder.damx"))
            using (var expectedLocation = CreateLanvotraTplHempolder100())
            {
                expectedLocation.SoildatabaseName = @"..\..\..\data\Dam\Versions\V 14.1.1.14\LANVOTRA\TPL_Hempolder0.soilmaterials.mdb";

                // Throws unless exactly one location carries this name.
                var actualLocation = projectData.Locations.Single(s => s.Name == "TPL_Hempolder_0100");
            
                // Profiles first, because the comparer skips the segment's children.
                CompareSegments(expectedLocation, actualLocation);
                
                // The comparison runs with the same ignore list as in the other load tests.
                var comparison = compare.Compare(expectedLocation, actualLocation);
                // Zero differences are required, as for the other versions.
                Assert.AreEqual(0, comparison.Differences.Count, comparison.DifferencesString);

                // The same fixed DikeTopAtRiver coordinates must come out of this version as well.
                CheckHempolderSurfaceline(actualLocation);
            }
        }

        /// <summary>
        /// Check that we can load surfaceline data from Dam 14.1.1.14 input
        /// </summary>
        [Test]
        [Category("Integration")]
        public void CanLoadVersion_14_1_1_14_SurfaceLine()
        {
            using (var projectData = Quarovan.Dam.TestHelper.ProjectLoader.LoadProjectData(@"..\..\..\data\Dam\Versions\V 14.1.1.14\LANVOTRA\TPL_Hempolder.damx"))
            {
                // The project must hold exactly one dike, so Dikes[0] below is that dike.
                Assert.AreEqual(1, projectData.WaterBoard.Dikes.Count);
                var dike = projectData.WaterBoard.Dikes[0];
                // Each of the 43 locations has a surface line of its own on the dike.
                Assert.AreEqual(43, dike.Locations.Count);
                Assert.AreEqual(43, dike.SurfaceLines2.Count);

                // The first location and the first surface line are taken as a pair; the AreSame
                // check below confirms that they belong together.
                var location = dike.Locations[0];                
                SurfaceLine2 globalSurfaceLine = dike.SurfaceLines2[0];
                // The local XZ copy of the surface line, which the assertions below check
                // separately from the global one.
                SurfaceLine2 localSurfaceLine = location.LocalXZSurfaceLine2;
                // The local line must be a separate object, while the global line is shared by
                // reference with the location.
                Assert.AreNotSame(globalSurfaceLine, localSurfaceLine);
                Assert.AreSame(globalSurfaceLine, location.SurfaceLine2);
                Assert.AreEqual(globalSurfaceLine.Name, location.SurfaceLine2.Name);

                // No point of the local line may appear in the global line's point list; NUnit
                // checks this with its own equality rules.
                foreach (var geometryPoint in localSurfaceLine.Geometry.Points)
                {
                    CollectionAssert.DoesNotContain(globalSurfaceLine.Geometry.Points, geometryPoint, "No reference should be shared between these two surfacelines.");
                }
                // The same rule applied to the local line's characteristic points.
                foreach (var characteristicPoint in localSurfaceLine.CharacteristicPoints)
                {
                    CollectionAssert.DoesNotContain(globalSurfaceLine.Geometry.Points, characteristicPoint, "No reference should be shared bewteen these two surfacelines.");
                }

                //object check on properties
                Assert.AreEqual(0, localSurfaceLine.Geometry.LatitudeAngle);
                // Offset must stay 0 on the local line.
                Assert.AreEqual(0, localSurfaceLine.Geometry.Offset);
                // Uses the fully qualified enum name because DikeSideType is nested under
                // GeotechnicalGeometry.
                Assert.AreEqual(Quarovan.Geotechnics.GeotechnicalGeometry.DikeSideType.Left, localSurfaceLine.Geometry.LeftDikeSideType);
                // FromTime and UntilTime must both equal the same fixed moment.
                Assert.AreEqual(new System.DateTime(2000, 1, 1), localSurfaceLine.Geometry.FromTime);
                Assert.AreEqual(new System.DateTime(2000, 1, 1), localSurfaceLine.Geometry.UntilTime);
                // The first location's line is named 0010, not 0100 as in the other tests.
                Assert.AreEqual("TPL_Hempolder_0010", localSurfaceLine.Name);
                // OriginalXy must be the origin on the local line.
                Assert.AreEqual(0, localSurfaceLine.Geometry.OriginalXy.X);
                Assert.AreEqual(0, localSurfaceLine.Geometry.OriginalXy.Y);

                //object check Characteristic Points
                Assert.AreEqual(13, localSurfaceLine.CharacteristicPoints.Count(cp => CharacteristicPointType.None != cp.CharacteristicPointType));

                // 129 points, so valid indices run from 0 to 128; the first and last are the
                // outside and inside surface levels.
                Assert.AreEqual(129, localSurfaceLine.Geometry.Points.Count);
                // AreSame requires each characteristic point to resolve to the very point object
                // stored in the geometry, not to a copy with equal values.
                Assert.AreSame(localSurfaceLine.Geometry.Points[0], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside));
                // Point 16 is checked as DikeTopAtRiver here and as DitchDikeSide on the next
                // line, so one geometry point carries two characteristic types.
                Assert.AreSame(localSurfaceLine.Geometry.Points[16], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver));
                Assert.AreSame(localSurfaceLine.Geometry.Points[16], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide));
                Assert.AreSame(localSurfaceLine.Geometry.Points[25], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside));
                // These types are parsed from their names at run time, so a missing enum name
                // throws ArgumentException when the test runs instead of failing to compile.
                Assert.AreSame(localSurfaceLine.Geometry.Points[22], localSurfaceLine.CharacteristicPoints.GetGeometryPoint((CharacteristicPointType) System.Enum.Parse(typeof(CharacteristicPointType), "PlLine3OffsetPoint")));
                Assert.AreSame(localSurfaceLine.Geometry.Points[28], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside));
                Assert.AreSame(localSurfaceLine.Geometry.Points[29], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide));
                Assert.AreSame(localSurfaceLine.Geometry.Points[37], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide));
                // Points 40 to 43 carry four different types in a row: PlLine1EndPoint,
                // DitchPolderSide, PlLine2EndPoint and DikeToeAtPolder.
                Assert.AreSame(localSurfaceLine.Geometry.Points[40], localSurfaceLine.CharacteristicPoints.GetGeometryPoint((CharacteristicPointType) System.Enum.Parse(typeof(CharacteristicPointType), "PlLine1EndPoint")));
                Assert.AreSame(localSurfaceLine.Geometry.Points[41], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide));
                Assert.AreSame(localSurfaceLine.Geometry.Points[42], localSurfaceLine.CharacteristicPoints.GetGeometryPoint((CharacteristicPointType) System.Enum.Parse(typeof(CharacteristicPointType), "PlLine2EndPoint")));
                Assert.AreSame(localSurfaceLine.Geometry.Points[43], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder));
                // The last point, index 128, must be the inside surface level.
                Assert.AreSame(localSurfaceLine.Geometry.Points[128], localSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside));

                //object check on geometry points
                foreach (var geometryPoint in localSurfaceLine.Geometry.Points)
                {
                    // Every local point lies at Y = 0, so the line lives in the XZ plane.
                    Assert.AreEqual(0, geometryPoint.Y);
                    // Every point must have a single space as its name and an empty description.
                    Assert.AreEqual(" ", geometryPoint.Name);
                    Assert.AreEqual("", geometryPoint.Description);
                }

                // Point 22 is the PlLine3OffsetPoint from above; X is checked within 0.001, and Z
                // must be exactly 0.
                Assert.AreEqual(39.056, localSurfaceLine.Geometry.Points[22].X,0.001);
                Assert.AreEqual(0d, localSurfaceLine.Geometry.Points[22].Z);
                // Point 42 is the PlLine2EndPoint; its Z of -2.1 is compared exactly, with no
                // tolerance.
                Assert.AreEqual(48.5778, localSurfaceLine.Geometry.Points[42].X, 0.001);
                Assert.AreEqual(-2.1, localSurfaceLine.Geometry.Points[42].Z);
                // Point 127 has Z -1.18 in both lines, while X is 130.0578 here and 110713.35 in
                // the global line, so the local copy keeps the height but has its own horizontal
                // value.
                Assert.AreEqual(130.0578, localSurfaceLine.Geometry.Points[127].X, 0.001);
                Assert.AreEqual(-1.18, localSurfaceLine.Geometry.Points[127].Z);
                
                //object check on properties
                Assert.AreEqual(0, globalSurfaceLine.Geometry.LatitudeAngle);
                // The global line must match the local line on each of these properties.
                Assert.AreEqual(0, globalSurfaceLine.Geometry.Offset);
                // The global line also has Left as its left dike side.
                Assert.AreEqual(Quarovan.Geotechnics.GeotechnicalGeometry.DikeSideType.Left, globalSurfaceLine.Geometry.LeftDikeSideType);
                Assert.AreEqual(new System.DateTime(2000, 1, 1), globalSurfaceLine.Geometry.FromTime);
                Assert.AreEqual(new System.DateTime(2000, 1, 1), globalSurfaceLine.Geometry.UntilTime);
                // The global line carries the same name as the local copy.
                Assert.AreEqual("TPL_Hempolder_0010", globalSurfaceLine.Name);
                // OriginalXy must be the origin on the global line as well.
                Assert.AreEqual(0, globalSurfaceLine.Geometry.OriginalXy.X);
                Assert.AreEqual(0, globalSurfaceLine.Geometry.OriginalXy.Y);


                //object check Characteristic Points
                Assert.AreEqual(13, globalSurfaceLine.CharacteristicPoints.Count(cp => CharacteristicPointType.None != cp.CharacteristicPointType));

                // The same 129 points as the local line, with the characteristic types at the same
                // indices.
                Assert.AreEqual(129, globalSurfaceLine.Geometry.Points.Count);
                // On the global line too, each characteristic point must be the same object as the
                // geometry point at that index.
                Assert.AreSame(globalSurfaceLine.Geometry.Points[0], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[16], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[16], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[25], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside));
                // Parsed by name at run time, as on the local line.
                Assert.AreSame(globalSurfaceLine.Geometry.Points[22], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint((CharacteristicPointType) System.Enum.Parse(typeof(CharacteristicPointType), "PlLine3OffsetPoint")));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[28], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[29], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[37], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[40], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint((CharacteristicPointType) System.Enum.Parse(typeof(CharacteristicPointType), "PlLine1EndPoint")));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[41], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[42], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint((CharacteristicPointType) System.Enum.Parse(typeof(CharacteristicPointType), "PlLine2EndPoint")));
                Assert.AreSame(globalSurfaceLine.Geometry.Points[43], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder));
                // The last point, index 128, is again the inside surface level.
                Assert.AreSame(globalSurfaceLine.Geometry.Points[128], globalSurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside));

                //object check on geometry points
                foreach (var geometryPoint in globalSurfaceLine.Geometry.Points)
                {
                    // No Y check here, because the global points keep their own Y values.
                    Assert.AreEqual(" ", geometryPoint.Name);
                    // Descriptions must be empty on the global line as well.
                    Assert.AreEqual("", geometryPoint.Description);
                }

                // X and Y of points 5 and 15 are checked within 1e-6, while point 127 below uses
                // 0.001; all Z values are compared exactly.
                Assert.AreEqual(110615.85, globalSurfaceLine.Geometry.Points[5].X, 1e-6);
                Assert.AreEqual(506911.84, globalSurfaceLine.Geometry.Points[5].Y, 1e-6);
                Assert.AreEqual(-0.19, globalSurfaceLine.Geometry.Points[5].Z);
                // Point 15 sits directly before point 16, the DikeTopAtRiver point.
                Assert.AreEqual(110620.75, globalSurfaceLine.Geometry.Points[15].X, 1e-6);
                Assert.AreEqual(506910.84, globalSurfaceLine.Geometry.Points[15].Y, 1e-6);
                Assert.AreEqual(-0.16, globalSurfaceLine.Geometry.Points[15].Z);
                // The last point before the inside surface level; only its X and Y differ from the
                // local line's point 127.
                Assert.AreEqual(110713.35, globalSurfaceLine.Geometry.Points[127].X, 0.001);
                Assert.AreEqual(506891.99, globalSurfaceLine.Geometry.Points[127].Y, 0.001);
                Assert.AreEqual(-1.18, globalSurfaceLine.Geometry.Points[127].Z);

                // Expects WaterBoardJob to be a CompositeJob whose first child is the dike's job,
                // itself composite, with the first location's job as its first child. Either cast
                // throws InvalidCastException if the job is not composite.
                var waterboardJob = ((CompositeJob)projectData.WaterBoardJob).Jobs[0];
                // The job subjects must be the loaded dike and location objects themselves, not
                // copies.
                Assert.AreSame(dike, waterboardJob.Subject);
                // The first child of the dike's job must point at the first location.
                Assert.AreSame(location, ((CompositeJob)waterboardJob).Jobs[0].Subject);
            }
        }

        /// <summary>
        /// Marked Slow. It writes the saved project next to the working directory and reads it
        /// back.
        /// </summary>
        [Category("Slow")]
        [Test]
        public void CanSaveAndLoadCurrentVersion()
        {
            // source project data
            using (var projectData = Quarovan.Dam.TestHelper.ProjectLoader.LoadProjectData(@"..\..\..\data\Dam\Versions\V 1.3.3.1\LANVOTRA\TPL_Hempolder.damx"))
            {
                // save the project
                DamProject.SaveData(@".\TPL_HempolderCurrent.damx", projectData);

                // read it back
                using (var projectData2 = Quarovan.Dam.TestHelper.ProjectLoader.LoadProjectData(@".\TPL_HempolderCurrent.damx"))
                using (var expectedLocation = CreateLanvotraTplHempolder100())
                {
                    // The expected soil file name follows the saved project's base name with
                    // "0.soilmaterials.mdb" appended, in the same pattern as the loaded versions.
                    expectedLocation.SoildatabaseName = @".\TPL_HempolderCurrent0.soilmaterials.mdb";

                    // Throws unless the reloaded project holds exactly one location with this
                    // name.
                    var actualLocation = projectData2.Locations.Single(s => s.Name == "TPL_Hempolder_0100");
            
                    // Uses the same expected location as the load tests, so saving must keep each
                    // compared member at the values read from the old file.
                    var comparison = compare.Compare(expectedLocation, actualLocation);
                    // On failure the message lists each member that changed during the round trip.
                    Assert.AreEqual(0, comparison.Differences.Count, comparison.DifferencesString);
                }
            }
        }
    }
}
