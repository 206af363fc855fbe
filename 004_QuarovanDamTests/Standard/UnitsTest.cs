using System;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class UnitsTest
    {
        /// <summary>
        /// Runs a test with the known units registered and the user unit of a type set to the given
        /// unit; the user's former unit of that type is set again afterwards.
        /// </summary>
        internal static void WithUserUnit(UnitType unitType, Enum unit, Action test)
        {
            Assert.IsNotNull(KnownUnits.Units); // registers the known units
            var former = UnitsManager.GetUserUnitIndex(unitType);
            try
            {
                UnitsManager.SetUserUnitIndex(unitType, unit);
                test();
            }
            finally
            {
                UnitsManager.SetUserUnitIndex(unitType, former);
            }
        }

        [Test]
        public void LengthIsShownInTheUserUnitAndStoredInMeters()
        {
            WithUserUnit(UnitType.Length, GeometryLengthUnit.mm, () =>
            {
                // 2 m is 2 * 1000 = 2000 mm; back: 2000 / 1000 = 2 m.
                Assert.AreEqual(2000.0, UnitsManager.GetUserValue(UnitType.Length, 2.0), 1e-9);
                Assert.AreEqual(2.0, UnitsManager.GetBaseValue(UnitType.Length, 2000.0), 1e-12);

                UnitsManager.SetUserUnitIndex(UnitType.Length, GeometryLengthUnit.ft);
                // 0.3048 m is exactly one foot.
                Assert.AreEqual(1.0, UnitsManager.GetUserValue(UnitType.Length, 0.3048), 1e-12);
            });
        }

        [Test]
        public void OptionalLengthInATableIsShownInTheUserUnitAndStoredInMeters()
        {
            WithUserUnit(UnitType.Length, GeometryLengthUnit.cm, () =>
            {
                var scenario = new Scenario { RiverLevel = 4.75 };
                var riverLevel = PropertyInfoSupport.GetPropertyInfo(typeof(Scenario), nameof(Scenario.RiverLevel));
                Assert.AreEqual(475.0, (double)riverLevel.GetUserValue(scenario), 1e-9);

                riverLevel.SetUserValue(scenario, 500.0);
                Assert.AreEqual(5.0, scenario.RiverLevel.Value, 1e-12);

                // No value stays empty.
                riverLevel.SetUserValue(scenario, null);
                Assert.IsNull(riverLevel.GetUserValue(scenario));
            });
        }
    }
}
