using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Quarovan.DamMacroStability.Calculator
{
    /// <summary>
    /// The result of one zone: safety factor and the x where the slip plane enters and leaves the
    /// surface.
    /// </summary>
    public struct MStabZoneResults
    {
        public double SafetyFactor;
        public double CircleSurfacePointLeftXCoordinate;
        public double CircleSurfacePointRightXCoordinate;
    }

    public class MStabResults
    {
        public MStabZoneResults Zone1;
        public MStabZoneResults? Zone2;
    }

    /// <summary>
    /// Runs the external stability program (DGeoStability.exe) on a project file in batch mode (an
    /// ini file naming the input, passed by /b) and reads its results file (the project file with
    /// extension .std). Where the run failed the program leaves an error file (.err), whose
    /// messages stand between lines of asterisks.
    /// </summary>
    public class StabilityCalculator
    {
        public string ProjectName { get; set; }

        public string DGeoStabilityExePath { get; set; }

        public void Calculate()
        {
            if (!File.Exists(DGeoStabilityExePath))
            {
                throw new FileNotFoundException("The stability program is not found: " + DGeoStabilityExePath);
            }
            if (!File.Exists(ProjectName))
            {
                throw new FileNotFoundException("The stability input file is not found: " + ProjectName);
            }
            foreach (var extension in new[] { ".std", ".err" })
            {
                File.Delete(Path.ChangeExtension(ProjectName, extension));
            }

            var tempFileName = Path.GetTempFileName();
            var iniFileName = Path.ChangeExtension(tempFileName, "ini");
            File.WriteAllLines(iniFileName, new[] { "[D-Geo Stability batch processing]", "InputFileName=" + ProjectName });
            File.Delete(tempFileName);
            try
            {
                using (var process = Process.Start(new ProcessStartInfo
                {
                    FileName = DGeoStabilityExePath,
                    Arguments = $"/b \"{iniFileName}\"",
                    UseShellExecute = false,
                    CreateNoWindow = true
                }))
                {
                    process.WaitForExit();
                }
            }
            finally
            {
                File.Delete(iniFileName);
            }
        }

        /// <summary>
        /// The results of the run: one item, its zone 1 from the first dump of the results file and
        /// its zone 2 from a second dump; empty when the file holds no dump. Throws with the
        /// program's message when it left no results file.
        /// </summary>
        public List<MStabResults> GetResults()
        {
            var resultsFile = Path.ChangeExtension(ProjectName, ".std");
            if (!File.Exists(resultsFile))
            {
                var errorFile = Path.ChangeExtension(ProjectName, ".err");
                var messages = File.Exists(errorFile) ? ReadErrorMessages(File.ReadAllLines(errorFile)) : new List<string>();
                throw new InvalidOperationException(messages.Count > 0 ? string.Join(Environment.NewLine, messages) : "No valid calculation performed: " + ProjectName);
            }

            var zones = ParseDumps(File.ReadAllLines(resultsFile));
            var results = new List<MStabResults>();
            if (zones.Count > 0)
            {
                results.Add(new MStabResults { Zone1 = zones[0], Zone2 = zones.Count > 1 ? zones[1] : (MStabZoneResults?) null });
            }
            return results;
        }

        private static List<string> ReadErrorMessages(IEnumerable<string> lines)
        {
            var messages = new List<string>();
            var copy = false;
            foreach (var line in lines)
            {
                if (line.StartsWith("**********"))
                {
                    copy = !copy;
                }
                else if (copy)
                {
                    messages.Add(line);
                }
            }
            return messages;
        }

        /// <summary>
        /// Each [Dump] holds in its header a [Column Indication] (one column name a line) and a
        /// [Data] line with the values in that order.
        /// </summary>
        public static List<MStabZoneResults> ParseDumps(IList<string> lines)
        {
            var zones = new List<MStabZoneResults>();
            for (var i = 0; i < lines.Count; i++)
            {
                if (lines[i].Trim() != "[Dump]")
                {
                    continue;
                }
                var columns = new List<string>();
                string[] values = null;
                for (i++; i < lines.Count && lines[i].Trim() != "[End Of Dump Header]"; i++)
                {
                    if (lines[i].Trim() == "[Column Indication]")
                    {
                        for (i++; i < lines.Count && lines[i].Trim() != "[End of Column Indication]"; i++)
                        {
                            columns.Add(lines[i].Trim());
                        }
                    }
                    else if (lines[i].Trim() == "[Data]" && i + 1 < lines.Count)
                    {
                        values = lines[++i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
                if (values == null)
                {
                    throw new FormatException("A dump of the results file has no data.");
                }
                zones.Add(new MStabZoneResults
                {
                    SafetyFactor = GetValue(columns, values, "Stability factor"),
                    CircleSurfacePointLeftXCoordinate = GetValue(columns, values, "X coordinate left surface"),
                    CircleSurfacePointRightXCoordinate = GetValue(columns, values, "X coordinate right surface")
                });
            }
            return zones;
        }

        private static double GetValue(List<string> columns, string[] values, string column)
        {
            var index = columns.IndexOf(column);
            if (index < 0 || index >= values.Length)
            {
                throw new FormatException($"The results file has no column '{column}'.");
            }
            return double.Parse(values[index], CultureInfo.InvariantCulture);
        }
    }
}
