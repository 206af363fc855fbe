/*
 * Tests for DupuitCalculator, which is constructed with the path of an external program and runs a
 * calculation on a project path. Two exception cases check that the constructor rejects a missing
 * program and that Calculate rejects a project whose files cannot be found. The working case,
 * marked Ignore, deletes earlier outputs, runs the calculation for each calculation type, and
 * compares the outputs Unittest.C000 to C002 with reference files UnittestOrg.C000 to C002.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DupuitCalculatorTests
    {
        /// <summary>
        /// Relative paths; Path.GetFullPath resolves them against the current working directory
        /// before they reach the calculator.
        /// </summary>
        private const string cDupuitProgramFullFilename = @".\Dupuit\DikeFlow.exe";
        private const string cDupuitProgramFullFilenameNotExist = @".\DikeFlowNotExist.exe";        
        private const string cProjectPathname = @".\TestData\Dupuit\";
        private const string cProjectFilename = @"Unittest";
        private const string cProjectFilenameOrg = @"UnittestOrg";
        private const string cProjectFilenameNotExist = @"UnittestNotExist";
        
        #region ExceptionCases

        [Test]
        [ExpectedException(typeof(DupuitCalculatorException))]
        public void ThrowsExceptionWhenDupuitProgramNotFound()
        {
            var fullFileNameDupuitProgram = Path.GetFullPath(cDupuitProgramFullFilenameNotExist);
            // Only the constructor runs here, so the expected exception has to be thrown while it
            // checks the program path.
            var dupuitCalculator = new DupuitCalculator(fullFileNameDupuitProgram);
        }

        [ExpectedException(typeof(DupuitCalculatorException))]
        [TestCase(DupuitCalculationType.Regular)]
        public void ThrowsExceptionWhenCalculationFilesNotFound(DupuitCalculationType dupuitCalculationType)
        {
            var fullFileNameDupuitProgram = Path.GetFullPath(cDupuitProgramFullFilename);
            // The program path used here is the one the working case expects to exist, so the
            // expected exception comes from Calculate rather than the constructor.
            var dupuitCalculator = new DupuitCalculator(fullFileNameDupuitProgram)
                                       {DupuitCalculationType = dupuitCalculationType};

            dupuitCalculator.Calculate(Path.Combine(cProjectPathname, cProjectFilenameNotExist));
        }

        #endregion

        #region WorkingCase

        /// <summary>
        /// Appends every line with no separator, so files that differ only in line endings or a
        /// trailing newline compare equal, and "a" + newline + "b" matches "ab".
        /// </summary>
        private string ReadFileToString(string aFilename)
        {
            var result = new StringBuilder();
            using (var textReader = new StreamReader(aFilename))
            {
                string line;
                while ((line = textReader.ReadLine()) != null)
                {
                    result.Append(line);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Compares both files through ReadFileToString, with the same line-ending blindness.
        /// </summary>
        private bool AreFilesEqual(string aFilename1, string aFilename2)
        {
            string content1 = ReadFileToString(aFilename1);
            string content2 = ReadFileToString(aFilename2);
            return content1 == content2;
        }

        [TestCase(DupuitCalculationType.Regular)]
        [TestCase(DupuitCalculationType.Thick)]
        [Ignore("Work in progress")]
        public void CanCallDupuitCalculation(DupuitCalculationType dupuitCalculationType)
        {
            // -----------------------------------------------
            // Setup
            var fullFileNameDupuitProgram = Path.GetFullPath(cDupuitProgramFullFilename);

            // remove any files that possibly may have been created by the last run
            var filenamesPathname = Directory.GetFiles(cProjectPathname, @"Unittest.C???");
            // The pattern Unittest.C??? matches any three-character extension after "C", such as
            // Unittest.C000; removing them stops a file left from an earlier run from passing the
            // existence check.
            foreach (var filenamePathname in filenamesPathname)
            {
                File.Delete(filenamePathname);
            }

            // The calculation type from the test case is set before Calculate is called.
            var dupuitCalculator = new DupuitCalculator(fullFileNameDupuitProgram)
                                       {DupuitCalculationType = dupuitCalculationType};

            // -----------------------------------------------
            // Test
            dupuitCalculator.Calculate(Path.Combine(Path.GetFullPath(cProjectPathname), cProjectFilename));

            // -----------------------------------------------
            // Assert
            var filename = Path.GetFullPath(Path.Combine(cProjectPathname, @"Unittest.C"));
            // Base name of the reference files; extensions are appended below.
            var filenameOrg = Path.GetFullPath(Path.Combine(cProjectPathname, @"UnittestOrg.C"));
            // Three outputs are checked per run: "Unittest.C" + "000" gives Unittest.C000,
            // compared with UnittestOrg.C000, and likewise for 001 and 002.
            var filenamesExt = new List<string> {@"000", @"001", @"002"};
            foreach (var filenameExt in filenamesExt)
            {
                var filename1 = filename + filenameExt;
                var filename2 = filenameOrg + filenameExt;
                // The existence check runs first so a missing output fails with a clear message
                // instead of an exception from StreamReader.
                Assert.IsTrue(File.Exists(filename1), @"Expected output file(s) not present");
                Assert.IsTrue(AreFilesEqual(filename1, filename2), string.Format(@"File '{0}' has incorrect content", filename1));
            }
        }

        #endregion
    }
}
