/*
 * Supplies AuthorizationTestBase, through its overrides, with one feature code, the versions
 * expected to be supported and the version expected to be unsupported.
 */
using NUnit.Framework;
using System.Collections.Generic;

namespace AuthorizationTest
{
    [TestFixture]
    public class DamLiveAuthorizationTest : AuthorizationTestBase
    {
        public override string GetFeature()
        {
            return "DGS_27_00";
        }

        public override IEnumerable<string> GetSupportedFeatureVersions()
        {
            return new[] { "14.0", "15.0", "17.0", "18.0" };
        }

        public override IEnumerable<string> GetUnsupportedFeatureVersions()
        {
            return new[] { "19.0" };
        }
    }
}
