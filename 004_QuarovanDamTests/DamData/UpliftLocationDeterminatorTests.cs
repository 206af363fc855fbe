using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.Tests.DamData
{
    /// <summary>
    /// Uplift on the tutorial dike (ditch bottom at -2 from 59.5 to 60.5, surface 0 elsewhere in
    /// the polder) with PL-lines given by hand: PL1 at -0.5 from X 58.5, PL3 2.65 from the toe at
    /// the polder side (50.5), PL4 at 4. Clay weighs 12 above and below the phreatic level, sand 20
    /// below it; water 9.81.
    /// </summary>
    [TestFixture]
    public class UpliftLocationDeterminatorTests
    {
        private static PLLines CreatePLLines()
        {
            var plLines = new PLLines();
            plLines.Lines[PLLineType.PL1].Points.AddRange(new[] { new PLLinePoint(0, 4), new PLLinePoint(50.5, -0.1), new PLLinePoint(58.5, -0.5), new PLLinePoint(75, -0.5) });
            plLines.Lines[PLLineType.PL3].Points.AddRange(new[] { new PLLinePoint(0, 4), new PLLinePoint(10, 4), new PLLinePoint(50.5, 2.65), new PLLinePoint(75, 2.65) });
            plLines.Lines[PLLineType.PL4].Points.AddRange(new[] { new PLLinePoint(0, 4), new PLLinePoint(75, 4) });
            return plLines;
        }

        /// <summary>
        /// Clay from 10 on sand from -5. In the ditch: 1.5 m of water and 3 m of clay,
        /// 1.5 * 9.81 + 3 * 12 = 50.715 against 9.81 * (2.65 + 5) = 75.0465: 0.675781; on the
        /// surface at 0 (the toe, 50.5, and 58.5): 5 * 12 = 60, 0.799504. Both ditch bottom points
        /// weigh alike: the one nearest to the dike is the lowest. Below 1 the nearest is the toe,
        /// in the polder (beyond the toe) 58.5; below 0.7 the ditch, below 0.6 none.
        /// </summary>
        [Test]
        public void LowestUpliftInTheDitchNearestAtTheToe()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var determinator = new UpliftLocationDeterminator
                {
                    SurfaceLine = surfaceLine,
                    SoilProfile = FactoryForSoilProfileTests.CreateClaySandProfile(),
                    PLLines = CreatePLLines()
                };

                var lowest = determinator.GetLocationAtWithLowestUpliftFactor();
                Assert.AreEqual(59.5, lowest.X, 1e-9);
                Assert.AreEqual(-2, lowest.Z, 1e-9);
                Assert.AreEqual(0.675781, lowest.UpliftFactor.Value, 1e-6);

                var nearest = determinator.GetLocationAndResult(1.0);
                Assert.AreEqual(50.5, nearest.X, 1e-9);
                Assert.AreEqual(0.799504, nearest.UpliftFactor.Value, 1e-6);
                Assert.AreEqual(58.5, determinator.GetLocationInPolderNearestDikeWithUpliftFactorLowerThanRequired(1.0).X, 1e-9);
                Assert.AreEqual(59.5, determinator.GetLocationAndResult(0.7).X, 1e-9);
                Assert.IsNull(determinator.GetLocationAndResult(0.6));
            }
        }

        /// <summary>
        /// At (75, 0) with the dry unit weight 14 above the phreatic level: 0.5 * 14 + 4.5 * 12 =
        /// 61 against 75.0465: 0.812829.
        /// </summary>
        [Test]
        public void OvenDryUnitWeightWeighsAboveThePhreaticLevel()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var profile = FactoryForSoilProfileTests.CreateClaySandProfile();
                profile.Layers[0].Soil.DryUnitWeight = 14;
                var determinator = new UpliftLocationDeterminator
                {
                    SurfaceLine = surfaceLine, SoilProfile = profile, PLLines = CreatePLLines(), IsUseOvenDryUnitWeight = true
                };

                Assert.AreEqual(0.812829, determinator.GetUpliftFactorAtPoint(new GeometryPoint(75, 0, 0)).UpliftFactor.Value, 1e-6);
            }
        }

        /// <summary>
        /// Clay from 5, sand from -3, clay from -8, sand from -10, at (75, 0). The upper sand with
        /// PL4: 3 * 12 = 36 against 9.81 * 7: 0.524246; the lower with PL3: 36 + 5 * 20 + 2 * 12 =
        /// 160 against 9.81 * 12.65: 1.289319. The upper sand's factor is taken, with
        /// its id (the factory's layers have none: they get unique ones).
        /// </summary>
        [Test]
        public void UpliftOfTheInBetweenAquiferWithPl4()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var profile = FactoryForSoilProfileTests.CreateClaySandClaySandProfileForPipingBligh();
                var determinator = new UpliftLocationDeterminator { SurfaceLine = surfaceLine, SoilProfile = profile, PLLines = CreatePLLines() };

                var result = determinator.GetUpliftFactorAtPoint(new GeometryPoint(75, 0, 0));
                Assert.AreEqual(0.524246, result.UpliftFactor.Value, 1e-6);
                Assert.IsNotNull(result.LayerWhereUpliftOccuresId);
                Assert.AreEqual(profile.Layers[1].Id, result.LayerWhereUpliftOccuresId);
            }
        }
    }
}
