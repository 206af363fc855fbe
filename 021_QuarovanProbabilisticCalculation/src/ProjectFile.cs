/*
 * Saves a probabilistic project as an XML file plus two side files next to it, and rebuilds the
 * project from the same three files. The side files share the project file's path with its last
 * four characters replaced: messages go to a ".log" file and evaluation results to a ".csv" file.
 * Saving writes the XML first, then the log, then the evaluations. Opening reads them in the same
 * order, so messages and evaluations found in side files replace those restored from the XML.
 * While opening, data event publishing is switched off globally.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Main class for opening and saving probabilistic project files.
    /// </summary>
    public static class ProjectFile
    {
        /// <summary>
        /// Save a project to a file.
        /// </summary>
        /// <param name="fileName">The name of the project file.</param>
        /// <param name="project">The project to save.</param>
        public static void SaveProject(string fileName, ProbabilisticProjectWithModel project)
        {
            // The whole project object graph goes to the XML file; messages and evaluations are
            // then written to their own side files.
            XmlSerializer serializer = new XmlSerializer();
            serializer.Serialize(project, fileName);

            // Both side-file writers derive their names by cutting four characters off fileName,
            // so fileName must be at least four characters long, or Substring throws.
            SaveLogFile(project, fileName);
            SaveEvaluationsFile(project, fileName);
        }

        /// <summary>
        /// Open a project.
        /// </summary>
        /// <param name="fileName">The name of the project file.</param>
        /// <returns>The opened project.</returns>
        public static ProbabilisticProjectWithModel OpenProject(string fileName)
        {
            // Publishing is stopped so that setters and list changes made while the project is
            // rebuilt raise no change events. It is switched back on after both side files are
            // read, or when reading fails.
            DataEventPublisher.IsDataEventPublishStopped = true;
            // The finally block re-enables publishing even if deserializing, Enum.Parse or a
            // number parse throws partway through.
            try
            {
                XmlDeserializer deserializer = new XmlDeserializer();
                var project = (ProbabilisticProjectWithModel) deserializer.XmlDeserialize(fileName,
                                                                          typeof(ProbabilisticProjectWithModel));
                // The log is read after deserializing, so any messages it holds replace those
                // restored from the XML.
                OpenLogFile(project, fileName);

                OpenEvaluationsFile(project, fileName);
                return project;
            }
            finally
            {
                DataEventPublisher.IsDataEventPublishStopped = false;
            }
        }

        /// <summary>
        /// Writes one "Type;Message" line per project message, e.g. a message of type Error with
        /// text "a;b" becomes "Error;a;b".
        /// </summary>
        private static void SaveLogFile(ProbabilisticProjectWithModel project, string fileName)
        {
            // For "C:\p\model.xml" this gives "C:\p\model.log"; the last four characters are
            // assumed to be a dot and a three-letter extension.
            string logFileName = fileName.Substring(0, fileName.Length - 4) + ".log";
            // The old log is deleted first so that a save with no messages leaves no log file, and
            // OpenLogFile then keeps the messages from the XML.
            if (File.Exists(logFileName))
            {
                File.Delete(logFileName);
            }

            if (project.Messages.Count > 0)
            {
                var logLines = new List<string>();
                foreach (LogMessage logMessage in project.Messages)
                {
                    logLines.Add(logMessage.MessageType + ";" + logMessage.Message);
                }

                File.WriteAllLines(logFileName, logLines);
            }
        }

        /// <summary>
        /// Rebuilds project.Messages from the log written by SaveLogFile, replacing them only when
        /// the log file exists.
        /// </summary>
        private static void OpenLogFile(ProbabilisticProjectWithModel project, string fileName)
        {
            string logFileName = fileName.Substring(0, fileName.Length - 4) + ".log";
            if (File.Exists(logFileName))
            {
                project.Messages.Clear();
                string[] logLines = File.ReadAllLines(logFileName);
                foreach (string logLine in logLines)
                {
                    // Splitting into at most two parts keeps any semicolons in the message text:
                    // "Error;a;b" gives "Error" and "a;b".
                    string[] parts = logLine.Split(new[]
                    {
                        ';'
                    }, 2);
                    // A line with no semicolon gives one part and is skipped.
                    if (parts.Length == 2)
                    {
                        // Enum.Parse throws for a first column that names no LogMessageType
                        // member, which aborts the whole open.
                        LogMessage logMessage =
                            new LogMessage((LogMessageType) System.Enum.Parse(typeof(LogMessageType), parts[0]), null,
                                           parts[1]);
                        project.Messages.Add(logMessage);
                    }
                }
            }
        }

        private static void SaveReportFile(ProbabilisticProjectWithModel project, string fileName)
        {
            if (project.DesignPoint != null)
            {
                string reportFile = GetReportFile(fileName);
                StringBuilder builder = new StringBuilder();
                builder.Append("Index").Append(';').Append("Reliability").Append(';').Append("Convergence").AppendLine();
                foreach (ReliabilityResult reliabilityResult in project.DesignPoint.ReliabilityResults)
                {
                    builder.Append(reliabilityResult.Index).Append(';').Append(reliabilityResult.Reliability).Append(
                        ';').Append(reliabilityResult.Convergence).AppendLine();
                }

                File.WriteAllText(reportFile, builder.ToString());
            }
        }

        private static string GetReportFile(string fileName)
        {
            return fileName.Substring(0, fileName.Length - 4) + "_report.csv";
        }

        private static void OpenReportFile(ProbabilisticProjectWithModel project, string fileName)
        {
            string reportFile = GetReportFile(fileName);
            if (File.Exists(reportFile))
            {
            }
        }

        /// <summary>
        /// Writes one header row, then one row per evaluation. Each row holds the Index, Succeeded
        /// and Z columns, one column per project parameter, and one column per header of the first
        /// evaluation.
        /// </summary>
        private static void SaveEvaluationsFile(ProbabilisticProjectWithModel project, string fileName)
        {
            string evaluationsFile = GetEvaluationsFile(fileName);
            // AppendAllText is used below, so an existing file must be removed first, or the new
            // rows would be added after the old ones.
            if (File.Exists(evaluationsFile))
            {
                File.Delete(evaluationsFile);
            }

            if (project.Evaluations.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("Index").Append(';').Append("Succeeded").Append(';').Append("Z");
                for (int i = 0; i < project.Parameters.Count; i++)
                {
                    // Semicolons in names become "#semicolon#" so that each name stays in one
                    // column when OpenEvaluationsFile splits on ';'.
                    builder.Append(';').Append(project.Parameters[i].Name.Replace(";", "#semicolon#"));
                }

                // The result column names come from the first evaluation only; every row is
                // written against these same headers.
                for (int i = 0; i < project.Evaluations[0].Headers.Length; i++)
                {
                    builder.Append(';').Append(project.Evaluations[0].Headers[i].Replace(";", "#semicolon#"));
                }

                builder.AppendLine();
                foreach (ZEvaluation evaluation in project.Evaluations)
                {
                    // Doubles use the invariant culture so that the decimal separator is never a
                    // comma or a semicolon, and bool prints as True/False, which bool.Parse reads
                    // back.
                    builder.Append(evaluation.Index).Append(';').Append(evaluation.Succeeded).Append(';').Append(evaluation.Z.ToString(CultureInfo.InvariantCulture));
                    for (int i = 0; i < project.Parameters.Count; i++)
                    {
                        // An evaluation with fewer X values than there are parameters is padded
                        // with NaN, so every row keeps the same column count as the header.
                        if (i < evaluation.X.Length)
                        {
                            builder.Append(';').Append(
                                evaluation.X[i].ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(';').Append(double.NaN.ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    for (int i = 0; i < project.Evaluations[0].Headers.Length; i++)
                    {
                        if (i < evaluation.R.Length)
                        {
                            builder.Append(';').Append(
                                evaluation.R[i].ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(';').Append(double.NaN.ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    builder.AppendLine();
                    // The text is flushed to disk each time it passes 10000 characters, so large
                    // evaluation sets are never held in memory as a single string.
                    if (builder.Length > 10000)
                    {
                        File.AppendAllText(evaluationsFile, builder.ToString());
                        builder = new StringBuilder();
                    }
                }

                // Writes whatever the last flush left behind.
                if (builder.Length > 0)
                {
                    File.AppendAllText(evaluationsFile, builder.ToString());
                }
            }
        }

        private static string GetEvaluationsFile(string fileName)
        {
            return fileName.Substring(0, fileName.Length - 4) + ".csv";
        }

        /// <summary>
        /// Rebuilds project.Evaluations from the CSV written by SaveEvaluationsFile. It relies on
        /// project.Parameters already holding the same parameters, in the same order, as when the
        /// file was saved.
        /// </summary>
        private static void OpenEvaluationsFile(ProbabilisticProjectWithModel project, string fileName)
        {
            string evaluationsFile = GetEvaluationsFile(fileName);
            if (File.Exists(evaluationsFile))
            {
                project.Evaluations.Clear();
                string[] lines = File.ReadAllLines(evaluationsFile);
                bool first = true;
                string[] headers = new string[0];
                foreach (string line in lines)
                {
                    string[] arr = line.Split(';');
                    if (first)
                    {
                        first = false;
                        // The result headers are the columns after Index, Succeeded, Z and the
                        // parameters. With 2 parameters and 9 columns, this gives 9 - 2 - 3 = 4
                        // headers, taken from column index 5 onward.
                        headers = new string[arr.Length - project.Parameters.Count - 3];
                        for (int i = 0; i < headers.Length; i++)
                        {
                            headers[i] = arr[project.Parameters.Count + 3 + i];
                        }
                    }
                    else
                    {
                        // The index j walks the columns in the same order they were written:
                        // Index, Succeeded, Z, then the X values, then the R values.
                        int j = 0;
                        // Every evaluation gets the same headers array instance, taken from the
                        // first line.
                        var evaluation = new ZEvaluation
                        {
                            Headers = headers,
                            Index = int.Parse(arr[j++]),
                            Succeeded = bool.Parse(arr[j++]),
                            Z = double.Parse(arr[j++], CultureInfo.InvariantCulture)
                        };
                        // The number of X values is fixed by the current parameter count, not by
                        // the file.
                        var vector = new double[project.Parameters.Count];
                        for (int i = 0; i < vector.Length; i++)
                        {
                            vector[i] = double.Parse(arr[j++], CultureInfo.InvariantCulture);
                        }

                        evaluation.X = vector;
                        evaluation.R = new double[arr.Length - j];
                        for (int i = 0; i < headers.Length; i++)
                        {
                            evaluation.R[i] = double.Parse(arr[j++], CultureInfo.InvariantCulture);
                        }

                        project.Evaluations.Add(evaluation);
                    }
                }
            }
        }
    }
}
