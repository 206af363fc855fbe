/*
 * Checks how DamContext maps a type to its named column filters and each filter to column names.
 * Scenario stands as the type with filters and the test class itself as a type without them. An
 * unknown type or filter name must yield null, not an empty list.
 */
using System;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Forms;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    public class DamContextTest
    {
        private DamContext context;

        [SetUp]
        public void SetUp()
        {
            // A new context per test keeps results from one test from reaching the next.
            context = new DamContext();
        }

        [Test]
        public void DamContext_GetColumnNamedFiltersOfKnownType_ReturnListOfKnownNamedFilters()
        {
            // call
            var columnNamedFilters = context.GetColumnNamedFilters(knownType);

            // assert
            Assert.NotNull(columnNamedFilters);
            // Each filter name the context reports must also resolve to a column list.
            foreach (var columnNamedFilter in columnNamedFilters)
            {
                Assert.NotNull(context.GetFilteredColumns(knownType, columnNamedFilter));
            }
        }

        [Test]
        public void DamContext_GetColumNamedFiltersOfUnknownType_ReturnsNull()
        {
            // call
            var columnNamedFilters = context.GetColumnNamedFilters(GetType());

            // assert
            Assert.IsNull(columnNamedFilters);
        }

        [Test]
        public void DamContext_GetNamedFiltersOfKnownTypeUnknownFilter_ReturnsNull()
        {
            // setup
            const string unknownFilter = "UnknownNamedFilter";

            // assert
            var columnNamedFilters = context.GetColumnNamedFilters(knownType);
            // Guard step: the made-up name must truly be absent, so the null asserted below comes
            // from an unknown name on a known type.
            CollectionAssert.DoesNotContain(columnNamedFilters, unknownFilter);

            // call
            var filteredFilters = context.GetFilteredColumns(knownType, unknownFilter);

            // assert
            Assert.IsNull(filteredFilters);
        }

        [Test]
        public void DamContext_GetNamedFiltersOfUnknownTypeRandomFilter_ReturnsNull()
        {
            // setup
            const string unknownFilter = "RandomNamedFilter";

            // call
            var filteredFilters = context.GetFilteredColumns(GetType(), unknownFilter);

            // assert
            Assert.IsNull(filteredFilters);
        }

        [Test]
        public void DamContext_GetNamedFiltersOfKnownTypeKnownFilter_ReturnsListOfPropertyNamesInType()
        {
            // setup
            var columnNamedFilters = context.GetColumnNamedFilters(knownType);
            // First() throws if the list is null or empty, so this test also needs Scenario to
            // have at least one named filter.
            var knownFilter = columnNamedFilters.First();

            // call
            var filteredFilters = context.GetFilteredColumns(knownType, knownFilter);

            // assert
            Assert.IsNotNull(filteredFilters);
            foreach (var filteredFilter in filteredFilters)
            {
                // Type.GetMember(string) returns an empty array when no public member has that
                // name, so every filtered column must name a public member of Scenario.
                Assert.IsNotEmpty(knownType.GetMember(filteredFilter)); // list must contain at least 1 member info
            }
        }

        /// <summary>
        /// Field initializers run before SetUp, so every test sees this type.
        /// </summary>
        private Type knownType = typeof(Scenario);
    }
}
