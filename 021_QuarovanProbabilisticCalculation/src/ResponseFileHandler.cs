/*
 * Reads response values that a model run wrote to an output file, using the response templates
 * held in RunModelData. Validation reports an error when there are no templates. Plain text files
 * are scanned separately for each template, between a start marker and an optional stop marker,
 * and a regular expression picks out the value. Files ending in .prn go instead to a column reader
 * that looks in the last two timestep blocks. Both readers return values in template order, with
 * NaN where no value was found. The exception is a template with the Multiple merge type in the
 * .prn reader: it adds one value per merged row, or nothing if its column is missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;
using Quarovan.Probabilistic.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// TransferModel class that reads and writes response files
    /// </summary>
    [XmlObjectType("FileResponseHandler")]
    [XmlOldName("Quarovan.Probabilistic.ResponseFileHandler")]
    public class ResponseFileHandler : BaseFileHandler, IResponseModelData
    {
        /// <summary>
        /// Validation gives an error when there are no response templates, since GetResponse would
        /// then return an empty array.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            var results = new List<ValidationResult>();
            if (RunModelData.ResponseTemplates.Count == 0)
            {
                results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(this, "AtLeastOneResponseTemplate")));
            }

            return results.ToArray();
        }

        /// <summary>
        /// Read the different responses from a text file
        /// </summary>
        /// <param name="fileName">The response file (e.g. output.txt)</param>
        /// <param name="runs">The number of runs for which the responses should be determined</param>
        /// <returns>The response names</returns>
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            // The base class derives the names from the file and the response templates.
            return GetDistinctParameterNames(fileName, RunModelData.ResponseTemplates, false);
        }

        /// <summary>
        /// Get the response from a response file
        /// </summary>
        /// <param name="outputFileName">The text file where the response parameters are written to</param>
        /// <param name="responseParameters">The response to be searched</param>
        /// <param name="run">The run for which the response should be determined</param>
        /// <returns>The response value</returns>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            // The extension check ignores case, so output.PRN also goes to the column reader.
            // Every other file uses the marker and pattern search below.
            if (outputFileName.ToLower().EndsWith(".prn"))
            {
                return GetUnibestResponse(outputFileName);
            }

            var outputLines = File.ReadAllLines(outputFileName);
            // There is one slot per template, in template order. Each slot starts as NaN and stays
            // NaN if nothing matches.
            var returnResponses = new double[RunModelData.ResponseTemplates.Count];

            // Temporary variables
            var responseStart = new bool[RunModelData.ResponseTemplates.Count];

            for (var index = 0; index < RunModelData.ResponseTemplates.Count; index++)
            {
                returnResponses[index] = Double.NaN;
                var responseFound = false;
                var responseTemplate = RunModelData.ResponseTemplates[index];
                // Each template scans the file again from the first line, with its own active
                // flag.
                foreach (string line in outputLines)
                {
                    // Start searching
                    if (line.Contains(responseTemplate.StartSearchingAfter))
                    {
                        // The start marker turns reading on from that same line. The stop check
                        // sits in the else branch, so a line holding both markers leaves reading
                        // on.
                        responseStart[index] = true;
                    }
                    else if (!String.IsNullOrWhiteSpace(responseTemplate.StopSearchingAfter) && line.Contains(responseTemplate.StopSearchingAfter))
                    {
                        // A blank stop marker never turns reading off, so the search then runs to
                        // the end of the file.
                        responseStart[index] = false;
                    }

                    // Start reading response
                    if (responseStart[index])
                    {
                        // Only lines inside the active region are matched against the template's
                        // pattern, and one line can give several matches.
                        var matches = Regex.Matches(line, responseTemplate.ValuePattern);
                        foreach (Match match in matches)
                        {
                            try
                            {
                                // The value is the text after the first '=' in the match, with
                                // spaces and double quotes trimmed, parsed with invariant culture.
                                // For example, the match size = "2.5" gives 2.5. If a line has
                                // several matches, the last one that parses wins. A match with no
                                // '=' or a non-numeric value throws and lands in the catch.
                                returnResponses[index] = Convert.ToDouble(match.ToString().Split('=')[1].Trim(' ', '"'),
                                    CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                // A failed parse only logs a warning. The slot keeps NaN or an
                                // earlier value from the same line.
                                LogManager.Add(new LogMessage(LogMessageType.Warning, outputFileName, "Read value from file: " + match));
                            }
                            // This is set even when parsing failed, so the first matching line
                            // ends the search for this template. Later lines are not tried.
                            responseFound = true;
                        }
                    }

                    // Stop reading if response found
                    if (responseFound) break;
                }
            }

            return returnResponses;
        }

        /// <summary>
        /// For each template, finds a column whose header equals the template's ColumnHeader in one
        /// of the last two timestep blocks. It then returns either every row value in that column
        /// or their average.
        /// </summary>
        private double[] GetUnibestResponse(string outputFileName)
        {
            var returnResponses = new List<double>();

            var outputLines = File.ReadAllLines(outputFileName);
            var timestepLineNumbers = new List<int>();
            // Any line that mentions both timestep and year, in any case, marks the start of a
            // block. At least two such lines are needed, because the loop below indexes the last
            // two.
            for (var index = 0; index < outputLines.Length; index++)
            {
                var outputLine = outputLines[index];
                if (outputLine.ToLower().Contains("timestep") && outputLine.ToLower().Contains("year")) timestepLineNumbers.Add(index);
            }

            for (var index = 0; index < RunModelData.ResponseTemplates.Count; index++)
            {
                var responseTemplate = RunModelData.ResponseTemplates[index];
                var responseName = responseTemplate.ColumnHeader.ToLower();
                var responseFound = false;

                // The second-to-last block is tried first, then the last. For example, with block
                // lines at 10, 40 and 70, it checks 40 and then 70.
                for (var timesStepIndex = 0; timesStepIndex < 2; timesStepIndex++)
                {
                    var relativeTimestepIndex = timestepLineNumbers.Count - 2 + timesStepIndex;
                    var timestepLineIndex = timestepLineNumbers[relativeTimestepIndex];
                    // The column header row sits three lines below the block's timestep line.
                    var responseLine = timestepLineIndex + 3;

                    // A substring hit on the header row ends the block search through the break
                    // below. If no header token then matches exactly, the template counts as not
                    // found.
                    if (outputLines[responseLine].ToLower().Contains(responseName))
                    {
                        var responseNames = outputLines[responseLine].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        for (var responseNameIndex = 0; responseNameIndex < responseNames.Length; responseNameIndex++)
                        {
                            var responseNameFromFile = responseNames[responseNameIndex];
                            // Tokens are compared exactly, ignoring case. The matching token's
                            // position is the column index used in every data row.
                            if (responseNameFromFile.ToLower().Equals(responseName))
                            {
                                responseFound = true;
                                var mergeLine = outputLines[responseLine + 2];
                                // The first token two lines below the header gives the number of
                                // rows to merge. The data rows start three lines below the header.
                                var mergeTimeSteps = int.Parse(mergeLine.Split(new[]{' '}, StringSplitOptions.RemoveEmptyEntries)[0]);

                                // Multiple adds one value per row. This makes the result longer
                                // and shifts the positions of later templates' values.
                                if (responseTemplate.MergeType == ParameterMergeType.Multiple)
                                {
                                    for (int mergeIndex = 0; mergeIndex < mergeTimeSteps; mergeIndex++)
                                    {
                                        var responseLine2 = outputLines[responseLine + 3 + mergeIndex];
                                        var responseValues = responseLine2.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                        var responseValue = Double.Parse(responseValues[responseNameIndex],
                                            CultureInfo.InvariantCulture);
                                        returnResponses.Add(responseValue);
                                    }
                                }
                                else
                                {
                                    var combinedResponseValue = 0.0;
                                    for (int mergeIndex = 0; mergeIndex < mergeTimeSteps; mergeIndex++)
                                    {
                                        var responseLine2 = outputLines[responseLine + 3 + mergeIndex];
                                        var responseValues = responseLine2.Split(new[]{' '}, StringSplitOptions.RemoveEmptyEntries);
                                        var responseValue = Double.Parse(responseValues[responseNameIndex],
                                            CultureInfo.InvariantCulture);
                                        combinedResponseValue += responseValue;
                                    }
                                    // Other merge types average the rows. For example, 1.0, 2.0
                                    // and 6.0 give 3.0, and a row count of zero gives 0.0/0, which
                                    // is NaN.
                                    returnResponses.Add(combinedResponseValue / mergeTimeSteps);
                                }
                            }
                        }

                        // Stop reading
                        break;
                    }
                }

                // A missing column still takes its place, as its name does, so the later values
                // keep their positions.
                if (!responseFound && responseTemplate.MergeType != ParameterMergeType.Multiple) returnResponses.Add(Double.NaN);
            }

            // The array length equals the template count only when no template uses Multiple.
            return returnResponses.ToArray();
        }
    }
}
