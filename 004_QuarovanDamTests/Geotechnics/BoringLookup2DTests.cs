/*
 * Checks that a BoringLookup2D with no boring attached accepts a new name without error and
 * reports a null name, both through Name and through ToString.
 */
using NUnit.Framework;
using Quarovan.Geotechnics;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class BoringLookup2DTests
    {
        [Test]
        public void SettingNameWithoutBoringIsIgnored()
        {
            var lookup = new BoringLookup2D();
            Assert.DoesNotThrow(() => lookup.Name = "B1");
            // The name set above is not kept.
            Assert.IsNull(lookup.Name);
        }

        [Test]
        public void ToStringWithoutBoringGivesNullAsName()
        {
            var lookup = new BoringLookup2D();
            Assert.IsNull(lookup.ToString());
        }
    }
}
