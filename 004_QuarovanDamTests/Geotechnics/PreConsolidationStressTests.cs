/*
 * Checks that a cloned PreConsolidationStress holds its stress value apart from its source, so
 * changing the clone's value leaves the source's 50 in place.
 */
using NUnit.Framework;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class PreConsolidationStressTests
    {
        [Test]
        public void ChangingTheStressOfACloneLeavesTheSourceAlone()
        {
            var source = new PreConsolidationStress { X = 10, Z = -2, StressValue = 50 };
            var clone = (PreConsolidationStress) source.Clone();
            clone.StressValue = 80;
            Assert.AreEqual(50, source.StressValue, 1e-9);
            Assert.AreEqual(80, clone.StressValue, 1e-9);
            // The clone's stress stochast is owned by the clone.
            Assert.AreSame(clone, clone.StressStochast.Owner);
        }
    }
}
