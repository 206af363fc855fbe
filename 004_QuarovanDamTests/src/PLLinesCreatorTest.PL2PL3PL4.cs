/*
 * Tests how PLLinesCreator builds PL2, PL3 and PL4 lines by expert knowledge for one-dimensional
 * soil profiles. Each test takes a soil profile from FactoryForSoilProfileTests and a surface
 * line, either built from three characteristic points or taken from the tutorial factory. It then
 * sets penetration length, PL2 head, water levels or damping factors on the creator and calls
 * CreatePLLineByExpertKnowledge or CreateAllPLLines. The checks cover whether the line exists,
 * where its points lie, and how the call changed creator.SoilProfile, which the creation call can
 * modify, so layer counts are read before it. Surface lines and locations are disposable and are
 * used only inside using blocks.
 */
using System;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    public partial class PLLinesCreatorTest
    {
        /// <summary>
        /// Clay over sand with no aquifer in between: with a penetration length of 6 and a PL2 head
        /// of 3, a PL2 line is expected to exist.
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDIfNoAquiferLayerInBetween()
        {
            // The geometry starts empty, so the only points on this surface line are the three
            // characteristic points added below, spanning x = 1 to x = 21.
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true },
            })
            {
                var creator = new PLLinesCreator
                {
                    SurfaceLine = surfaceLine
                };
                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandProfile();
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(1, 2));
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(10, 2));
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(21, 2.5));

                // ModelParametersForPLLines is read without being assigned, so the creator
                // supplies its own instance and only the penetration length is changed on it.
                creator.ModelParametersForPLLines.PenetrationLength = 6;
                creator.HeadInPLLine2 = 3;

                var pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);
                Assert.IsTrue(pl2.Exists());
            }
        }

        /// <summary>
        /// A negative penetration length must make the call raise PLLinesCreatorException. No
        /// surface line is assigned here, so any PLLinesCreatorException from the call satisfies
        /// the test, not only one caused by the negative length.
        /// </summary>
        [Test]
        [ExpectedException(typeof(PLLinesCreatorException))]
        public void CreatePL2WithExpertKnowledgeRRDThrowsExceptionIfPenetrationLengthNegative()
        {
            var nDimensionalCreator = new PLLinesCreator
            {
                SoilProfile = FactoryForSoilProfileTests.CreateSimpleProfile(),
                ModelParametersForPLLines = { PenetrationLength = -1 },
                HeadInPLLine2 = 3
            };

            nDimensionalCreator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);
        }

        /// <summary>
        /// With clay, sand, clay, sand and a penetration length of 0, no PL2 is expected. The
        /// profile is also expected to end with four layers, whereas a penetration length of 3 on
        /// the same profile adds one layer in the test further down.
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDWithSandLayerInBetweenAndPenetrationLengthZero()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true },
            })
            {
                var creator = new PLLinesCreator
                {
                    SurfaceLine = surfaceLine
                };
                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(1, 2));
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(10, 2));
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(21, 2.5));

                creator.ModelParametersForPLLines.PenetrationLength = 0;
                creator.HeadInPLLine2 = 3;

                var pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);
                // The layer count is checked after the call, so it asserts that a zero penetration
                // length leaves the profile at four layers.
                Assert.AreEqual(4, creator.SoilProfile.Layers.Count);
                Assert.IsFalse(pl2.Exists());
            }
        }

        /// <summary>
        /// With the same four-layer profile, a penetration length of 6 gives no PL2, while 3 gives
        /// one.
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDWithSandLayerInBetweenAndPenetrationLengthAboveThisSandLayer()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true },
            })
            {
                var creator = new PLLinesCreator
                {
                    SurfaceLine = surfaceLine
                };
                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(1, 2));
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(10, 2));
                creator.SurfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(21, 2.5));

                creator.ModelParametersForPLLines.PenetrationLength = 6;
                creator.HeadInPLLine2 = 3;

                var pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);
                Assert.IsFalse(pl2.Exists());
            }
        }

        /// <summary>
        /// Uses the tutorial surface line instead of the three-point line, with a penetration
        /// length of 4. River and polder levels and both damping factors are set even though only
        /// PL2 is requested, and no PL2 is expected.
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDWithSandLayerInBetweenAndPenetrationLengthInThisAquiferLayer()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var creator = new PLLinesCreator();
                creator.HeadInPLLine2 = 3;
                creator.ModelParametersForPLLines.PenetrationLength = 4;
                creator.WaterLevelRiverHigh = 4;
                creator.WaterLevelPolder = -0.5;
                creator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                creator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile(); 

                // The surface line is assigned after the soil profile here, the reverse of the
                // three-point tests, and before the creation call in both cases.
                creator.SurfaceLine = surfaceLine;

                var pl = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);
                Assert.IsFalse(pl.Exists());
            }
        }

        /// <summary>
        /// Same set-up as the previous test, but all lines are built per location, once for
        /// DamType.Primary and once for DamType.Eind. The same creator serves both calls, so any
        /// change the first call makes to creator.SoilProfile is still present for the second.
        /// </summary>
        [Test]
        public void CreatePL2andPL4For1DGeometryWithExpertKnowledgeRRDWithAllWithSandLayerInBetweenAndPenetrationLengthInThisAquiferLayer()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var creator = new PLLinesCreator();
                creator.HeadInPLLine2 = 3;
                creator.ModelParametersForPLLines.PenetrationLength = 4;
                creator.WaterLevelRiverHigh = 4;
                creator.WaterLevelPolder = -0.5;
                creator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                creator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                creator.SurfaceLine = surfaceLine;

                // Each location is used only to carry its DamType into CreateAllPLLines.
                using (Location locationForIndex0 = new Location())
                {
                    using (Location locationForIndex1 = new Location())
                    {
                        locationForIndex0.DamType = DamType.Primary;
                        PLLines linesForBinnen = creator.CreateAllPLLines(locationForIndex0);

                        var pl2BinnenVanBinnenUittredeHogerDan = linesForBinnen.Lines[PLLineType.PL2];
                        var pl4BinnenVanBinnenUittredeHogerDan = linesForBinnen.Lines[PLLineType.PL4];

                        Assert.IsTrue(pl2BinnenVanBinnenUittredeHogerDan.Exists());
                        Assert.IsTrue(pl4BinnenVanBinnenUittredeHogerDan.Exists());

                        // PL2 and PL4 must have equal point counts; the loop below relies on this
                        // to index both lines with the same i.
                        Assert.AreEqual(pl4BinnenVanBinnenUittredeHogerDan.Points.Count, pl2BinnenVanBinnenUittredeHogerDan.Points.Count);

                        // For Primary, PL4 is expected to start at WaterLevelRiverHigh, 4.
                        Assert.AreEqual(pl4BinnenVanBinnenUittredeHogerDan.Points[0].Z, 4); //River
                        // For Primary, every PL2 point must lie at the same location as the PL4
                        // point with the same index, so the two lines coincide completely.
                        for (int i = 0; i < pl4BinnenVanBinnenUittredeHogerDan.Points.Count; i++)
                        {
                            Assert.IsTrue(pl2BinnenVanBinnenUittredeHogerDan.Points[i].LocationEquals(pl4BinnenVanBinnenUittredeHogerDan.Points[i]));
                        }

                        locationForIndex1.DamType = DamType.Eind;
                        var linesForBuiten = creator.CreateAllPLLines(locationForIndex1);
                        var pl2BuitenVanBuitenUittredeHogerDan = linesForBuiten.Lines[PLLineType.PL2];
                        var pl4BuitenVanBuitenUittredeHogerDan = linesForBuiten.Lines[PLLineType.PL4];

                        Assert.IsTrue(pl2BuitenVanBuitenUittredeHogerDan.Exists());
                        Assert.IsTrue(pl4BuitenVanBuitenUittredeHogerDan.Exists());

                        Assert.AreEqual(pl4BuitenVanBuitenUittredeHogerDan.Points.Count, pl2BuitenVanBuitenUittredeHogerDan.Points.Count);

                        // For Eind, PL4 is expected to start at WaterLevelPolder, -0.5; no
                        // pointwise comparison with PL2 is made for this dam type.
                        Assert.AreEqual(pl4BuitenVanBuitenUittredeHogerDan.Points[0].Z, -0.5); //Polder
                    }
                }
            }
        }

        /// <summary>
        /// A penetration length of 3 on the clay, sand, clay, sand profile yields a PL2 and splits
        /// the profile by adding one layer.
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDWithSandLayerInBetweenAndPenetrationLengthBelowBottomOfThisAquiferLayer()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true },
            })
            {
                var creator = new PLLinesCreator();
                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                // Captured before the creation call, because the call adds a layer and the count
                // is compared afterwards.
                int oldNumberOfLayers = creator.SoilProfile.Layers.Count;

                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(1, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(10, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(21, 2.5));

                creator.SurfaceLine = surfaceLine;
                creator.ModelParametersForPLLines.PenetrationLength = 3;
                creator.HeadInPLLine2 = 3;

                PLLine pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);

                Assert.IsTrue(pl2.Exists());
                // PL2 is expected to be a flat line at HeadInPLLine2 (3), running from the first
                // surface-line x (1) to the last (21).
                Assert.IsTrue(pl2.Points[0].LocationEquals(new PLLinePoint(1, 3)));
                Assert.IsTrue(pl2.Points[1].LocationEquals(new PLLinePoint(21, 3)));

                Assert.AreEqual(oldNumberOfLayers+1,creator.SoilProfile.Layers.Count);
                // With four original layers this reads index 3 of the five-layer result, whose top
                // is expected at -2, matching -5 plus the penetration length of 3.
                Assert.AreEqual(-2, creator.SoilProfile.Layers[oldNumberOfLayers-1].TopLevel,0.01);
            }
        }

        /// <summary>
        /// Multi-infiltration profile with a penetration length of 2: one layer is added and the
        /// named layers are expected at fixed tops. The infiltration layer top of -3 equals the
        /// bottom aquifer top (-5) plus the penetration length (2).
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDWithSandLayerInBetweenAndPenetrationLengthBelowBottomOfThisAquiferLayerWithMultipleInfiltrationLayers()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true },
            })
            {
                var creator = new PLLinesCreator();
                creator.SoilProfile = FactoryForSoilProfileTests.CreateMultiInfiltrationLayerProfile();
                int oldNumberOfLayers = creator.SoilProfile.Layers.Count;

                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(1, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(10, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(21, 2.5));

                creator.SurfaceLine = surfaceLine;
                creator.ModelParametersForPLLines.PenetrationLength = 2;
                creator.HeadInPLLine2 = 3;

                PLLine pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);

                Assert.IsTrue(pl2.Exists());
                Assert.IsTrue(pl2.Points[0].LocationEquals(new PLLinePoint(1, 3)));
                Assert.IsTrue(pl2.Points[1].LocationEquals(new PLLinePoint(21, 3)));

                Assert.AreEqual(oldNumberOfLayers + 1, creator.SoilProfile.Layers.Count);
                Assert.IsNotNull(creator.SoilProfile.BottomAquiferLayer);
                // BottomAquiferLayer, InBetweenAquiferLayer and InfiltrationLayer are read from
                // the profile after the call, so they reflect the added layer.
                Assert.AreEqual(-5, creator.SoilProfile.BottomAquiferLayer.TopLevel);
                Assert.IsNotNull(creator.SoilProfile.InBetweenAquiferLayer);
                Assert.AreEqual(1, creator.SoilProfile.InBetweenAquiferLayer.TopLevel);
                Assert.IsNotNull(creator.SoilProfile.InfiltrationLayer);
                Assert.AreEqual(-3, creator.SoilProfile.InfiltrationLayer.TopLevel);
            }
        }
        /// <summary>
        /// Penetration length 2.7 on the same profile: the layer count stays unchanged, yet the
        /// infiltration layer top becomes -2.3, again -5 + 2.7. Here the level falls on a boundary
        /// the profile already has, so no layer is added.
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDWithAquiferLayerInBetweenAndPenetrationLengthExactlyAtBottomOfAInfiltrationLayer()
        {

            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true },
            })
            {
                var creator = new PLLinesCreator();
                creator.SoilProfile = FactoryForSoilProfileTests.CreateMultiInfiltrationLayerProfile();
                int oldNumberOfLayers = creator.SoilProfile.Layers.Count;

                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(1, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(10, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(21, 2.5));

                creator.SurfaceLine = surfaceLine;
                creator.ModelParametersForPLLines.PenetrationLength = 2.7;
                creator.HeadInPLLine2 = 3;

                PLLine pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);

                Assert.IsTrue(pl2.Exists());
                Assert.IsTrue(pl2.Points[0].LocationEquals(new PLLinePoint(1, 3)));
                Assert.IsTrue(pl2.Points[1].LocationEquals(new PLLinePoint(21, 3)));

                // Compares with the count taken before the call: no layer is added for this
                // penetration length.
                Assert.AreEqual(oldNumberOfLayers, creator.SoilProfile.Layers.Count);
                Assert.IsNotNull(creator.SoilProfile.BottomAquiferLayer);
                Assert.AreEqual(-5, creator.SoilProfile.BottomAquiferLayer.TopLevel);
                Assert.IsNotNull(creator.SoilProfile.InBetweenAquiferLayer);
                Assert.AreEqual(1, creator.SoilProfile.InBetweenAquiferLayer.TopLevel);
                Assert.IsNotNull(creator.SoilProfile.InfiltrationLayer);
                Assert.AreEqual(-2.3, creator.SoilProfile.InfiltrationLayer.TopLevel);
            }
        }

        /// <summary>
        /// Penetration length 3.5 on the same profile: again no layer is added, and the
        /// infiltration layer top is -1.5 = -5 + 3.5. The bottom aquifer and in-between aquifer
        /// tops stay at -5 and 1, as in the two cases above.
        /// </summary>
        [Test]
        public void CreatePL2For1DGeometryWithExpertKnowledgeRRDWithAquiferLayerInBetweenAndPenetrationLengthExactlyAtBottomOfSandLayer()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true },
            })
            {
                var creator = new PLLinesCreator();
                creator.SoilProfile = FactoryForSoilProfileTests.CreateMultiInfiltrationLayerProfile();
                int oldNumberOfLayers = creator.SoilProfile.Layers.Count;

                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(1, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(10, 2));
                surfaceLine.AddCharacteristicPoint(GeometryPoint.CreateNewXZPoint(21, 2.5));

                creator.SurfaceLine = surfaceLine;
                creator.ModelParametersForPLLines.PenetrationLength = 3.5;
                creator.HeadInPLLine2 = 3;

                PLLine pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Eind, 0.02);

                Assert.IsTrue(pl2.Exists());
                Assert.IsTrue(pl2.Points[0].LocationEquals(new PLLinePoint(1, 3)));
                Assert.IsTrue(pl2.Points[1].LocationEquals(new PLLinePoint(21, 3)));
                
                Assert.AreEqual(oldNumberOfLayers, creator.SoilProfile.Layers.Count);
                Assert.IsNotNull(creator.SoilProfile.BottomAquiferLayer);
                Assert.AreEqual(-5, creator.SoilProfile.BottomAquiferLayer.TopLevel);
                Assert.IsNotNull(creator.SoilProfile.InBetweenAquiferLayer);
                Assert.AreEqual(1, creator.SoilProfile.InBetweenAquiferLayer.TopLevel);
                Assert.IsNotNull(creator.SoilProfile.InfiltrationLayer);
                Assert.AreEqual(-1.5, creator.SoilProfile.InfiltrationLayer.TopLevel);
            }
        }

        /// <summary>
        /// Requesting PL3 on the simple profile must raise PLLinesCreatorException. The head and
        /// penetration length are left at their defaults; only water levels and the PL3 damping
        /// factor are set.
        /// </summary>
        [Test]
        [ExpectedException(typeof(PLLinesCreatorException))]
        public void CreatePL3For1DGeometryWithExpertKnowledgeRRDThrowsExceptionIfNoAquiferLayers()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var creator = new PLLinesCreator();
                creator.SoilProfile = FactoryForSoilProfileTests.CreateSimpleProfile();
                creator.SurfaceLine = surfaceLine;
                creator.WaterLevelRiverHigh = 4;
                creator.WaterLevelPolder = -0.5;
                creator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;

                creator.CreatePLLineByExpertKnowledge(PLLineType.PL3, DamType.Eind, 0.02);
            }
        }

        /// <summary>
        /// On the clay-over-sand profile, which gives a PL2 in the first test, PL4 is expected not
        /// to exist even though water levels and a PL4 damping factor are supplied.
        /// </summary>
        [Test]
        public void CreatePL4For1DGeometryWithExpertKnowledgeRRDIfNoInBetweenAquiferLayer()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var creator = new PLLinesCreator();
                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandProfile();
                creator.SurfaceLine = surfaceLine;
                creator.WaterLevelRiverHigh = 4;
                creator.WaterLevelPolder = -0.5;
                creator.ModelParametersForPLLines.DampingFactorPL4 = 0.3;

                PLLine pl4 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL4, DamType.Eind, 0.02);

                Assert.IsFalse(pl4.Exists());
            }
        }

    }
}
