/*
 * Checks that CalculationParametersAssembler turns a sample calculation-parameters XML file into a
 * domain object with the expected settings. The XML is loaded once for the whole fixture and
 * shared by every test, while each test gets a new assembler from the per-test setup. The document
 * is validated against the assembler's schema before conversion, so a schema problem is reported
 * with its own message instead of surfacing later as a wrong property value.
 */
using System.Xml.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test class for <see cref="CalculationParametersAssembler"/>.
    /// </summary>
    [TestFixture]
    public class CalculationParametersAssemblerTest
    {
        /// <summary>
        /// This is a relative path, resolved against the process's current directory, so the
        /// TestData folder must be reachable from there when the tests run.
        /// </summary>
        private const string testFileName = @"TestData\SampleCalculationParameters.xml";
        private const double Precision = 1e-08;
        /// <summary>
        /// The document is loaded once in TestFixtureSetup and is then only read, so a test that
        /// modified it would affect every later test in the fixture.
        /// </summary>
        private XDocument testDoc;
        private CalculationParametersAssembler assembler;

        /// <summary>
        /// Setup for every single test within this fixture.
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
            // A fresh instance for each test keeps any state the assembler holds from carrying
            // over between tests.
            assembler = new CalculationParametersAssembler();
        }

        /// <summary>
        /// Setup for the entire test fixture
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
            testDoc = XDocument.Load(testFileName);
        }

        /// <summary>
        /// Tests the creation of an object form a DTO
        /// </summary>
        [Test]
        public void CreateEntityFromDto()
        {
            string message;
            // When validation fails, ValidateSchema returns false and fills message; Assert.Fail
            // then stops the test, so CreateDomainObject never receives a document that failed
            // validation.
            if (!assembler.ValidateSchema(testDoc, out message))
            {
                Assert.Fail("SCHEMA VALIDATION: " + message);
            }

            // Create entity from parsed document
            var entity = assembler.CreateDomainObject(testDoc);

            Assert.IsNotNull(entity);
            Assert.IsNotNull(entity.CalculationModules);
            // Every module flag is expected to be true, so the sample file must switch on all of
            // them; a false flag fails with that flag's name as the message.
            Assert.IsTrue(entity.CalculationModules.StabilityOutside, "CalculationModules.StabilityOutside");
            Assert.IsTrue(entity.CalculationModules.StabilityInside, "CalculationModules.Stability");
            Assert.IsTrue(entity.CalculationModules.PipingWti, "CalculationModules.PipingWti");
            Assert.IsTrue(entity.CalculationModules.PipingBligh, "CalculationModules.PipingBligh");
            Assert.IsTrue(entity.CalculationModules.PipingSellmeijer, "CalculationModules.PipingSellmeijer");
            Assert.IsTrue(entity.CalculationModules.PipingSellmeijerProbabilistic, "CalculationModules.PipingSellmeijerProbabilistic");
            Assert.IsTrue(entity.CalculationModules.PipingIJkdijk, "CalculationModules.PipingIJkdijk");
            Assert.IsTrue(entity.CalculationModules.Overtopping, "CalculationModules.Overtopping");

            // MStabParameters is checked for null first, so a missing object fails here with a
            // clear assertion instead of a NullReferenceException in the lines below.
            Assert.IsNotNull(entity.MStabParameters);
            Assert.AreEqual(false, entity.MStabParameters.IsCalculateAllStabilityProjectsAtOnce, "MStabParameters.IsCalculateAllStabilityProjectsAtOnce");
            Assert.AreEqual(MStabModelType.Bishop, entity.MStabParameters.Model, "MStabParameters.Model");
            Assert.AreEqual(MStabShearStrength.Greenfield, entity.MStabParameters.ShearStrength, "MStabParameters.ShearStrength");
            Assert.AreEqual(MStabSearchMethod.Grid, entity.MStabParameters.SearchMethod, "MStabParameters.SearchMethod");
            Assert.AreEqual(false, entity.MStabParameters.IsProbabilistic, "MStabParameters.IsProbabilistic");
            // ZonesType is checked with Equals inside IsTrue, so a failure reports only the
            // message and not the actual zones type found.
            Assert.IsTrue(entity.MStabParameters.CalculationOptions.ZonesType.Equals(MStabZonesType.Layer), "MStabParameters.CalculationOptions.ZonesType");
            Assert.AreEqual(true, entity.MStabParameters.IsOverrulePLLineCreationMethod, "MStabParameters.IsOverrulePLLineCreationMethod");
            Assert.AreEqual(PLLineCreationMethod.DStability, entity.MStabParameters.PLLineCreationMethod, "MStabParameters.PLLineCreationMethod");
        }
    }
}
