/*
 * A single NUnit test builds a layer with a non-default setting, clones it and checks that the
 * copy reports the same setting.
 */
using NUnit.Framework;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.Dam.Tests.MacroStability
{
    [TestFixture]
    public class SoilLayer1DTests
    {
        /// <summary>
        /// A clone of a hydrostatic layer is hydrostatic too.
        /// </summary>
        [Test]
        public void CloneKeepsWaterpressureInterpolationModel()
        {
            // The initializer sets the model after construction, so the assertion depends on Clone
            // copying it.
            var layer = new SoilLayer1D(new Soil(), 0) { WaterpressureInterpolationModel = WaterpressureInterpolationModel.Hydrostatic };
            // If the clone is not a SoilLayer1D, this cast throws InvalidCastException and fails
            // the test.
            var clone = (SoilLayer1D) layer.Clone();
            Assert.AreEqual(WaterpressureInterpolationModel.Hydrostatic, clone.WaterpressureInterpolationModel);
        }
    }
}
