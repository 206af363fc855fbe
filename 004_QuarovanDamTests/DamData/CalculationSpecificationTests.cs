/*
 * Checks that the calculation specification offers choices, and reads its model, according to the
 * static project type and the chosen failure mechanism. The test reads GetDomain after each change
 * and checks the model properties. The project type is static on LocationJob, so the test swaps it
 * and restores it in finally, which keeps the change from reaching other tests.
 */
using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class CalculationSpecificationTests
    {
        /// <summary>
        /// The model choices follow the mechanism (classic kernel, design, deterministic): the
        /// piping models for piping, the stability models for stability inside; the model set
        /// through CalculationModel lands in the model of that mechanism.
        /// </summary>
        [Test]
        public void ModelChoicesFollowTheMechanism()
        {
            // DamProjectType is static and shared by every test, so its value is kept here and
            // restored in the finally block.
            var previous = LocationJob.DamProjectType;
            LocationJob.DamProjectType = DamProjectType.Design;
            try
            {
                var specification = new DamProjectCalculationSpecification();
                // The expected values are compared as object arrays, so both the values and their
                // order must match: three mechanisms in design mode.
                Assert.AreEqual(new object[] { FailureMechanismSystemType.StabilityInside, FailureMechanismSystemType.StabilityOutside, FailureMechanismSystemType.PipingWti2017 },
                                specification.GetDomain("FailureMechanismSystemType").Cast<object>().ToArray());

                // Choosing piping switches the CalculationModel domain to the piping models.
                specification.FailureMechanismSystemType = FailureMechanismSystemType.PipingWti2017;
                Assert.AreEqual(new object[] { PipingModelType.Bligh, PipingModelType.SellmeijerVnk, PipingModelType.Wti2017 },
                                specification.GetDomain("CalculationModel").Cast<object>().ToArray());
                // With piping chosen, setting CalculationModel fills PipingModelType;
                // StabilityModelType keeps Bishop, as the next assert shows.
                specification.CalculationModel = PipingModelType.Bligh;
                Assert.AreEqual(PipingModelType.Bligh, specification.PipingModelType);
                Assert.AreEqual(MStabModelType.Bishop, specification.StabilityModelType);

                // After the switch to stability inside, the domain holds the stability models and
                // CalculationModel reads Bishop, not the Bligh set before, so it follows the
                // current mechanism.
                specification.FailureMechanismSystemType = FailureMechanismSystemType.StabilityInside;
                Assert.AreEqual(new object[] { MStabModelType.Bishop, MStabModelType.UpliftVan, MStabModelType.BishopUpliftVan },
                                specification.GetDomain("CalculationModel").Cast<object>().ToArray());
                Assert.AreEqual(MStabModelType.Bishop, specification.CalculationModel);
            }
            finally
            {
                // Restored even when an assert fails, so the next test sees the project type it
                // had before.
                LocationJob.DamProjectType = previous;
            }
        }
    }
}
