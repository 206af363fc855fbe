/*
 * HydraulicShortcutRWEvaluator maps a location, a soil geometry and an array of earlier choices to
 * a HydraulicShortcutType. Each test builds the tutorial surface line and derives a Location from
 * it with CreateLocation. It then takes a clay-sand profile and the default choices, changes one
 * input at a time, and checks for Bure or NoBure. The nested using blocks dispose the location
 * before the surface line it refers to. The choices array is positional: index 0 holds the
 * LoadSituation and index 1 the DikeDrySensitivity.
 */
using System;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class HydraulicShortcutRWEvaluatorTests
    {
        [Test]
        public void CanEvaluateTo_HydraulicShortcut()
        {
            // setup
            var evaluator = new HydraulicShortcutRWEvaluator();
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = CreateLocation(surfaceLine))
                {
                    SoilProfile1D soilprofile = FactoryForSoilProfileTests.CreateClaySandProfile();
                    // With the defaults from CreateLocation (HeadPl3 at 1.7, just under a
                    // BoezemLevelHbp of 1.8), NormalTrafic and no dry sensitivity, the clay-sand
                    // profile is expected to give Bure.
                    Enum[] choices = CreateChoices();

                    //call
                    var actualType = (HydraulicShortcutType) evaluator.Evaluate(location, new SoilGeometry(soilprofile), choices);

                    //assert
                    Assert.AreEqual(HydraulicShortcutType.Bure, actualType);
                }
            }
        }

        /// <summary>
        /// Evaluates the same location twice. The first call uses dry-sensitive beach sand and a
        /// dredging depth of -2 and expects NoBure. The second comes after the sheet pile is
        /// lengthened and the bank protection bottom is lowered, and expects Bure.
        /// </summary>
        [Test]
        [Ignore("Failing test because of change in SVN rev. 8773; test should be improved")]
        public void SheetPileIsAppliedInBoezemBottomDetermination()
        {
            // setup
            var evaluator = new HydraulicShortcutRWEvaluator();
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = CreateLocation(surfaceLine))
                {
                    SoilProfile1D soilprofile = new SoilProfile1D();
                    Enum[] choices = CreateChoices();

                    location.DikeMaterialType = SoilType.BeachSand;

                    // Dry sensitivity is passed through the choices array, independently of the
                    // location's material type.
                    choices[1] = DikeDrySensitivity.DrySensitive;
                    soilprofile = FactoryForSoilProfileTests.CreateClaySandProfile();
                    location.DredgingDepth = -2;

                    //call
                    var actualType = (HydraulicShortcutType)evaluator.Evaluate(location,
                                                                               new SoilGeometry(soilprofile), choices);

                    //assert
                    Assert.AreEqual(HydraulicShortcutType.NoBure, actualType);

                    // The length is measured from the sheet pile crest height: with a crest at Z =
                    // 1.0 it would become 5.0. Together with the bank protection bottom at -4,
                    // this is meant to turn the result into Bure.
                    location.SheetPileLength = location.LocalXZSheetPilePoint.Z + 4;
                    location.RwBankProtectionBottomLevel = -4;
                    //call
                    actualType = (HydraulicShortcutType)evaluator.Evaluate(location,
                                                                               new SoilGeometry(soilprofile), choices);

                    //assert
                    Assert.AreEqual(HydraulicShortcutType.Bure, actualType);
                }
            }
        }

        [Test]
        public void CanEvaluateTo_NoHydraulicShortcut_IfBoezemLevelLowerThanHeadAquifer()
        {
            // setup
            var evaluator = new HydraulicShortcutRWEvaluator();
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = CreateLocation(surfaceLine))
                {
                    SoilProfile1D soilprofile = new SoilProfile1D();
                    Enum[] choices = CreateChoices();

                    soilprofile = FactoryForSoilProfileTests.CreateClaySandProfile();
                    // HeadPl3 becomes 1.8 + 0.1 = 1.9, which is above the HBP boezem level; under
                    // NormalTrafic the expected result is NoBure.
                    location.HeadPl3 = location.BoezemLevelHbp + 0.1;

                    //call
                    var actualType = (HydraulicShortcutType) evaluator.Evaluate(location, new SoilGeometry(soilprofile), choices);

                    //assert
                    Assert.AreEqual(HydraulicShortcutType.NoBure, actualType);

                    //call
                    choices[0] = LoadSituation.FloodAndWind;
                    // With FloodAndWind selected, the head is lifted above BoezemLevelTp instead,
                    // to 2.0 + 0.1 = 2.1, and NoBure is expected again.
                    location.HeadPl3 = location.BoezemLevelTp + 0.1;
                    actualType = (HydraulicShortcutType)evaluator.Evaluate(location, new SoilGeometry(soilprofile), choices);

                    //assert
                    Assert.AreEqual(HydraulicShortcutType.NoBure, actualType);
                }
            }
        }

        [Test]
        public void CanEvaluateTo_NoHydraulicShortcut_IfNotDrySensitive()
        {
            // setup
            var evaluator = new HydraulicShortcutRWEvaluator();
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = CreateLocation(surfaceLine))
                {
                    SoilProfile1D soilprofile = new SoilProfile1D();
                    Enum[] choices = CreateChoices();

                    // This test uses a heavier clay profile made for this evaluator. Every
                    // evaluation below is expected to give NoBure while the material, dry
                    // sensitivity, polder level, soil values and dredging depth are varied in
                    // turn.
                    soilprofile = FactoryForSoilProfileTests.CreateHeavyClaySandProfileForHydraulicShortcutEvaluator();
                    choices[0] = LoadSituation.NormalTrafic;
                    choices[1] = DikeDrySensitivity.None;
                    location.DredgingDepth = -2;
                    location.DikeMaterialType = SoilType.BeachSand;
                    choices[1] = DikeDrySensitivity.None;

                    //call
                    var actualType = (HydraulicShortcutType)evaluator.Evaluate(location, new SoilGeometry(soilprofile), choices);

                    //assert
                    Assert.AreEqual(HydraulicShortcutType.NoBure, actualType);

                    //call
                    location.PolderLevelLow = location.BoezemLevelHbp - 0.5;
                    // Material and dry sensitivity are switched together. PolderLevelLow was just
                    // set to 1.8 - 0.5 = 1.3.
                    location.DikeMaterialType = SoilType.Clay;
                    choices[1] = DikeDrySensitivity.DrySensitive;

                    actualType = (HydraulicShortcutType)evaluator.Evaluate(location, new SoilGeometry(soilprofile), choices);
                    //assert
                    Assert.AreEqual(HydraulicShortcutType.NoBure, actualType);

                    //call
                    location.PolderLevelLow = location.BoezemLevelHbp - 1.5;
                    // PolderLevelLow is now 1.8 - 1.5 = 0.3, a deeper drop below the HBP boezem
                    // level.
                    actualType = (HydraulicShortcutType)evaluator.Evaluate(location, new SoilGeometry(soilprofile), choices);
                    //assert
                    Assert.AreEqual(HydraulicShortcutType.NoBure, actualType);

                    //call
                    soilprofile.Layers[0].Soil.AbovePhreaticLevel = 10;
                    // A new SoilGeometry wraps the same profile object on the next call, so the
                    // evaluation sees these edited first-layer values. The dredging depth moves
                    // from -2 to 1.
                    soilprofile.Layers[0].Soil.BelowPhreaticLevel = 12;
                    location.DredgingDepth = 1;

                    actualType = (HydraulicShortcutType)evaluator.Evaluate(location, new SoilGeometry(soilprofile), choices);
                    //assert
                    Assert.AreEqual(HydraulicShortcutType.NoBure, actualType);
                }
            }
        }

        #region setup

        /// <summary>
        /// Returns a new array on every call, so a test can overwrite entries by index without
        /// affecting the other tests.
        /// </summary>
        private Enum[] CreateChoices()
        {
            return new Enum[]
                       {
                           LoadSituation.NormalTrafic,
                           DikeDrySensitivity.None
                       };
        }

        /// <summary>
        /// Sets boezem levels of TP 2.0 and HBP 1.8 and puts both heads 0.1 below HBP, at 1.7. It
        /// also sets a dredging depth of -4 and a sheet pile length of 0. The local XZ surface line
        /// is the same object as the surface line, and the sheet pile point is read from its
        /// SheetPileCrest characteristic point.
        /// </summary>
        private Location CreateLocation(SurfaceLine2 surfaceline)
        {
            var location = new Location();
            location.Name = "Test location";
            location.DredgingDepth = -4.0;
            location.BoezemLevelTp = 2.0;
            location.BoezemLevelHbp = 1.8;
            location.HeadPl3 = location.BoezemLevelHbp - 0.1;
            location.HeadPl4 = location.BoezemLevelHbp - 0.1;
            location.SurfaceLine2 = surfaceline;
            location.LocalXZSurfaceLine2 = location.SurfaceLine2;
            location.LocalXZSheetPilePoint =
                location.LocalXZSurfaceLine2.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.SheetPileCrest);

            location.SheetPileLength = 0;
            return location;
        }

        #endregion
    }
}
