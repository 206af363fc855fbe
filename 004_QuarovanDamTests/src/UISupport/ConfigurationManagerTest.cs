/*
 * Checks, with NUnit, the option lists that the shared ConfigurationManager.Instance returns:
 * project types, probabilistic types per project type, failure mechanisms per stability kernel,
 * project type and probabilistic type, and mechanism models for each such combination plus one
 * failure mechanism. Each test calls one getter several times on the same singleton and compares
 * the returned ICollection's Count with a fixed number. Together the expected numbers form a table
 * of which combinations the configuration offers. The tests only read and never change state, so
 * they do not depend on run order as long as the singleton answers the same way on each call.
 */
using System.Collections;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.UISupport;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.UISupport
{
    /// <summary>
    /// The fixture has no fields and no setup or teardown, so each test sees
    /// ConfigurationManager.Instance in whatever state it is in when NUnit runs that test.
    /// </summary>
    [TestFixture]
    public class ConfigurationManagerTest
    {
        /// <summary>
        /// Checks only that there are three project types, not which ones. The next test queries
        /// Design, Calamity and Assessment one at a time.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableDamProjectTypes()
        {
            // The result is the non-generic ICollection, so only Count and enumeration as object
            // are available. That is why every assertion in this fixture works on Count and, where
            // elements matter, on object.Equals.
            ICollection availableTypes =
                ConfigurationManager.Instance.GetAvailableDamProjectTypes();
            // NUnit's AreEqual takes the expected value first, so a failure reports 3 as expected
            // and the real count as the actual value.
            Assert.AreEqual(3, availableTypes.Count);
        }

        /// <summary>
        /// Each of the three project types must give exactly one probabilistic type. Which value
        /// comes back is not checked, so swapping one type for another within a project type would
        /// still pass.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableProbabilisticTypes()
        {
            ICollection availableTypes = ConfigurationManager.Instance.GetAvailableProbabilisticTypes(
                DamProjectType.Design);
            Assert.AreEqual(1, availableTypes.Count);

            // The same variable is reassigned before each assertion, so each check reads a new
            // call's result and the three queries stay independent of each other.
            availableTypes = ConfigurationManager.Instance.GetAvailableProbabilisticTypes(
                DamProjectType.Calamity);
            Assert.AreEqual(1, availableTypes.Count);

            availableTypes = ConfigurationManager.Instance.GetAvailableProbabilisticTypes(
                DamProjectType.Assessment);
            Assert.AreEqual(1, availableTypes.Count);
        }

        /// <summary>
        /// Covers the Probabilistic option under the Design project type for all five stability
        /// kernels. Only DamClassic offers a mechanism; the other four must return an empty
        /// collection.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableProbalisticFailuremechanisms()
        {
            // Arguments go in the order kernel, project type, probabilistic type. The model getter
            // used later takes the same three and adds a failure mechanism.
            ICollection failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Probabilistic);

            // The third argument of AreEqual is the failure message. The kernel-name prefix tells
            // which row of the expected table no longer matches.
            Assert.AreEqual(1, failureMechanisms.Count, "DamClassic: Incorrect number of failuremechanisms for probabilistic calculation");
            // With the count fixed at 1 the loop runs once. Equals on the boxed element is true
            // only when it is a FailureMechanismSystemType with the same value, so an int or
            // string holding the matching number would fail this check.
            foreach (object failureMechanism in failureMechanisms)
            {
                Assert.IsTrue(
                    failureMechanism.Equals(FailureMechanismSystemType.PipingWti2017));
            }

            // The remaining kernels must return an empty collection, not null. Reading Count on a
            // null result would throw NullReferenceException and fail the test as an error without
            // the message.
            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic);

            Assert.AreEqual(0, failureMechanisms.Count, "DamClassicDotNet: Incorrect number of failuremechanisms for probabilistic calculation");
            
            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic);

            Assert.AreEqual(0, failureMechanisms.Count, "DamClassicWti: Incorrect number of failuremechanisms for probabilistic calculation");

            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic);

            Assert.AreEqual(0, failureMechanisms.Count, "AdvancedDotNet: Incorrect number of failuremechanisms for probabilistic calculation");

            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic);

            Assert.AreEqual(0, failureMechanisms.Count, "AdvancedWti: Incorrect number of failuremechanisms for probabilistic calculation");
        }

        /// <summary>
        /// Mirrors the Probabilistic test but uses ProbabilisticFragility. The expected counts are
        /// the same: one mechanism, PipingWti2017, for DamClassic and none for the other four
        /// kernels.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableProbalisticFragilityFailuremechanisms()
        {
            ICollection failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.ProbabilisticFragility);

            Assert.AreEqual(1, failureMechanisms.Count, "DamClassic: Incorrect number of failuremechanisms for probabilistic fragility calculation");
            // Same single-element check as in the Probabilistic test. The element must be the
            // PipingWti2017 enum value itself, not just an equal number.
            foreach (object failureMechanism in failureMechanisms)
            {
                Assert.IsTrue(
                    failureMechanism.Equals(FailureMechanismSystemType.PipingWti2017));
            }

            // For the four non-DamClassic kernels the fragility option must again give empty
            // collections, matching their Probabilistic results one for one.
            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.ProbabilisticFragility);

            Assert.AreEqual(0, failureMechanisms.Count, "DamClassicDotNet: Incorrect number of failuremechanisms for probabilistic fragility calculation");

            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.ProbabilisticFragility);

            Assert.AreEqual(0, failureMechanisms.Count, "DamClassicWti: Incorrect number of failuremechanisms for probabilistic fragility calculation");

            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.ProbabilisticFragility);

            Assert.AreEqual(0, failureMechanisms.Count, "AdvancedDotNet: Incorrect number of failuremechanisms for probabilistic fragility calculation");

            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.ProbabilisticFragility);

            Assert.AreEqual(0, failureMechanisms.Count, "AdvancedWti: Incorrect number of failuremechanisms for probabilistic fragility calculation");
        }

        /// <summary>
        /// For deterministic Design calculations, DamClassic offers three mechanisms and each of
        /// the other four kernels offers two. Only DamClassic's list is checked element by element.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableDeterministicFailuremechanisms()
        {
            ICollection failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Deterministic);

            Assert.AreEqual(3, failureMechanisms.Count, "DamClassic: Incorrect number of failuremechanisms for deterministic calculation");
            // Each element must equal one of four listed enum values. With the count fixed at 3,
            // the test does not pin down which three are returned or in what order.
            foreach (object failureMechanism in failureMechanisms)
            {
                Assert.IsTrue(
                    failureMechanism.Equals(FailureMechanismSystemType.PipingWti2017) ||
                    failureMechanism.Equals(FailureMechanismSystemType.StabilityInside) ||
                    failureMechanism.Equals(FailureMechanismSystemType.StabilityOutside) ||
                    failureMechanism.Equals(FailureMechanismSystemType.Flowslide));
            }

            // For this kernel and the three after it only the size is asserted. Which two
            // mechanisms they return is left unchecked.
            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Deterministic);

            Assert.AreEqual(2, failureMechanisms.Count, "DamClassicDotNet: Incorrect number of failuremechanisms for deterministic calculation");

            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Deterministic);

            Assert.AreEqual(2, failureMechanisms.Count, "DamClassicWti: Incorrect number of failuremechanisms for deterministic calculation");
            
            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Deterministic);

            Assert.AreEqual(2, failureMechanisms.Count, "AdvancedDotNet: Incorrect number of failuremechanisms for deterministic calculation");
        
            failureMechanisms = ConfigurationManager.Instance.GetAvailableFailureMechanisms(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Deterministic);

            Assert.AreEqual(2, failureMechanisms.Count, "AdvancedWti: Incorrect number of failuremechanisms for deterministic calculation");
        }

        /// <summary>
        /// Model lists also depend on the failure mechanism. For DamClassic under Design and
        /// Deterministic, piping and stability inside give three models each, stability outside
        /// gives one, and horizontal balance and flowslide give none.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableDeterministicFailuremechanismModelsForDesignOption()
        {
            ICollection failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.PipingWti2017);

            // Three piping models here, against one for the Probabilistic option in the last test.
            // The probabilistic type argument alone changes this count for the same kernel and
            // mechanism.
            Assert.AreEqual(3, failureMechanismModels.Count, "DamClassic: Incorrect number of models for deterministic piping calculation");

            ICollection failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(3, failureMechanismsModelsInside.Count, "DamClassic: Incorrect number of models for deterministic stability inside calculation");

            ICollection failureMechanismsModelsOutside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityOutside);
            Assert.AreEqual(1, failureMechanismsModelsOutside.Count, "DamClassic: Incorrect number of models for deterministic stability outside calculation");

            // HorizontalBalance is not among the values the deterministic mechanism loop accepts,
            // yet it can still be passed to the model getter. The test expects an empty
            // collection, and an exception would fail it.
            ICollection failureMechanismsModelsHor = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.HorizontalBalance);
            Assert.AreEqual(0, failureMechanismsModelsHor.Count, "DamClassic: Incorrect number of models for deterministic horizontal balance calculation");

            // Flowslide is one of the values the DamClassic deterministic mechanism loop accepts,
            // but here it is expected to have no models.
            ICollection failureMechanismsModelsFlow = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.Flowslide);
            Assert.AreEqual(0, failureMechanismsModelsFlow.Count, "DamClassic: Incorrect number of models for deterministic flowslide calculation");

            // Stability inside model counts differ per kernel under Design and Deterministic:
            // DamClassic 3, DamClassicWti2012 3, DamClassicDotNet 2, AdvancedWti2012 4,
            // AdvancedDotNet 2.
            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(3, failureMechanismsModelsInside.Count, "DamClassicWti: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(2, failureMechanismsModelsInside.Count, "DamClassicDotNet: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            // AdvancedWti2012 is the only kernel in this fixture expected to offer four stability
            // inside models.
            Assert.AreEqual(4, failureMechanismsModelsInside.Count, "AdvancedWti: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(2, failureMechanismsModelsInside.Count, "AdvancedDotNet: Incorrect number of models for deterministic stability inside calculation");

            // Under Design and Deterministic only DamClassic has piping models. This call and the
            // three after it expect empty lists for the other kernels.
            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "DamClassicWti: Incorrect number of models for deterministic piping calculation");

            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "DamClassicDotNet: Incorrect number of models for deterministic piping calculation");

            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "AdvancedWti: Incorrect number of models for deterministic piping calculation");

            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "AdvancedDotNet: Incorrect number of models for deterministic piping calculation");
        }

        /// <summary>
        /// Same query grid as the Design test but with the Calamity project type. DamClassic keeps
        /// three piping models and one stability outside model, drops from three to two stability
        /// inside models, and each other kernel queried returns no stability inside models.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableDeterministicFailuremechanismModelsForCalamityOption()
        {
            ICollection failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.PipingWti2017);

            // Unlike the Design test, the messages in this test carry no kernel prefix. A failure
            // among the DamClassic checks is told apart by its mechanism wording.
            Assert.AreEqual(3, failureMechanismModels.Count, "Incorrect number of models for deterministic piping calculation");

            ICollection failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            // Two here against three under Design, so the project type argument changes the model
            // list even when kernel, probabilistic type and mechanism stay the same.
            Assert.AreEqual(2, failureMechanismsModelsInside.Count, "Incorrect number of models for deterministic stability inside calculation");

            ICollection failureMechanismsModelsOutside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityOutside);
            Assert.AreEqual(1, failureMechanismsModelsOutside.Count, "Incorrect number of models for deterministic stability outside calculation");

            ICollection failureMechanismsModelsHor = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.HorizontalBalance);
            Assert.AreEqual(0, failureMechanismsModelsHor.Count, "Incorrect number of models for deterministic horizontal balance calculation");

            ICollection failureMechanismsModelsFlow = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.Flowslide);
            Assert.AreEqual(0, failureMechanismsModelsFlow.Count, "Incorrect number of models for deterministic flowslide calculation");

            // Under Calamity DamClassicWti2012 returns nothing for stability inside, where under
            // Design it returned three. AdvancedWti2012 drops from four to zero and both DotNet
            // kernels from two to zero.
            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "DamClassicWti: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "DamClassicDotNet: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "AdvancedWti: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Calamity, ProbabilisticType.Deterministic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "AdvancedDotNet: Incorrect number of models for deterministic stability inside calculation");
        }

        /// <summary>
        /// Probabilistic Design calculation: a single piping model for DamClassic, and an empty
        /// list for every other kernel and mechanism pair queried. Flowslide is not queried in this
        /// test.
        /// </summary>
        [Test]
        public void ReturnsCorrectAvailableProbalisticFailuremechanismModels()
        {
            ICollection failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.PipingWti2017);

            // One model, matching the single PipingWti2017 mechanism that the probabilistic
            // mechanism test expects for DamClassic.
            Assert.AreEqual(1, failureMechanismModels.Count, "DamClassic: Incorrect number of models for deterministic piping calculation");

            ICollection failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityInside);
            // DamClassic had three stability inside models and one stability outside model
            // deterministically but none here. Switching to Probabilistic empties these lists.
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "DamClassic: Incorrect number of models for deterministic stability inside calculation");

            ICollection failureMechanismsModelsOutside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityOutside);
            Assert.AreEqual(0, failureMechanismsModelsOutside.Count, "DamClassic: Incorrect number of models for deterministic stability outside calculation");

            ICollection failureMechanismsModelsHor = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassic, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.HorizontalBalance);
            Assert.AreEqual(0, failureMechanismsModelsHor.Count, "DamClassic: Incorrect number of models for deterministic horizontal balance calculation");

            // From here each of the four non-DamClassic kernels is queried for piping, stability
            // inside, stability outside and horizontal balance. All sixteen results must be empty.
            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "DamClassicDotNet: Incorrect number of models for deterministic piping calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "DamClassicDotNet: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsOutside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityOutside);
            Assert.AreEqual(0, failureMechanismsModelsOutside.Count, "DamClassicDotNet: Incorrect number of models for deterministic stability outside calculation");

            failureMechanismsModelsHor = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.HorizontalBalance);
            Assert.AreEqual(0, failureMechanismsModelsHor.Count, "DamClassicDotNet: Incorrect number of models for deterministic horizontal balance calculation");

            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "DamClassicWti: Incorrect number of models for deterministic piping calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "DamClassicWti: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsOutside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityOutside);
            Assert.AreEqual(0, failureMechanismsModelsOutside.Count, "DamClassicWti: Incorrect number of models for deterministic stability outside calculation");

            failureMechanismsModelsHor = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.DamClassicWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.HorizontalBalance);
            Assert.AreEqual(0, failureMechanismsModelsHor.Count, "DamClassicWti: Incorrect number of models for deterministic horizontal balance calculation");

            // AdvancedDotNet and AdvancedWti2012 offered stability inside models in the
            // deterministic Design test, but none are expected for any mechanism under
            // Probabilistic.
            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "AdvancedDotNet: Incorrect number of models for deterministic piping calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "AdvancedDotNet: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsOutside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityOutside);
            Assert.AreEqual(0, failureMechanismsModelsOutside.Count, "AdvancedDotNet: Incorrect number of models for deterministic stability outside calculation");

            failureMechanismsModelsHor = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedDotNet, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.HorizontalBalance);
            Assert.AreEqual(0, failureMechanismsModelsHor.Count, "AdvancedDotNet: Incorrect number of models for deterministic horizontal balance calculation");

            failureMechanismModels = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.PipingWti2017);

            Assert.AreEqual(0, failureMechanismModels.Count, "AdvancedWti: Incorrect number of models for deterministic piping calculation");

            failureMechanismsModelsInside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityInside);
            Assert.AreEqual(0, failureMechanismsModelsInside.Count, "AdvancedWti: Incorrect number of models for deterministic stability inside calculation");

            failureMechanismsModelsOutside = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.StabilityOutside);
            Assert.AreEqual(0, failureMechanismsModelsOutside.Count, "AdvancedWti: Incorrect number of models for deterministic stability outside calculation");

            failureMechanismsModelsHor = ConfigurationManager.Instance.GetAvailableMechanismModels(
                StabilityKernelType.AdvancedWti2012, DamProjectType.Design, ProbabilisticType.Probabilistic,
                FailureMechanismSystemType.HorizontalBalance);
            // Last entry of the grid. These tests only cover the combinations they name, so a
            // kernel, project type or mechanism added to the configuration is not checked unless a
            // matching query is added here.
            Assert.AreEqual(0, failureMechanismsModelsHor.Count, "AdvancedWti: Incorrect number of models for deterministic horizontal balance calculation");
        }
    }
}
