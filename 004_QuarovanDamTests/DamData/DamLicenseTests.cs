using NUnit.Framework;
using Quarovan.Dam.Data.License;
using Quarovan.Dam.Data.Registry;
using Quarovan.Dam.Data.Version;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class DamLicenseTests
    {
        /// <summary>
        /// The licence manager refuses (as it does here): the program's licence type stays None,
        /// which the program reads as calculations refused; the reason is kept.
        /// </summary>
        [Test]
        public void RefusedLicenceLeavesLicenceTypeNone()
        {
            DamLicense.CheckoutLicense("DGS_26_00", "26.1");

            Assert.AreEqual(DamLicenseType.None, DamLicense.DamLicenseType);
            Assert.AreEqual("None", DamLicense.DamLicenseType.ToString());
            Assert.IsNotEmpty(DamLicense.LicenseMessage);

            DamLicense.CheckinLicense();
            Assert.AreEqual(DamLicenseType.None, DamLicense.DamLicenseType);
        }

        /// <summary>
        /// Parts compare as numbers ("26.10" after "26.9"), a missing part is 0 ("26" equals
        /// "26.0"), a non-digit tail of a part is ignored.
        /// </summary>
        [TestCase("26.1", "26.1", true)]
        [TestCase("26.10", "26.9", true)]
        [TestCase("26.0.5", "26.1", false)]
        [TestCase("26", "26.0", true)]
        [TestCase("7.9b", "7.9", true)]
        [TestCase("7.8.999", "7.9", false)]
        public void VersionsCompareByNumericParts(string version, string required, bool expected)
        {
            Assert.AreEqual(expected, VersionComparer.IsVersionGreaterOrEqual(version, required));
        }

        [Test]
        public void MissingRegistryValueGivesNull()
        {
            Assert.IsNull(RegistryReader.GetRegistryValueFromLocalMachine(@"SOFTWARE\NoSuchCompanyForTests\", "Common Version"));
        }
    }
}
