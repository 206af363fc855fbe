/*
 * NUnit tests for Location that check three things: parameters survive a round trip through
 * name/value pairs, a new instance starts with its documented default values, and PolderLevel and
 * RiverLevel read back what was set. Location is disposable, so each test that builds one wraps it
 * in a using block. Disposal then happens once the assertions have run.
 */
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geometry.TestUtils;
using KellermanSoftware.CompareNetObjects;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class LocationTest
    {
        [Test]
        public void CheckNameValuePairGetSet()
        {
            // The source instance sets only three properties. The target starts from defaults, so
            // any value it ends with must have come through the pairs.
            using (var snapshot = new Location
            {
                Name = "Sand",
                SheetPileLength = 10.1,
                RwBankProtectionBottomLevel = 11.11
            })
            using (var newLocation = new Location())
            {
                // Every pair the source exposes is fed back into the target by key. Only
                // SheetPileLength and RwBankProtectionBottomLevel are checked afterwards, each
                // within 1e-5, and Name is never asserted.
                foreach (var item in snapshot.GetParametersAsNameValuePairs())
                {
                    newLocation.SetParameterFromNameValuePair(item.Key, item.Value);
                }

                Assert.AreEqual(snapshot.SheetPileLength, newLocation.SheetPileLength, 1e-5);
                Assert.AreEqual(snapshot.RwBankProtectionBottomLevel, newLocation.RwBankProtectionBottomLevel, 1e-5);
            }
        }

        [Test]
        public void Location_ConstructNewInstance_HasDefaultValuesSet()
        {
            // Compare returns 0 when SheetPilePoint matches a default-constructed GeometryPoint,
            // so the test checks the point's value rather than its reference.
            var comparer = new GeometryPointComparer();
            var defaultPoint = new GeometryPoint();

            var location = new Location();

            Assert.AreEqual(0, comparer.Compare(defaultPoint, location.SheetPilePoint));
            Assert.AreEqual(false, location.AreLocalXZObjectsCreated);
            Assert.AreEqual(0.0, location.PenetrationLength);
            Assert.AreEqual(0.0, location.TrafficLoad);
            Assert.AreEqual(PLLineCreationMethod.RingtoetsStandard, location.PLLineCreationMethod);
            // The wet offsets here and the dry offsets below share the same defaults: 0.50 and
            // 1.50 at the dike top, then 0.10 and 0.10 lower down.
            Assert.AreEqual(0.50, location.PlLineOffsetBelowDikeTopAtRiver);
            Assert.AreEqual(1.50, location.PlLineOffsetBelowDikeTopAtPolder);
            Assert.AreEqual(0.10, location.PlLineOffsetBelowShoulderBaseInside);
            Assert.AreEqual(0.10, location.PlLineOffsetBelowDikeToeAtPolder);
            Assert.AreEqual(0.50, location.PLLineOffsetDryBelowDikeTopAtRiver);
            Assert.AreEqual(1.50, location.PLLineOffsetDryBelowDikeTopAtPolder);
            Assert.AreEqual(0.10, location.PLLineOffsetDryBelowShoulderBaseInside);
            Assert.AreEqual(0.10, location.PLLineOffsetDryBelowDikeToeAtPolder);
            // The crest-middle and shoulder-crest offsets are nullable, as are their Use flags,
            // and all of them start unset.
            Assert.AreEqual(null, location.PlLineOffsetBelowDikeCrestMiddle);
            Assert.AreEqual(null, location.PlLineOffsetFactorBelowShoulderCrest);
            Assert.AreEqual(null, location.PlLineOffsetDryBelowDikeCrestMiddle);
            Assert.AreEqual(null, location.PlLineOffsetDryFactorBelowShoulderCrest);
            Assert.AreEqual(null, location.UsePlLineOffsetBelowDikeCrestMiddle);
            Assert.AreEqual(null, location.UsePlLineOffsetFactorBelowShoulderCrest);
            Assert.AreEqual(null, location.UsePlLineOffsetDryBelowDikeCrestMiddle);
            Assert.AreEqual(null, location.UsePlLineOffsetDryFactorBelowShoulderCrest);
            Assert.AreEqual(IntrusionVerticalWaterPressureType.Standard, location.IntrusionVerticalWaterPressure);
            // This value is compared within 1e-12 because a repeating one-third cannot equal the
            // 13-digit literal exactly.
            Assert.AreEqual(0.3333333333333, location.StabilityShoulderGrowSlope, 1.0e-12);
            Assert.AreEqual(2.00, location.StabilityShoulderGrowDeltaX);
            Assert.AreEqual(2.00, location.StabilitySlopeAdaptionDeltaX);
        }

        [Test]
        public void PolderLevel_ReadWrite_ShouldGiveExpectedResult()
        {
            const double value = 2.2;
            // The name constructor is combined with an initializer. The exact equality check
            // relies on the getter returning the stored double unchanged.
            using (var location = new Location("test"){PolderLevel = value})
            {
                Assert.AreEqual(2.2, location.PolderLevel);
            }
        }

        [Test]
        public void RiverLevel_ReadWrite_ShouldGiveExpectedResult()
        {
            const double value = 1.1;
            using (var location = new Location("test"){RiverLevel = value})
            {
                Assert.AreEqual(1.1, location.RiverLevel);
            }
        }
    }
}
