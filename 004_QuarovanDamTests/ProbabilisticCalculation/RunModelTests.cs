/*
 * Builds run models and their file handlers, hands them input values and checks what they write or
 * return: compiled C# and Python models, an ini handler, a column input handler, a prn response
 * handler and an external executable. Tests that write files work in a fresh temporary directory
 * or file and delete it in a finally block, so an assertion failure leaves nothing behind. SetUp
 * and TearDown switch the process's current directory to the test directory for each test and
 * restore it afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using NUnit.Framework;
using Quarovan.Probabilistic.Calculation;
using Quarovan.Probabilistic.Calculation.RunModels;

namespace Quarovan.Dam.Tests.ProbabilisticCalculation
{
    /// <summary>
    /// A C# run model compiled at run time from the user's code (the compiler is given
    /// Quarovan.Standard.dll, Quarovan.Probabilistic.dll and Quarovan.Probabilistic.Calculation.dll,
    /// found in the test directory).
    /// </summary>
    [TestFixture]
    public class RunModelTests
    {
        /// <summary>
        /// The current directory from before the test; the setting is process-wide, so TearDown
        /// must put it back or later tests would resolve relative paths against the test directory.
        /// </summary>
        private string currentDirectory;

        [SetUp]
        public void SetUp()
        {
            currentDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;
        }

        [TearDown]
        public void TearDown()
        {
            Environment.CurrentDirectory = currentDirectory;
        }

        /// <summary>
        /// The order of InputParameters is the order of the values in x passed to GetResponse, so r
        /// takes x[0] and s takes x[1]; the source code assigns the output z from them.
        /// </summary>
        private static CompiledRunModel CreateModel(string sourceCode)
        {
            var runModel = new CompiledRunModel();
            runModel.InputParameters.Add(new CompiledRunModelParameter { Name = "r" });
            runModel.InputParameters.Add(new CompiledRunModelParameter { Name = "s" });
            runModel.OutputParameters.Add(new CompiledRunModelParameter { Name = "z" });
            runModel.SourceCode = sourceCode;
            return runModel;
        }

        [Test]
        public void CSharpModelIsCompiledAndEvaluated()
        {
            var runModel = CreateModel("z = r - s * s;");

            Assert.IsEmpty(runModel.Validate());
            Assert.IsTrue(runModel.IsValid());
            CollectionAssert.AreEqual(new[] { "r", "s" }, runModel.GetInputParameters());
            CollectionAssert.AreEqual(new[] { "z" }, runModel.GetResponseParameters());

            // z = 10 - 3 * 3 = 1
            string location = null;
            // The location is passed by reference and starts as null here.
            CollectionAssert.AreEqual(new[] { 1.0 }, runModel.GetResponse(new[] { 10.0, 3.0 }, ref location));
        }

        [Test]
        public void InvalidCSharpModelGivesValidationError()
        {
            // The assignment lacks a right operand, so compiling fails: Validate returns at least
            // one result, the first of type Error, and IsValid is false.
            var runModel = CreateModel("z = r - ;");

            var results = runModel.Validate();

            Assert.IsNotEmpty(results);
            Assert.AreEqual(Quarovan.Standard.Validation.ValidationResultType.Error, results[0].MessageType);
            Assert.IsFalse(runModel.IsValid());
        }

        [Test]
        public void IniInputOfSelectedRunIsWrittenToItsOwnParameters()
        {
            var modelData = new RunModelData { Runs = 2 };
            // With ValuePerRun, Dike.Height takes one value per run (two here) in x, while
            // Soil.Weight, without it, takes a single value after them.
            modelData.InputTemplates.Add(new ParameterTemplate("Dike") { Attribute = "Height", ValuePerRun = true });
            modelData.InputTemplates.Add(new ParameterTemplate("Soil") { Attribute = "Weight" });
            var handler = new IniInputHandler { RunModelData = modelData };
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            try
            {
                var inputFile = Path.Combine(directory, "model.ini");
                var populatedFile = Path.Combine(directory, "model.run.ini");
                File.WriteAllLines(inputFile, new[] { "[Dike]", "Height = 1", "[Soil]", "Weight = 18" });

                // x holds Run1.Dike.Height, Run2.Dike.Height and Soil.Weight; the second run is applied.
                handler.ApplyInput(inputFile, populatedFile, new[] { 4.0, 5.0, 20.0 }, 1, 2);

                // The template values 1 and 18 are replaced by x[1] = 5 (second run) and x[2] =
                // 20, and the section headers are kept as they are.
                CollectionAssert.AreEqual(new[] { "[Dike]", "Height = 5", "[Soil]", "Weight = 20" }, File.ReadAllLines(populatedFile));
            }
            finally
            {
                // The recursive delete removes the directory with both ini files in it.
                Directory.Delete(directory, true);
            }
        }

        [Test]
        public void ColumnInputWithoutALineOfAllHeadersIsNotWritten()
        {
            var modelData = new RunModelData();
            modelData.InputTemplates.Add(new ParameterTemplate { ColumnHeader = "Height" });
            modelData.InputTemplates.Add(new ParameterTemplate { ColumnHeader = "Width" });
            // Each template names the column header its value should go under, in the order of the
            // values in x.
            var handler = new InputFileHandler { RunModelData = modelData };
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            try
            {
                var inputFile = Path.Combine(directory, "model.txt");
                var populatedFile = Path.Combine(directory, "model.run.txt");
                // No line holds "Width", so the width has no column to go to.
                File.WriteAllLines(inputFile, new[] { "Height  Breadth", "1.0  2.0" });

                // The header line holds Height but not Width, so the handler throws
                // InvalidDataException rather than writing the file with one value missing.
                Assert.Throws<InvalidDataException>(() => handler.ApplyInput(inputFile, populatedFile, new[] { 4.0, 5.0 }));
                // The throw leaves no partly written populated file behind.
                Assert.IsFalse(File.Exists(populatedFile));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Test]
        public void PrnResponseOfMissingColumnKeepsTheNextColumnInItsPlace()
        {
            var modelData = new RunModelData();
            modelData.ResponseTemplates.Add(new ParameterTemplate { ColumnHeader = "Height" });
            modelData.ResponseTemplates.Add(new ParameterTemplate { ColumnHeader = "Width" });
            var handler = new ResponseFileHandler { RunModelData = modelData };
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".prn");
            // Width is the second name on the header line and takes the second value of the data
            // row, 5.0; Height finds no column and gives NaN, which does not shift Width into the
            // first column.
            var block = new[] { "Timestep 1 year 2020", "", "", "HeightMax Width", "", "1", "3.0 5.0" };
            // The file holds the block twice; both copies carry the same values, so the expected
            // result holds whichever block is read.
            File.WriteAllLines(file, block.Concat(block));
            try
            {
                // "Height" is only part of the name "HeightMax", so its value is missing.
                CollectionAssert.AreEqual(new[] { "Height", "Width" }, handler.GetResponseParameters(file));
                CollectionAssert.AreEqual(new[] { double.NaN, 5.0 }, handler.GetResponse(file, null));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Test]
        public void ExecutableOutputPlaceholderIsTheOutputFile()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var caseDirectory = Path.Combine(directory, "case");
            // The input file lives in its own case directory, which CopyInputType.Directory copies
            // as a whole for the run.
            Directory.CreateDirectory(caseDirectory);
            try
            {
                var inputFile = Path.Combine(caseDirectory, "model.txt");
                File.WriteAllText(inputFile, "a = 1");
                var script = Path.Combine(directory, "model.sh");
                // The script writes "z = 3" to its second argument, which the Arguments string
                // fills with the {output} placeholder.
                File.WriteAllText(script, "#!/bin/sh\necho \"z = 3\" > \"$2\"\n");
                // chmod marks the script as executable; this step needs a Unix-like system with
                // chmod and /bin/sh.
                System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();

                var runModel = new ExecutableRunModel { ExecutableFileInfo = new FileInfo(script), Arguments = "{input} {output}" };
                runModel.ModelData.CopyInputType = SystemInputType.Directory;
                runModel.ModelData.InputFileInfo = new FileInfo(inputFile);
                runModel.ModelData.OutputFiles = "out.txt";
                runModel.ModelData.ResponseTemplates.Add(new ParameterTemplate("z"));

                string location = null;
                // The model has no input parameters, so x is empty; the z template reads 3.0 from
                // out.txt.
                CollectionAssert.AreEqual(new[] { 3.0 }, runModel.GetResponse(new double[0], ref location));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Test]
        public void SelectedRunChoicesAreTheRunNames()
        {
            var modelData = new RunModelData { Runs = 3 };

            // For Runs = 3 the domain of the selected run is the names Run1 to Run3, numbered from
            // one.
            CollectionAssert.AreEqual(new[] { "Run1", "Run2", "Run3" }, modelData.GetDomain("SelectedRunString"));
        }

        [Test]
        public void PythonModelWithManyInputsAndOutputsGivesAllItsResponses()
        {
            // The first python3 found in a PATH directory is used; with none found, python stays
            // null and Assert.Ignore ends the test as ignored.
            string python = (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator)
                .Select(directory => Path.Combine(directory, "python3")).FirstOrDefault(File.Exists);
            if (python == null)
            {
                Assert.Ignore("python3 is not installed");
            }

            var runModel = new CompiledRunModel();
            runModel.PythonModel.PythonFile = new FileInfo(python);
            // The server binds to the address Python gives the host name, which Mono's lookup may
            // not list, so the client is pointed at that address.
            var lookup = new ProcessStartInfo(python, "-c \"import socket; print(socket.gethostbyname(socket.gethostname()))\"")
                { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process process = Process.Start(lookup))
            {
                // The private field is found by name; if that name does not match, GetField
                // returns null and SetValue throws NullReferenceException.
                typeof(PythonModel).GetField("preferredIpAddress", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(runModel.PythonModel, IPAddress.Parse(process.StandardOutput.ReadLine()));
            }

            runModel.Language = CompileLanguageType.Python;
            // Output names z0 to z99; each output zN gets a matching input named rzN.
            var names = Enumerable.Range(0, 100).Select(i => "z" + i).ToArray();
            foreach (string name in names)
            {
                runModel.InputParameters.Add(new CompiledRunModelParameter { Name = "r" + name });
                runModel.OutputParameters.Add(new CompiledRunModelParameter { Name = name });
            }

            // The request and the reply each hold 100 values of 15 digits or more, far more than
            // 1024 bytes.
            runModel.SourceCode = string.Join(" = ", names) + " = rz99 / 4";
            try
            {
                string location = null;
                double[] x = Enumerable.Repeat(0.123456789012345, 100).ToArray();
                double[] expected = Enumerable.Repeat(0.123456789012345 / 4, 100).ToArray();
                CollectionAssert.AreEqual(expected, runModel.GetResponse(x, ref location));
                // The second call reuses the same model and must again return all 100 values,
                // after the state the first call left.
                CollectionAssert.AreEqual(expected, runModel.GetResponse(x, ref location));
            }
            finally
            {
                // Stopping the server in finally ends it even when an assertion fails.
                runModel.StopServer();
            }
        }
    }
}
