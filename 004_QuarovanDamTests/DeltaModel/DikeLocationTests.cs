using NUnit.Framework;
using Quarovan.DeltaModel;

namespace Quarovan.Dam.Tests.DeltaModel
{
    [TestFixture]
    public class DikeLocationTests
    {
        /// <summary>
        /// The partitioning is the share of boundary 1: with only boundary 2 linked it is 0, so
        /// boundary 2 is the most important one.
        /// </summary>
        [Test]
        public void PartitioningWithOnlyBoundary2LinkedIsZero()
        {
            using (var location = new DikeLocation { HydraulicBoundary2 = new HydraulicBoundary(2) })
            {
                Assert.AreEqual(0.0, location.HydraulicBoundaryPartitioning);
            }
        }
    }
}
