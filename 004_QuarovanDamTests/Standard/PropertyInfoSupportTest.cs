using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Standard.Reflection;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class PropertyInfoSupportTest
    {
        /// <summary>
        /// A table without named columns (a location's Scenarios page) takes the type's properties:
        /// those marked [Browsable(false)], as a scenario's results, errors and model factors, are left out.
        /// </summary>
        [Test]
        public void TableColumnsLeaveOutPropertiesThatAreNotBrowsable()
        {
            var names = PropertyInfoSupport.GetProperties(typeof(Scenario), new string[0]).Select(p => p.Name).ToList();
            CollectionAssert.Contains(names, nameof(Scenario.RiverLevel));
            CollectionAssert.DoesNotContain(names, nameof(Scenario.CalculationResults));
            CollectionAssert.DoesNotContain(names, nameof(Scenario.Errors));
            CollectionAssert.DoesNotContain(names, nameof(Scenario.ModelFactors));
        }
    }
}
