/*
 * Defines a reusable NUnit fixture that checks licence handling through DAuthClient for one
 * licensed feature. A concrete subclass names the feature and lists the versions that must and
 * must not be granted. Because the class is abstract, its tests run through each subclass. Every
 * test opens its own DAuthClient in a using block so it is disposed when the test ends, and
 * several tests pair a CheckOut with a CheckIn. The tests read live licence state such as counts,
 * current users and used licences, so their outcome depends on what holds the feature at run time.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Quarovan.Authorization;
using NUnit.Framework;

namespace AuthorizationTest
{
    [TestFixture]
    public abstract class AuthorizationTestBase
    {
        /// <summary>
        /// Gets the feature to test.
        /// </summary>
        public abstract string GetFeature();

        /// <summary>
        /// These are the versions CheckOut must accept. At least one is required, because several
        /// tests call First() on this sequence, and First() throws on an empty one.
        /// </summary>
        public abstract System.Collections.Generic.IEnumerable<string> GetSupportedFeatureVersions();

        /// <summary>
        /// These are the versions CheckOut must refuse. If the sequence is empty, the second loop
        /// of TestVersionSupported checks nothing.
        /// </summary>
        public abstract System.Collections.Generic.IEnumerable<string> GetUnsupportedFeatureVersions();

        #region Tests
        /// <summary>
        /// Tests if the public key used in generating the DAuthClient so that assemblies signed with a DAuthClient generated with an other public key won't work.
        /// </summary>
        [Test]
        public void TestInteropDAuthPublicKey()
        {
            var a = System.Reflection.Assembly.GetAssembly(typeof(DAuthClient));
            var publicKeyData = a.GetName().GetPublicKeyToken();
            // BitConverter.ToString renders the token bytes as dash-separated upper-case hex
            // pairs. Removing the dashes and lowering the case gives one 16-character string,
            // since a public key token is 8 bytes, which can be compared directly with the
            // literal.
            var publicKeyString = BitConverter.ToString(publicKeyData).Replace("-", "").ToLowerInvariant();

            // An assembly signed with a different key yields a different token and fails here.
            Assert.AreEqual("379d563066715186", publicKeyString);
        }

        [Test]
        public void TestLicenseNotFound()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                // A feature name the licence source does not provide must be refused, and the
                // reason, read back through GetLastErrorMessage, must contain the fixed phrase.
                Assert.IsFalse(dAuthClient.CheckOut("NotFound","1.0"));
                Assert.IsTrue(dAuthClient.GetLastErrorMessage().Contains("could not borrow license"));
            }
        }

        [Test]
        public void TestVersionSupported()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                var feature = GetFeature();
                foreach (var version in GetSupportedFeatureVersions())
                {
                    // Each supported version is checked out on the same client, and this test does
                    // not check it in again.
                    Assert.IsTrue(dAuthClient.CheckOut(feature, version), $"{feature} - {version} not accepted.");
                }
                foreach (var version in GetUnsupportedFeatureVersions())
                {
                    Assert.IsFalse(dAuthClient.CheckOut(feature, version), $"{feature} - {version} accepted while it shouldn't.");
                    // The message is checked after each refused version, so it must describe the
                    // most recent failed CheckOut.
                    Assert.IsTrue(dAuthClient.GetLastErrorMessage().Contains("could not borrow license"));
                }
            }
        }

        [Test]
        public void CheckOutCheckIn()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                Assert.IsTrue(dAuthClient.CheckOut(GetFeature(), GetSupportedFeatureVersions().First()));
                Assert.IsTrue(dAuthClient.CheckIn(GetFeature()));
            }
        }

        [Test]
        public void TestGetVendor()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                var vendor = "";
                Assert.IsTrue(dAuthClient.GetVendor(GetFeature(), ref vendor));
                Assert.AreEqual("Quarovan",vendor);
            }
        }

        [Test]
        public void TestDistributor()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                var distributor = "";
                Assert.IsTrue(dAuthClient.GetDistributor(GetFeature(), ref distributor));
                Assert.AreEqual("Quarovan", distributor);
            }
        }

        [Test]
        public void TestGetNotice()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                string notice = null;
                Assert.IsTrue(dAuthClient.GetNotice(GetFeature(), ref notice));
                Assert.AreEqual("This product is licensed to Stichting Quarovan.", notice);
            }
        }

        [Test]
        public void TestGetUserName()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                string username = null;
                Assert.IsTrue(dAuthClient.GetUsername(GetFeature(), ref username));
                Assert.AreEqual("Stichting Quarovan", username);
            }
        }

        [Test]
        public void TestGetCount()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                // GetCount's return value is ignored, so the test relies only on the values
                // written back through ref: for example 3 before, 4 after the CheckOut and 3 again
                // after the CheckIn.
                int count = -1;
                dAuthClient.GetCount(GetFeature(), ref count);
                Assert.IsTrue(dAuthClient.CheckOut(GetFeature(), GetSupportedFeatureVersions().First()));
                int countAfterCheckout = -1;
                dAuthClient.GetCount(GetFeature(), ref countAfterCheckout);
                Assert.AreEqual(count+1, countAfterCheckout);

                Assert.IsTrue(dAuthClient.CheckIn(GetFeature()));
                // countAfterCheckout is reused here to hold the reading taken after CheckIn.
                dAuthClient.GetCount(GetFeature(), ref countAfterCheckout);
                Assert.AreEqual(count, countAfterCheckout);
            }
        }

        [Test]
        public void TestGetExpiration()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                // The initial value's year differs from the expected one, so if GetExpiration
                // leaves the ref argument untouched the assertion fails.
                DateTime expiration =new DateTime(1900,1,1,0,0,0);
                dAuthClient.GetExpiration(GetFeature(), ref expiration);
                Assert.AreEqual(2000, expiration.Year);
            }
        }

        [Test]
        public void TestGetCurrentUsers()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                string[] users = null;
                var validFeature = GetFeature();
                // Checking out first means the current user holds the feature, so that user must
                // appear in the returned list, matched exactly against Environment.UserName.
                Assert.IsTrue(dAuthClient.CheckOut(validFeature, GetSupportedFeatureVersions().First()));
                Assert.IsTrue(dAuthClient.GetCurrentUsers(validFeature, ref users));
                Assert.IsNotEmpty(users);
                Assert.IsTrue(users.Any(u=> u == Environment.UserName));
                Assert.IsTrue(dAuthClient.CheckIn(validFeature));
            }
        }

        [Test]
        public void TestUsedLicenses()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                int usedLicenses = -1;
                var validFeature = GetFeature();
                Assert.IsTrue(dAuthClient.GetUsedLicenses(validFeature, Environment.UserName, ref usedLicenses));
                // Zero is expected before the CheckOut, so this user must hold no licence for the
                // feature when the test starts; after exactly one CheckOut the same call must
                // report 1.
                Assert.AreEqual(0,usedLicenses);
                Assert.IsTrue(dAuthClient.CheckOut(validFeature, GetSupportedFeatureVersions().First()));
                Assert.IsTrue(dAuthClient.GetUsedLicenses(validFeature, Environment.UserName, ref usedLicenses));
                Assert.AreEqual(1, usedLicenses);
                Assert.IsTrue(dAuthClient.CheckIn(validFeature));
            }
        }

        [Test]
        public void TestAvailableLicenses()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                int licenses = 0;
                var validFeature = GetFeature();
                Assert.IsTrue(dAuthClient.GetAvailableLicenses(validFeature, ref licenses));
                // The expected total is a fixed count that is not derived from any other call, so
                // it must match the licence configuration in use.
                Assert.AreEqual(500, licenses); //fixed
            }
        }

        [Test]
        public void TestGetAvailableFeatures()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                string[] licensedFeatures = null;
                Assert.IsTrue(dAuthClient.GetAvailableFeatures(ref licensedFeatures));
                Assert.IsNotEmpty(licensedFeatures);
                var feature = GetFeature();
                // GetAvailableFeatures fills the array through ref, and the subclass's feature
                // must be one of its entries, compared with exact string equality.
                Assert.IsTrue(licensedFeatures.Any(f=>f==feature));
            }
        }

        [Test]
        public void TestIsServer()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                // isServer starts false, so the second assertion passes only if IsServer writes
                // true.
                bool isServer = false;
                Assert.IsTrue(dAuthClient.IsServer(GetFeature(), ref isServer));
                Assert.IsTrue(isServer);
            }
        }

        #endregion

        /// <summary>
        /// The category lets a test run include or exclude this timing check by name.
        /// </summary>
        [Test]
        [Category("Performance")]
        public void PerformanceTest()
        {
            using (var dAuthClient = new DAuthClient(false, true))
            {
                var feature = GetFeature();
                var supportedFeatureVersions = GetSupportedFeatureVersions();
                // The version is looked up before the timer starts, so enumerating the subclass's
                // sequence is not measured.
                var firstVersion = supportedFeatureVersions.First();
                var timer = new Stopwatch();
                timer.Start();
                for (int i = 0; i < 10; i++)
                {
                    Assert.IsTrue(dAuthClient.CheckOut(feature, firstVersion));
                    Assert.IsTrue(dAuthClient.CheckIn(feature));
                    Console.Error.WriteLine("Round :" + i);
                }
                timer.Stop();
                // TimeSpan(0, 0, 0, 3) is three seconds, so the ten rounds must average under 300
                // ms each, and that time includes the console writes inside the loop.
                Assert.Less(timer.Elapsed, new TimeSpan(0, 0, 0, 3));
            }
        }
    }
}
