/*
 * DikeMaterialRWEvaluator classifies dry sensitivity from the location's dike material alone: a
 * clay dike yields DrySensitive and a sand dike yields None. Each test passes null for the
 * geometry and the choices, and casts the returned Enum to DikeDrySensitivity. The Location is
 * disposed through a using block.
 */
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DikeMaterialRWEvaluatorTests
    {
        [Test]
        public void CanDetectDrySensitiveDike()
        {
            var evaluator = new DikeMaterialRWEvaluator();
            using (var location = new Location())
            {
                location.DikeMaterialType = SoilType.Clay;

                var actualType = (DikeDrySensitivity)evaluator.Evaluate(location, null, null);
                Assert.AreEqual(DikeDrySensitivity.DrySensitive, actualType);
            }
        }

        [Test]
        public void CanDetectNotDrySensitiveDike()
        {
            var evaluator = new DikeMaterialRWEvaluator();
            using (var location = new Location())
            {
                location.DikeMaterialType = SoilType.Sand;

                var actualType = (DikeDrySensitivity)evaluator.Evaluate(location, null, null);
                Assert.AreEqual(DikeDrySensitivity.None, actualType);
            }
        }
    }
}
