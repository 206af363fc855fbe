using System.Linq;
using NUnit.Framework;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Validation;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class SoilParameterTests
    {
        private Mechanism[] mechanisms;

        [SetUp]
        public void SetUp()
        {
            // None shows every soil parameter, so every rule applies.
            mechanisms = Soil.Mechanisms;
            Soil.Mechanisms = new[] { Mechanism.None };
        }

        [TearDown]
        public void TearDown()
        {
            Soil.Mechanisms = mechanisms;
        }

        /// <summary>
        /// The friction angle lies in [0, 89], both ends allowed: 89 and 0 pass, 89.5 and -1 fail.
        /// </summary>
        [Test]
        public void FrictionAngleBoundsIncludeTheirEnds()
        {
            var soil = new Soil { Name = "Clay" };
            foreach (var angle in new[] { 0.0, 30.0, 89.0 })
            {
                soil.FrictionAngle = angle;
                Assert.IsEmpty(Validator.ValidateProperty(soil, nameof(Soil.FrictionAngle), ""), "angle " + angle);
            }
            foreach (var angle in new[] { -1.0, 89.5 })
            {
                soil.FrictionAngle = angle;
                var results = Validator.ValidateProperty(soil, nameof(Soil.FrictionAngle), "");
                Assert.AreEqual(1, results.Length, "angle " + angle);
                Assert.AreEqual(ValidationResultType.Error, results[0].MessageType);
            }
        }

        /// <summary>
        /// Porosity must lie strictly between the minimum and maximum porosity, which must be in
        /// that order: 0.45 in (0.3, 0.6) passes, 0.6 fails (an end), and a minimum of 0.7 above
        /// the maximum of 0.6 fails.
        /// </summary>
        [Test]
        public void PorosityLiesBetweenMinimumAndMaximum()
        {
            var soil = new Soil { Name = "Sand", MinPorosity = 0.3, MaxPorosity = 0.6, Porosity = 0.45 };
            Assert.IsEmpty(soil.ValidatePorosity());

            soil.Porosity = 0.6;
            Assert.AreEqual(1, soil.ValidatePorosity().Length);

            soil.Porosity = 0.65;
            soil.MinPorosity = 0.7;
            Assert.IsTrue(soil.ValidatePorosity().Length >= 1);
            Assert.IsTrue(soil.ValidatePorosity().All(r => r.MessageType == ValidationResultType.Error));
        }

        /// <summary>
        /// The repair offered for a value below an inclusive minimum sets the minimum itself: a
        /// friction angle of -1 is repaired to 0.
        /// </summary>
        [Test]
        public void RepairSetsTheBound()
        {
            var soil = new Soil { Name = "Clay", FrictionAngle = -1 };
            var result = Validator.ValidateProperty(soil, nameof(Soil.FrictionAngle), "").Single();
            result.Repairer.Repair(soil, nameof(Soil.FrictionAngle), result.ID[0]);
            Assert.AreEqual(0.0, soil.FrictionAngle, 1e-9);
        }
    }
}
