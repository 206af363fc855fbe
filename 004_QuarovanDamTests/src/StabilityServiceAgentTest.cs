/*
 * NUnit tests for StabilityServiceAgent.ExtractStabilityResults, covering a readable project file,
 * a missing file, empty, blank or null names, and an input file expected to fail. One agent
 * instance is created in fixture setup and shared by every test.
 */
using System;
using System.IO;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Tests for StabilityServiceAgent
    /// </summary>
    [TestFixture]
    public class StabilityServiceAgentTest
    {
        /// <summary>
        /// Both paths are relative, so they resolve against the test run's working directory.
        /// </summary>
        private const string NormalTestFile = @"..\..\..\data\dam\mstabfiles\zuivering Gendt.sti";
        private const string BadTestFile = @"..\..\..\data\dam\mstabfiles\BadInputFile.sti";
        private StabilityServiceAgent agent;
        /// <summary>
        /// Perform fixture setup for classtests
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            agent = new StabilityServiceAgent();
        }

        [Test]
        public void CanPerformCalculation()
        {
            MStabResults results = agent.ExtractStabilityResults(NormalTestFile);
            // GreaterOrEqual checks its first argument against its second, so this passes only
            // when the zone 1 safety factor is at most 1.276.
            Assert.GreaterOrEqual(1.276, results.zone1.safetyFactor);
        }
        [Test, ExpectedException(typeof(FileNotFoundException))]
        public void ThrowsFileExceptionUsingProjectFileThatNotExists()
        {
            agent.ExtractStabilityResults("teG1_ute7st.sti");
        }
        /// <summary>
        /// Empty, space-only and null names all expect ArgumentException, not a file error.
        /// </summary>
        [Test, ExpectedException(typeof(ArgumentException))]
        public void ThrowsExceptionWhenProjectFileIsEmpty()
        {
            agent.ExtractStabilityResults("");
        }
        [Test, ExpectedException(typeof(ArgumentException))]
        public void ThrowsExceptionWhenProjectFileNameContainsOnlySpaces()
        {
            agent.ExtractStabilityResults(" ");
        }
        [Test, ExpectedException(typeof(ArgumentException))]
        public void ThrowsExceptionWhenProjectFileNameIsNull()
        {
            agent.ExtractStabilityResults(null);
        }
        /// <summary>
        /// Expects the agent's own exception type for an input file that exists.
        /// </summary>
        [Test, ExpectedException(typeof(StabilityServiceAgentException))]
        public void ThrowsExceptionWhenOutputFileIsNotFound()
        {
            agent.ExtractStabilityResults(BadTestFile);
        }
    }
}
