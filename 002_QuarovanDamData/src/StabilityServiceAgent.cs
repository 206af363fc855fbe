/*
 * Drives external slope stability programs for a dam project. Project files and geometry
 * conversions come from two DLL wrapper objects. Each calculation runs as a separate executable
 * process, and the code waits for it to exit. Results are then parsed from files the run leaves
 * beside the project. ProgramType is shared state that chooses between SlopeW and M-Stab for the
 * version lookup, project creation, process launch and result extraction, so it must be set before
 * those calls. The expected order is CreateProjectFile, then a Calculate method, then
 * ExtractStabilityResults or ExtractBeta on the same project path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Quarovan.Dam.Data.Properties;
using Quarovan.Geometry;
using Quarovan.Geotechnics.IO;
using Quarovan.Standard;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// This class defines the stability service agent which deals with preparating
    /// a stability project from input XML, calling the stability DLL with this XML, running
    /// the resulting project and finally receiving the results and parsing them.
    /// </summary>
    public class StabilityServiceAgent : IDisposable
    {
        /// <summary>
        /// One wrapper per program. Geometry conversion and piping length always go through the
        /// M-Stab wrapper, whatever ProgramType is.
        /// </summary>
        private readonly DGSMStabDAMInterface mstabDamDll;
        private readonly DGSDAMSlopeWInterface slopeWDamDll;

        /// <summary>
        /// The executable paths start from application settings and can be overwritten through the
        /// properties before a calculation is started.
        /// </summary>
        public StabilityServiceAgent()
        {
            mstabDamDll = new DGSMStabDAMInterface();
            slopeWDamDll = new DGSDAMSlopeWInterface();
            MStabExePath = Settings.Default.MStabExePath;
            SlopeWExePath = Settings.Default.SlopeWExePath;
        }

        public String MStabExePath { get; set; }
        public String SlopeWExePath { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ProgramType"/>.
        /// </summary>
        public ProgramType ProgramType { get; set; }

        /// <summary>
        /// Gets the version of the stability DLL for the current <see cref="ProgramType"/>.
        /// </summary>
        public string GetDllVersion()
        {
            // Any ProgramType other than SlopeW falls through to the M-Stab DLL.
            if (ProgramType == ProgramType.SlopeW)
            {
                return slopeWDamDll.GetDllVersion();
            }

            return mstabDamDll.GetDllVersion();
        }
        
        /// <summary>
        /// Creates input project file for stability calculation.
        /// </summary>
        /// <param name="inputXmlString">
        /// Input XML format. <see cref="DGSMStabDAMInterface.CreateProjectFile(string)"/> for XML format specification.
        /// </param>
        /// <exception cref="StabilityServiceAgentException"></exception>
        public void CreateProjectFile(string inputXmlString)
        {
            // The lock object is the shared Type, so project creation is serialised across every
            // instance of this class, not only per agent.
            lock(typeof(StabilityServiceAgent))
            {
                var result = 0;

                if (ProgramType == ProgramType.SlopeW)
                {
                    result = slopeWDamDll.CreateProjectFile(inputXmlString);
                    // Only a positive return code is treated as failure; the message is read back
                    // from the same DLL that produced the code.
                    if (result > 0)
                    {
                        var outputString = slopeWDamDll.ErrorMessage();
                        throw new StabilityServiceAgentException(outputString);
                    }
                    return;
                } 
                result = mstabDamDll.CreateProjectFile(inputXmlString);
                if (result > 0)
                {
                    var outputString = mstabDamDll.ErrorMessage();
                    throw new StabilityServiceAgentException(outputString);
                } 
            }
        }

        /// <summary>
        /// This method will convert a 2D geometry into a 1D geometry.
        /// </summary>
        /// <param name="inputXML">The geometry in input, with 2Dv15 data </param>
        /// <param name="outputXML">The geometry in output, with 1Dv22 data</param>
        public void ConvertGeometry2DTo1D(string inputXML, ref StringBuilder outputXML)
        {
            // The DLL fills outputXML and writes a size back into outputBufferSize. When the first
            // call returns 8, the call is repeated once with a new StringBuilder whose capacity is
            // that returned size. Any other non-zero result, including a second 8, becomes an
            // exception.
            int outputBufferSize = 10000;
            outputXML = new StringBuilder(outputBufferSize); 
           
            var result = mstabDamDll.Geometry2DTo1DConversion(inputXML, outputXML, ref outputBufferSize);
            if (result == 8)
            {
                outputXML = new StringBuilder(outputBufferSize);
                result = mstabDamDll.Geometry2DTo1DConversion(inputXML, outputXML, ref outputBufferSize);
            }

            if (result != DgsStandardDllInterface.DllErrorNone)
            {
                throw new StabilityServiceAgentException(mstabDamDll.ErrorMessage());
            }
        }

        /// <summary>
        /// Same two-attempt pattern as ConvertGeometry2DTo1D: start at capacity 10000, retry once
        /// on result 8 with the size the DLL wrote back, then throw on anything but DllErrorNone.
        /// </summary>
        public void CreateGeometry2DDataFromGeometry2D(string inputXML, ref StringBuilder outputXML)
        {
            int outputBufferSize = 10000;
            outputXML = new StringBuilder(outputBufferSize);

            var result = mstabDamDll.CreateGeometry2DDataFromGeometry2D(inputXML, outputXML, ref outputBufferSize);
            if (result == 8)
            {
                outputXML = new StringBuilder(outputBufferSize);
                result = mstabDamDll.CreateGeometry2DDataFromGeometry2D(inputXML, outputXML, ref outputBufferSize);
            }

            if (result != DgsStandardDllInterface.DllErrorNone)
            {
                throw new StabilityServiceAgentException(mstabDamDll.ErrorMessage());
            }
        }
        
        /// <summary>
        /// Calculate the pipingLength from headLine.
        /// </summary>
        /// <param name="headLine"> The polyline containing the headLine</param>
        /// <returns> The pipingLength</returns>
        public double CalculatePipingLength(PolyLine<GeometryPoint> headLine)
        {
            // A null headLine throws NullReferenceException here. An empty one passes a
            // zero-length array and a count of 0 to the DLL.
            int nrOfPoints = headLine.Points.Count;

            // Each point's X and Z go into a coordinate array that is passed by ref, together with
            // the point count, to the M-Stab DLL, which returns the length directly.
            var coordinates = new DGSMStabDAMInterface.LegacyCoordinate[nrOfPoints];
            var xOfz = new double[nrOfPoints*2];
            for (int i = 0; i < nrOfPoints; i++)
            {
                coordinates[i].x = headLine.Points[i].X;
                coordinates[i].z = headLine.Points[i].Z;
                xOfz[i*2] = headLine.Points[i].X;
                xOfz[i*2+1] = headLine.Points[i].Z;
            }

            double pipingLength = mstabDamDll.PipingLengthCalculation(nrOfPoints, ref coordinates);
            return pipingLength;
        }

        /// <summary>
        /// Executes M-Stab calculation of all project files found in the directory located at directoryPath.
        /// Note M-Stab calculation is synchronous.
        /// </summary>
        /// <param name="directoryPath">path to directory in which project files are located</param>
        public void CalculateMStabDirectory(string directoryPath)
        {
            // Validation runs before the try block, so exceptions from these checks reach the
            // caller unwrapped. Only ArgumentNullException and FileNotFoundException raised during
            // the run are converted to StabilityServiceAgentException.
            ThrowHelper.ThrowIfStringArgumentNullOrEmpty(directoryPath,
                                                         StringResourceNames.ProjectFileNameNullOrEmpty);
            ThrowHelper.ThrowIfDirectoryNotExist(directoryPath, StringResourceNames.ProjectFileNotExist);
            ThrowHelper.ThrowIfFileNotExist(MStabExePath, StringResourceNames.MStabExecutableFileNameNotFound);
            try
            {
                // A directory path makes the M-Stab ini file list every .sti file in that folder,
                // so one process run calculates all of them.
                ProcessInputfFile(directoryPath);
            }
            catch (ArgumentNullException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
        }
        
        /// <summary>
        /// Executes M-Stab calculation of MStab project at projectFilePath. Note M-Stab calculation is synchronous.
        /// </summary>
        /// <param name="projectFilePath">path to mstab project file for machine</param>
        public void CalculateMStabProject(string projectFilePath)
        {
            // The executable that runs is chosen by ProgramType inside ProcessInputfFile, not by
            // which Calculate method is called, so ProgramType must match the file being
            // calculated.
            ThrowHelper.ThrowIfStringArgumentNullOrEmpty(projectFilePath,
                                                         StringResourceNames.ProjectFileNameNullOrEmpty);
            ThrowHelper.ThrowIfFileNotExist(projectFilePath, StringResourceNames.ProjectFileNotExist);
            ThrowHelper.ThrowIfFileNotExist(MStabExePath, StringResourceNames.MStabExecutableFileNameNotFound);
            try
            {
                ProcessInputfFile(projectFilePath);
            }
            catch (ArgumentNullException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Executes SlopeW calculation of SlopeW project at projectFilePath. Note SlopeW calculation is synchronous.
        /// </summary>
        /// <param name="projectFilePath">path to SlopeW project file for machine</param>
        public void CalculateSlopeWProject(string projectFilePath)
        {
            // Checks SlopeWExePath rather than MStabExePath, but otherwise follows the same
            // validate-then-run flow as the M-Stab methods.
            ThrowHelper.ThrowIfStringArgumentNullOrEmpty(projectFilePath,
                                                         StringResourceNames.ProjectFileNameNullOrEmpty);
            ThrowHelper.ThrowIfFileNotExist(projectFilePath, StringResourceNames.ProjectFileNotExist);
            ThrowHelper.ThrowIfFileNotExist(SlopeWExePath, StringResourceNames.SlopeWExecutableFileNameNotFound);
            try
            {
                ProcessInputfFile(projectFilePath);
            }
            catch (ArgumentNullException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Parses the results from the results file and return them as
        /// <see cref="MStabResults"/>.
        /// Before this method is called the results file is created
        /// by running the project file.
        /// </summary>
        /// <param name="projectFileName">
        /// Name of the project file that was the input in the calculation program.
        /// </param>
        /// <returns>Instance of <see cref="MStabResults"/> class which contains
        /// factors of safety extracted from the results file.</returns>
        public MStabResults ExtractStabilityResults(string projectFileName)
        {
            // Only the project file's existence is checked up front. A missing result file
            // surfaces later as FileNotFoundException from the parse helpers.
            ThrowHelper.ThrowIfStringArgumentNullOrEmpty(projectFileName,
                                                         StringResourceNames.ProjectFileNameNullOrEmpty);

            // Check for file containing output
            ThrowHelper.ThrowIfFileNotExist(projectFileName, StringResourceNames.ProjectFileNotExist);

            try
            {
                // For SlopeW, the result file lives in a per-project subfolder (see
                // GetSlopeWOutputFileName). For M-Stab, it is the .std file next to the project,
                // e.g. C:\w\dike.sti gives C:\w\dike.std.
                if (ProgramType == ProgramType.SlopeW)
                {
                    var slopeWoutputFile = GetSlopeWOutputFileName(projectFileName);
                    return ParseSlopeWResultsFromOutputFile(slopeWoutputFile);
                }
                var outputFile = Path.Combine(Path.GetDirectoryName(projectFileName),
                                              GetOutputFileName(projectFileName));
                return ParseMStabResultsFromOutputFile(outputFile);
            }
            catch (ArgumentNullException ex)
            {
                var translatedMessage = LocalizationManager.GetTranslatedText(GetType(),
                                                                              "CouldNotExtractSafetyFactor");
                throw new StabilityServiceAgentException(translatedMessage, ex);
            }
            catch (FileNotFoundException ex)
            {
                // add error message from .err file if present
                var translatedMessage = LocalizationManager.GetTranslatedText(GetType(),
                                                                              "CouldNotExtractSafetyFactor");
                // The .err path is derived from the M-Stab .std name for either program type. Its
                // first message replaces the generic translated text when one is found.
                var outputFile = Path.Combine(Path.GetDirectoryName(projectFileName),
                                              GetOutputFileName(projectFileName));

                var messages = ParseMStabErrorFile(outputFile);
                // If no .err file exists or it has no marked block, the generic translated message
                // is kept.
                if (messages.Length > 0)
                {
                    translatedMessage = messages[0];
                }

                throw new StabilityServiceAgentException(translatedMessage, ex);
            }
        }

        /// <summary>
        /// Parses the reliability index (beta) from the results file.
        /// Before this method is called the results file is created
        /// by running the M-Stab project file.
        /// </summary>
        /// <param name="projectFileName">
        /// Name of the project file that was the input in MStab program.
        /// </param>
        /// <returns>beta.</returns>
        public double ExtractBeta(string projectFileName)
        {
            // The beta value is read from the same .std file that M-Stab results use; ProgramType
            // is not consulted here.
            ThrowHelper.ThrowIfStringArgumentNullOrEmpty(projectFileName,
                                                         StringResourceNames.ProjectFileNameNullOrEmpty);

            // Check for file containing output
            ThrowHelper.ThrowIfFileNotExist(projectFileName, StringResourceNames.ProjectFileNotExist);
            var outputFile = Path.Combine(Path.GetDirectoryName(projectFileName), GetOutputFileName(projectFileName));
            try
            {
                return ParseBetaFromOutputFile(outputFile);
            }
            catch (ArgumentNullException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new StabilityServiceAgentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds a temporary ini file that drives M-Stab in batch mode and returns its path;
        /// ProcessInputfFile deletes it after the run.
        /// </summary>
        private string CreateMStabIniFile(string inputFileName)
        {
           // GetTempFileName creates an empty file to reserve a unique name. The ini uses the same
           // name with an .ini extension, and the reserved file is deleted once the ini has been
           // written.
           var tempFile = Path.GetTempFileName();
           var tempiniFile = Path.ChangeExtension(tempFile, "ini");
            var folderPath = Path.GetDirectoryName(MStabExePath);
            var existingIniFile = Path.Combine(folderPath, "DGeoStability.ini");

            var iniFileContents = "[D-Geo Stability batch processing]";
            // A folder gets Path plus Filespec=*.sti; anything else is written as a single
            // InputFileName. Example: C:\w\dike.sti gives the header line followed by
            // InputFileName=C:\w\dike.sti and the three plot settings.
            if (Directory.Exists(inputFileName))
            {
                iniFileContents += Environment.NewLine + "Path=" + inputFileName;
                iniFileContents += Environment.NewLine + "Filespec=*.sti";
            }
            else
            {
                iniFileContents += Environment.NewLine + "InputFileName=" + inputFileName;
            }
            iniFileContents += Environment.NewLine + "Plot Critical Circle=1";
            iniFileContents += Environment.NewLine + "PlotWMF=1";
            iniFileContents += Environment.NewLine + "PlotJPeg=1";

            // An existing DGeoStability.ini beside the executable is appended after a blank line,
            // so its settings follow the batch section.
            if (File.Exists(existingIniFile))
            {
                var existingIniContents = File.ReadAllText(existingIniFile);
                iniFileContents += Environment.NewLine + Environment.NewLine + existingIniContents;
            }

            File.WriteAllText(tempiniFile, iniFileContents);
            File.Delete(tempFile);

            return tempiniFile;
        }

        /// <summary>
        /// Launches the selected executable with arguments built from the path and blocks until it
        /// exits. workingDirectory actually holds the executable path and is used as the process
        /// FileName.
        /// </summary>
        private void ProcessInputfFile(string folderOrFileName)
        {
            string arguments = "";
            string workingDirectory = "";
            string temporaryIniFileName = "";

            if (ProgramType == ProgramType.SlopeW)
            {
                workingDirectory = SlopeWExePath;
                // Example: C:\w\dike.gsz gives arguments  /s /x "C:\w\dike.gsz" "dike" (the string
                // starts with a space).
                arguments = " /s /x \"" + folderOrFileName + "\" \"" +
                            Path.GetFileNameWithoutExtension(folderOrFileName) + "\"";
            }
            else
            {
                workingDirectory = MStabExePath;
                temporaryIniFileName = CreateMStabIniFile(folderOrFileName);
                arguments = string.Format("/b \"{0}\"", temporaryIniFileName);
            }

            // UseShellExecute is false, so FileName must point directly at the executable file.
            var process = new Process
                              {
                                  StartInfo =
                                      {
                                          FileName = workingDirectory,
                                          Arguments = arguments,
                                          UseShellExecute = false
                                      }
                              };

           
                // The process is handed to KillOnAbort before it is started.
                Quarovan.Standard.Parallel.KillOnAbort(process);
                   process.Start();
                try
                {
                    // An interrupt while waiting is swallowed, so the caller returns normally. The
                    // finally block still removes the temporary ini file. For SlopeW, the name is
                    // empty, File.Exists returns false, and nothing is deleted.
                    process.WaitForExit();
                }
                catch (ThreadInterruptedException)
                {
                }
                finally
                {
                    if (File.Exists(temporaryIniFileName))
                    {
                        File.Delete(temporaryIniFileName);
                    }
                }
        }

        /// <summary>
        /// Example shape: the system temp path, a backslash, then a GUID with each hyphen replaced
        /// by the character 0.
        /// </summary>
        private static string CreateTempDirName()
        {
            return string.Format("{0}\\{1}", Path.GetTempPath(), Guid.NewGuid().ToString().Replace('-', '0'));
        }

        /// <summary>
        /// Returns only a file name such as dike.std. Callers combine it with the project file's
        /// directory.
        /// </summary>
        private static string GetOutputFileName(string projectFileName)
        {
            return GetStrippedFileNameWithoutExtension(projectFileName) + ".std";
        }

        /// <summary>
        /// Example: C:\w\dike.gsz gives C:\w\dike\001\dike. The .optfrc file is preferred and
        /// .frc01 is the fallback.
        /// </summary>
        private static string GetSlopeWOutputFileName(string projectFileName)
        {
            string previousFolder = Path.GetDirectoryName(projectFileName);
            previousFolder = Path.Combine(previousFolder, Path.GetFileNameWithoutExtension(projectFileName));
            previousFolder = Path.Combine(previousFolder, "001");
            previousFolder = Path.Combine(previousFolder, Path.GetFileNameWithoutExtension(projectFileName));

            var resultFile = previousFolder + ".optfrc";
            if (!File.Exists(resultFile))
            {
                resultFile = previousFolder + ".frc01";
            }
            if (!File.Exists(resultFile))
            {
                // An empty result makes ParseSlopeWResultsFromOutputFile throw
                // FileNotFoundException, which ExtractStabilityResults turns into its translated
                // error.
                resultFile = ""; 
            }
            return resultFile;
        }

        private static string GetInputFileName(string projectFileName)
        {
            return GetStrippedFileNameWithoutExtension(projectFileName) + ".sti";
        }

        /// <summary>
        /// Takes the text after the last backslash up to the first dot. Example: C:\w\dike.v2.sti
        /// gives dike. With no backslash, LastIndexOf returns -1, so the search starts at index 0.
        /// </summary>
        private static string GetStrippedFileNameWithoutExtension(string fileName)
        {
            return fileName.Substring(fileName.LastIndexOf("\\") + 1).Split('.')[0];
        }

        /// <summary>
        /// Joins folder and file with a backslash, e.g. folder C:\w and file dike.sti give
        /// C:\w\dike.sti.
        /// </summary>
        private static string GetFileName(string fileName, string folderName)
        {
            return string.Format("{0}\\{1}", folderName, fileName);
        }

        /// <summary>
        /// The existence check turns a missing result file into FileNotFoundException, which the
        /// public Extract methods catch and wrap.
        /// </summary>
        private static MStabResults ParseMStabResultsFromOutputFile(string outputFile)
        {
            if (!File.Exists(outputFile))
            {
                throw new FileNotFoundException("No valid calculation performed");
            }

            var contents = StabilityServiceFileParser.GetFileContents(outputFile);
            return StabilityServiceFileParser.GetMStabResults(contents);
        }

        /// <summary>
        /// Reads the .err file beside the .std output. Lines starting with ten asterisks open and
        /// close a block, and the lines between are collected. Example: header, marker, "Error A",
        /// marker, trailer yields just "Error A".
        /// </summary>
        private string[] ParseMStabErrorFile(string outputFile)
        {
            // Replace changes every occurrence of .std in the path, not only the extension.
            var errorFile = outputFile.Replace(".std", ".err");

            if (File.Exists(errorFile))
            {
                var messages = new List<string>();
                var copy = false;
                foreach (var line in File.ReadAllLines(errorFile))
                {
                    if (line.StartsWith("**********"))
                    {
                        copy = !copy;
                        continue;
                    }

                    if (copy)
                    {
                        messages.Add(line);
                    }
                }

                // The marker lines themselves are never added. An unclosed block copies everything
                // to the end of the file.
                return messages.ToArray();
            }

            return new string[0];
        }

        /// <summary>
        /// Same missing-file handling as the M-Stab parser; the parsing itself is delegated to the
        /// SlopeW reader of StabilityServiceFileParser.
        /// </summary>
        private static MStabResults ParseSlopeWResultsFromOutputFile(string outputFile)
        {
            if (!File.Exists(outputFile))
            {
                throw new FileNotFoundException("No valid calculation performed");
            }

            var contents = StabilityServiceFileParser.GetFileContents(outputFile);
            return StabilityServiceFileParser.GetSlopeWResults(contents);
        }

        /// <summary>
        /// Beta parsing uses the same file read as the M-Stab results, followed by
        /// StabilityServiceFileParser.GetBeta.
        /// </summary>
        private static double ParseBetaFromOutputFile(string outputFile)
        {
            if (!File.Exists(outputFile))
            {
                throw new FileNotFoundException("No valid calculation performed");
            }

            var contents = StabilityServiceFileParser.GetFileContents(outputFile);
            return StabilityServiceFileParser.GetBeta(contents);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// In this class nothing is released. Disposing only suppresses the finalizer, and the
        /// finalizer path with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Destructor that is called when the Garbage Collector determines so
        /// </summary>
        ~StabilityServiceAgent()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Wrapper thrown by the agent for DLL error codes and for wrapped file and argument failures.
    /// The inner exception is kept when one caused it.
    /// </summary>
    [Serializable]
    public class StabilityServiceAgentException : Exception
    {
        /// <summary>
        /// The parameterless form supplies the fixed text "There was an error".
        /// </summary>
        public StabilityServiceAgentException() : this("There was an error")
        {
        }

        public StabilityServiceAgentException(string message) : base(message)
        {
        }

        public StabilityServiceAgentException(string message, Exception inner) : base(message, inner)
        {
        }

        protected StabilityServiceAgentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
