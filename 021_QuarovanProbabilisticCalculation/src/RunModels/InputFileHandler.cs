/*
 * Writes a populated copy of a model input file with new parameter values, taking the parameters
 * from RunModelData.InputTemplates. GetInputParameters scans the file through the base handler,
 * which refills each template's ParameterIndices and LineNumbers. The line-based path of
 * ApplyInput reads those lists, so it depends on that scan having been run on the same file first.
 * When any template has a column header, ApplyInput edits the value row under a
 * whitespace-separated header row instead, taking values in template order. Each value replaces,
 * multiplies or shifts the original, according to the template's VariationType.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// The <see cref="InputFileHandler"/> handles the input parameters for a hydraulic boundary file.
    /// </summary>
    [XmlObjectType("FileInputHandler")]
    [XmlOldName("Quarovan.Probabilistic.TemplateFileHandler", "Quarovan.Probabilistic.InputFileHandler")]
    public class InputFileHandler : BaseFileHandler, IInputModelData
    {
        /// <summary>
        /// Validates the model.
        /// </summary>
        /// <returns>the validation results.</returns>
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            var validationResults = new List<ValidationResult>();
            // With no input templates, no parameters can be found or applied, so an error is
            // reported.
            if (RunModelData.InputTemplates.Count == 0)
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText(this, "AtLeastOneInputTemplate")));
            }

            return validationResults.ToArray();
        }
        /// <summary>
        /// Gets the input parameters.
        /// </summary>
        /// <param name="fileName">The input file name.</param>
        /// <param name="runs">The model runs.</param>
        /// <returns>the input parameters for the calculation model.</returns>
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            // With isInput true, each name gets '.' plus the variation type appended. The call
            // also clears and refills every template's ParameterIndices and LineNumbers, which
            // ApplyInputXML relies on.
            return GetDistinctParameterNames(fileName, RunModelData.InputTemplates, true);
        }

        /// <summary>
        /// Gets model base case for the <paramref name="fileName"/> and corresponding <paramref name="parameter" />.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>the model base case.</returns>
        public double GetBasecase(string fileName, string parameter)
        {
            return 0.0;
        }

        /// <summary>
        /// Applies the input parameters in <paramref name="inputFileName" /> and the values <paramref name="x"/>.
        /// </summary>
        /// <param name="inputFileName">The file of the model which contains all possible parameters.</param>
        /// <param name="populatedFileName">The file of the model which is populated for the input parameters.</param>
        /// <param name="x">The values of the input parameters</param>
        /// <param name="run">The run number.</param>
        /// <param name="totalRuns">The total number of runs.</param>
        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns = 1)
        {
            var XmlInput = true;

            // A single template with a column header is enough to send all values through the
            // column path.
            foreach (var parameterTemplate in RunModelData.InputTemplates)
            {
                if (!string.IsNullOrEmpty(parameterTemplate.ColumnHeader))
                {
                    XmlInput = false;
                    break;
                }
            }

            if (XmlInput == true)
            {
                ApplyInputXML(inputFileName, populatedFileName, x);
            }
            else
            {
                ApplyInputCSV(inputFileName, populatedFileName, x);
            }
        }

        /// <summary>
        /// Each line is rewritten once for every value index i, through the template whose
        /// ParameterIndices holds i. Markers are tracked the same way as in the scan that built
        /// those indices, so the same lines qualify.
        /// </summary>
        private void ApplyInputXML(string inputFileName, string populatedFileName, double[] x)
        {
            var lines = new List<string>();
            // For each template, this counts the distinct StartSearchingAfter markers seen since
            // the last reset; foundMarkers holds (template, marker) pairs so that each marker
            // counts only once.
            var searchCounters = new int[RunModelData.InputTemplates.Count];
            var foundMarkers = new HashSet<Tuple<int, int>>();
            var previousLine = string.Empty;

            var lineNumber = -1;
            foreach (var line in File.ReadAllLines(inputFileName))
            {
                lineNumber++;
                var newLine = line;
                var countedTemplates = new bool[RunModelData.InputTemplates.Count];
                for (var i = 0; i < x.Length; i++)
                {
                    var templateIndex = -1;
                    var parameterIndex = -1;
                    ParameterTemplate parameterTemplate = null;
                    foreach (var template in RunModelData.InputTemplates)
                    {
                        // The first template holding i wins. parameterIndex is the position of i
                        // in that template's list and picks the matching LineNumbers entry.
                        if (template.ParameterIndices.Contains(i))
                        {
                            parameterTemplate = template;
                            templateIndex = RunModelData.InputTemplates.IndexOf(parameterTemplate);
                            parameterIndex = parameterTemplate.ParameterIndices.IndexOf(i);
                            break;
                        }
                    }

                    if (parameterTemplate == null)
                    {
                        // A value index that no template holds leaves the line unchanged.
                        continue;
                    }

                    // An empty marker text gives found.Length 0, so the marker condition below
                    // always holds.
                    var found = string.IsNullOrWhiteSpace(parameterTemplate.StartSearchingAfter)
                        ? new string[0]
                        : parameterTemplate.StartSearchingAfter.Split(';');
                    // Markers are counted once per line for each template, however many values it has.
                    var countThisLine = !countedTemplates[templateIndex];
                    countedTemplates[templateIndex] = true;
                    // A reset needs markers already counted and StopSearchingAfter in the previous
                    // original line; the whole marker chain must then be found again.
                    if (countThisLine && searchCounters[templateIndex] > 0 &&
                        !string.IsNullOrWhiteSpace(parameterTemplate.StopSearchingAfter)
                        && previousLine.Contains(parameterTemplate.StopSearchingAfter))
                    {
                        searchCounters[templateIndex] = 0;
                        foundMarkers.RemoveWhere(k => k.Item1 == templateIndex);
                    }

                    for (var j = 0; j < found.Length; j++)
                    {
                        if (countThisLine && line.Contains(found[j]) && foundMarkers.Add(Tuple.Create(templateIndex, j)))
                        {
                            searchCounters[templateIndex]++;
                        }
                    }

                    var mergedTemplate = parameterTemplate.MergeType == ParameterMergeType.Merged;
                    var startLineIndex = parameterTemplate.LineNumbers[parameterIndex];
                    var endLineIndex = parameterTemplate.LineNumbers.Count > (parameterIndex + 1)
                        ? parameterTemplate.LineNumbers[parameterIndex + 1]
                        : int.MaxValue;
                    // '|' binds tighter than '&&', so this reads (merged or in range) and all
                    // markers found; merged templates therefore ignore the line range.
                    if (mergedTemplate | (lineNumber >= startLineIndex && lineNumber < endLineIndex)
                                       && searchCounters[templateIndex] >= found.Length)
                    {
                        
                        foreach (var parameterMatch in Regex.Matches(newLine, parameterTemplate.ValuePattern))
                        {
                            
                            // A quote anywhere in the match is put before the new value, and a
                            // closing quote is added only if the match ends with one.
                            var delimiter = parameterMatch.ToString().Contains('"') ? "\"" : "";
                            var postDelimiter = parameterMatch.ToString().EndsWith("\"") ? "\"" : "";
                            var value = x[i];
                            if (parameterTemplate.VariationType != ParameterVariationType.Value)
                            {
                                // The original is the text after the first '=', trimmed of spaces
                                // and quotes and parsed with the invariant culture.
                                double originalValue = Convert.ToDouble(parameterMatch.ToString().Split('=')[1].Trim(' ', '"'), CultureInfo.InvariantCulture);
                                switch (parameterTemplate.VariationType)
                                {
                                    case ParameterVariationType.Factor:
                                        {
                                            value = originalValue * (x[i]);
                                            break;
                                        }
                                    case ParameterVariationType.Shift:
                                        {
                                            value = originalValue + (x[i]);
                                            break;
                                        }
                                }
                            }
                            // Every occurrence of the matched text in the line becomes
                            // Caption=value, so the key is replaced by the template's caption. For
                            // example, depth="2.5" with Shift, x 0.5 and caption depth gives
                            // depth="3".
                            newLine = newLine.Replace(parameterMatch.ToString(), parameterTemplate.Caption + "=" + delimiter + value.ToString(CultureInfo.InvariantCulture) + postDelimiter);
                        }
                    }
                }

                // The edited line is kept, while previousLine stays the unedited line for the stop
                // check.
                lines.Add(newLine);
                previousLine = line;
            }

            File.WriteAllLines(populatedFileName, lines.ToArray());
        }

        private void ApplyInputCSV(string inputFileName, string populatedFileName, double[] x)
        {
            // Header i belongs to input template i, and x is read in this same order.
            List<string> columnHeaders = RunModelData.InputTemplates.Select(parameterTemplate => parameterTemplate.ColumnHeader).ToList();

            string[] lines = File.ReadAllLines(inputFileName);
            // If no line holds every header, the values have no columns to go to, and the file is
            // not written.
            int startLineIndex = -1;

            // The header line is the first whose lowercased text contains every header as a
            // substring, so a header inside a longer word also matches.
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string line = lines[lineIndex];
                bool isHeaderLine = true;

                foreach (string columnHeader in columnHeaders)
                {
                    if (!line.ToLower().Contains(columnHeader.ToLower()))
                    {
                        isHeaderLine = false;
                        break;
                    }
                }

                if (isHeaderLine)
                {
                    startLineIndex = lineIndex;
                    break;
                }
            }

            if (startLineIndex < 0)
            {
                throw new InvalidDataException(string.Format("No line in {0} holds all column headers ({1})", inputFileName, string.Join(", ", columnHeaders)));
            }

            // Both rows are split on spaces and tabs with empty entries dropped; the value row is
            // always the line directly after the header.
            string[] headerRow = lines[startLineIndex].Split(new[] { " ", "	" }, int.MaxValue, System.StringSplitOptions.RemoveEmptyEntries);
            string[] valueRow = lines[startLineIndex + 1].Split(new[] { " ", "	" }, int.MaxValue, System.StringSplitOptions.RemoveEmptyEntries);

            for (int inputVar = 0; inputVar < columnHeaders.Count(); inputVar++)
            {
                for (int col = 0; col < headerRow.Count(); col++)
                {
                    // Only the first column whose token equals the header, ignoring case, is
                    // changed; a header without an equal token leaves the row as it is.
                    if (headerRow[col].ToLower().Equals(columnHeaders[inputVar].ToLower()))
                    {
                        switch (RunModelData.InputTemplates[inputVar].VariationType)
                        {
                            case ParameterVariationType.Value:
                                {
                                    valueRow[col] = x[inputVar].ToString(CultureInfo.InvariantCulture);
                                    break;
                                }

                            case ParameterVariationType.Factor:
                                {
                                    // For example, header row "time level flow" with value row "0
                                    // 1.5 3" and template Level using Factor with x 2 gives "0 3
                                    // 3".
                                    valueRow[col] = (double.Parse(valueRow[col], CultureInfo.InvariantCulture) * x[inputVar]).ToString(CultureInfo.InvariantCulture);
                                    break;
                                }

                            case ParameterVariationType.Shift:
                                {
                                    valueRow[col] = (double.Parse(valueRow[col], CultureInfo.InvariantCulture) + x[inputVar]).ToString(CultureInfo.InvariantCulture);
                                    break;
                                }
                        }
                        break;
                    }
                }
            }

            // The edited row is joined with single spaces, so its tabs and extra spaces are lost;
            // all other lines are written unchanged.
            lines[startLineIndex + 1] = string.Join(" ", valueRow);
            File.WriteAllLines(populatedFileName, lines.ToArray());
        }
    }
}
