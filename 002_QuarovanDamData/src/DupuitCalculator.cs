using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Runs the external Dupuit program (groundwater flow through the dike in time) on the input
    /// files that <see cref="DupuitCalculatorFileIO"/> wrote for a project base name; the program
    /// writes its PL lines (".C000", ...) and safety factors beside them.
    /// </summary>
    public class DupuitCalculator
    {
        private static readonly string[] inputFileExtensions =
        {
            DupuitCalculatorFileIO.soilLayersFilenameExt, DupuitCalculatorFileIO.waterLevelFilenameExt,
            DupuitCalculatorFileIO.precipitationFilenameExt, DupuitCalculatorFileIO.materialFilenameExt,
            DupuitCalculatorFileIO.monitorFilenameExt, DupuitCalculatorFileIO.sectionsFilenameExt,
            DupuitCalculatorFileIO.calculateFilenameExt
        };

        private readonly string programFileName;

        public DupuitCalculator(string programFileName)
        {
            if (!File.Exists(programFileName))
            {
                throw new DupuitCalculatorException(string.Format("The Dupuit program '{0}' does not exist", programFileName));
            }
            this.programFileName = programFileName;
        }

        public DupuitCalculationType DupuitCalculationType { get; set; }

        /// <summary>
        /// Runs the program on the project (its base name, then the calculation type) and waits for it.
        /// </summary>
        public void Calculate(string projectFileNameBase)
        {
            var missing = inputFileExtensions.Select(extension => projectFileNameBase + extension).FirstOrDefault(f => !File.Exists(f));
            if (missing != null)
            {
                throw new DupuitCalculatorException(string.Format("The input file '{0}' does not exist", missing));
            }
            var startInfo = new ProcessStartInfo(programFileName,
                                                 string.Format("\"{0}\" {1}", projectFileNameBase, DupuitCalculationType.ToString().ToLowerInvariant()))
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(projectFileNameBase))
            };
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new DupuitCalculatorException(string.Format("The Dupuit program ended with code {0}", process.ExitCode));
                }
            }
        }
    }
}
