/*
 * Writes sampled input values into a structured text input file, either by finding values through
 * anchor text and regular expressions or by editing the value row under a line of column headers.
 * GetInputParameters runs the shared name discovery, which also records in each template the
 * positions of its names and the lines where they were found. The anchor path treats those
 * positions as indices of x, so discovery must run on the same file before ApplyInput. ApplyInput
 * takes the column path as soon as any template has a column header.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Parameters;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A file handler object that reads/writes input parameters from a 
    /// complex input file. Structured files are meant here. Inputs and 
    /// outputs can be retrieved manually, or templates can define input 
    /// and outputs that need to be retrieved.
    /// </summary>
    [XmlObjectType("FileInputHandler")]
    [XmlOldName("Quarovan.Probabilistic.TemplateFileHandler", 
		                 "Quarovan.Probabilistic.InputFileHandler")]
    public class InputFileHandler : BaseFileHandler, IInputModelData
    {
		#region Methods
		
		/// <summary>
        /// Validates this input model
        /// </summary>
        /// <returns>any validation issues</returns>
		[Validate]
        public ValidationResult[] ValidateModel()
        {
            var results = new List<ValidationResult>();
            // An empty template list gives one translated validation error.
            if (RunModelData.InputTemplates.Count == 0)
            {
                results.Add(new ValidationResult(ValidationResultType.ValidationError, LocalizationManager.GetTranslatedText(
                    this, "AtLeastOneInputTemplate")));
            }
            return results.ToArray();
        }
		
		public string[] GetInputParameters(string fileName, int runs = 1)
        {
            // The true flag appends each template's variation type to its names, and the call also
            // refills the templates' ParameterIndices and LineNumbers.
            return GetDistinctParameterNames(fileName, RunModelData.InputTemplates, true);
        }

        public double GetBasecase(string fileName, string parameter)
        {
            // No base value is read from the file; every parameter reports 0.0.
            return 0.0;
        }

        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns = 1)
        {
            // Cleared by the first template with a column header; only when no template has one
            // does the anchor path run.
            var csv = true;
            foreach (var parameterTemplate in RunModelData.InputTemplates)
            {
                if (!String.IsNullOrEmpty(parameterTemplate.ColumnHeader))
                {
                    csv = false;
                    break;
                }
            }

            if (csv)
            {
                ApplyInputXML(inputFileName, populatedFileName, x);
                return;
            }

            ApplyInputCSV(inputFileName, populatedFileName, x);
        }

        private void ApplyInputXML(string inputFileName, string populatedFileName, double[] x)
        {
            var results = new List<string>();

            // Per template: the anchor hits so far, and the last line on which anchors were
            // counted, so a template that owns several indices of x counts each line only once.
            var searchLineCounter = new int[RunModelData.InputTemplates.Count];
            var countedLine = Enumerable.Repeat(-1, RunModelData.InputTemplates.Count).ToArray();
            // Pairs of template index and anchor index, so each anchor adds one hit until a stop
            // anchor clears that template's pairs.
            var foundAnchors = new HashSet<Tuple<int, int>>();
            var prevFileLine = string.Empty;
            var lineNumber = -1;
            foreach (var parameterFileLine in File.ReadAllLines(inputFileName))
            {
                lineNumber++;
                var newLine = parameterFileLine;
                // Every index of x is tried on every line, and replacements on one line build on
                // each other through newLine.
                for (int i = 0; i < x.Length; i++)
                {
                    // 1. find containing template, anchor and index
                    var inputTemplateIndex = -1;
                    var anchorInderIndex = -1;
                    ParameterTemplate foundTemplate = null;
                    // The first template whose ParameterIndices holds i owns it; anchorInderIndex
                    // is the position of i in that list, which also indexes LineNumbers.
                    foreach(var template in RunModelData.InputTemplates)
                    {
                        if (template.ParameterIndices.Contains(i))
                        {
                            foundTemplate = template;
                            inputTemplateIndex = RunModelData.InputTemplates.IndexOf(foundTemplate);
                            anchorInderIndex = foundTemplate.ParameterIndices.IndexOf(i);
                            break;
                        }
                    }

                    // 2. if found determine search lines
                    if (foundTemplate != null)
                    {
                        // An empty StartSearchingAfter means no anchors, so the hit test below
                        // passes straight away.
                        var anchors = string.IsNullOrWhiteSpace(foundTemplate.StartSearchingAfter) ? new string[0] :
                            foundTemplate.StartSearchingAfter.Split(new char[] { ';' });

                        // The stop anchor is tested against the previous line, once per template
                        // per line and only after at least one hit, and it clears the hits so that
                        // the anchors must be found again.
                        if (countedLine[inputTemplateIndex] != lineNumber && searchLineCounter[inputTemplateIndex] > 0 &&
                            !string.IsNullOrWhiteSpace(foundTemplate.StopSearchingAfter) &&
                            prevFileLine.Contains(foundTemplate.StopSearchingAfter))
                        {
                            searchLineCounter[inputTemplateIndex] = 0;
                            foundAnchors.RemoveWhere(k => k.Item1 == inputTemplateIndex);
                        }

                        // count hits
                        if (countedLine[inputTemplateIndex] != lineNumber)
                        {
                            countedLine[inputTemplateIndex] = lineNumber;
                            for (int j = 0; j < anchors.Length; j++)
                            {
                                if (parameterFileLine.Contains(anchors[j]) && foundAnchors.Add(Tuple.Create(inputTemplateIndex, j)))
                                {
                                    searchLineCounter[inputTemplateIndex]++;
                                }
                            }
                        }

                        var mergedTemplate = foundTemplate.MergeType == ParameterMergeType.Merged;
                        var firstLineNumber = foundTemplate.LineNumbers[anchorInderIndex];
                        var lastLineNumber = foundTemplate.LineNumbers.Count > (anchorInderIndex + 1) ? foundTemplate.LineNumbers[anchorInderIndex + 1] : Int32.MaxValue;
                        mergedTemplate |= lineNumber >= firstLineNumber && lineNumber < lastLineNumber;

                        //if hits found for all search lookups, do the actual update of values
                        if (mergedTemplate && searchLineCounter[inputTemplateIndex] >= anchors.Length)
                        {
                            var matches = Regex.Matches(newLine, foundTemplate.ValuePattern);
                            foreach (var match in matches)
                            {
                                // return expected double.
                                var prequote =  match.ToString().Contains('"')  ? "\"" : "" ;
                                // An opening quote is added when the match has a quote anywhere,
                                // and a closing quote only when the match ends with one.
                                var postquote = match.ToString().EndsWith("\"") ? "\"" : "" ;
                                var v = x[i];
                                if (foundTemplate.VariationType != ParameterVariationType.Value)
                                {
                                    // The template value is the text after the first '=' with
                                    // spaces and quotes trimmed; e.g. depth="2.5" with Factor and
                                    // x[i] of 2 becomes Caption="5", and with Shift Caption="4.5".
                                    var m = match.ToString().Split('=')[1];
                                    var templateval = Convert.ToDouble( m.Trim(' ', '"'), CultureInfo.InvariantCulture);
                                    switch (foundTemplate.VariationType)
                                    {
                                        case ParameterVariationType.Factor:
                                            v = templateval * x[i];
                                            break;
                                        case ParameterVariationType.Shift:
                                            v = templateval + x[i];
                                            break;
                                    }
                                }
                                // The whole match is replaced by the template's Caption, an '='
                                // and the new value, so the name in the file becomes the caption.
                                newLine = newLine.Replace(match.ToString(), foundTemplate.Caption + "=" + prequote + v.ToString(CultureInfo.InvariantCulture) + postquote);
                            }
                        }
                    }
                }
                results.Add(newLine);
                // The original line, not the rewritten one, is kept for the stop-anchor test on
                // the next line.
                prevFileLine = parameterFileLine;
            }
            File.WriteAllLines(populatedFileName, results.ToArray());
        }

        private void ApplyInputCSV(string inputFileName, string populatedFileName, double[] x)
        {
            // Headers are taken in template order, and x[i] belongs to the i-th template.
            var columnHeaders = RunModelData.InputTemplates.Select(parameterTemplate => parameterTemplate.ColumnHeader).ToList();
            var lines = File.ReadAllLines(inputFileName);

            // look back for the first line that contains column headers; without one the values
            // have no columns to go to, and the file is not written
            var columnheaderline = -1;
            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                var match = false;
                foreach (var columnHeader in columnHeaders)
                {
                    // A line qualifies only if it contains every header, compared without case;
                    // any missing header rejects it.
                    if (!line.ToLower().Contains(columnHeader.ToLower()))
                    {
                        match = true;
                        break;
                    }
                }
                if (!match)
                {
                    columnheaderline = i;
                    break;
                }
            }

            if (columnheaderline < 0)
            {
                throw new InvalidDataException(string.Format("No line in {0} holds all column headers ({1})", inputFileName, string.Join(", ", columnHeaders)));
            }

            // get column header names
            var headers = lines[columnheaderline].Split(new[] { " ", "\t" }, Int32.MaxValue, StringSplitOptions.RemoveEmptyEntries);

            // get column values
            var items = lines[columnheaderline + 1].Split(new[] { " ", "\t" }, Int32.MaxValue, StringSplitOptions.RemoveEmptyEntries);

            // replace the correct column values
            for (int i = 0; i < columnHeaders.Count(); i++)
            {
                // Each template takes the first header equal to its own, ignoring case; a template
                // with no such header leaves the row as it is.
                for (int j = 0; j < headers.Count(); j++)
                {
                    if (headers[j].ToLower().Equals(columnHeaders[i].ToLower()))
                    {
                        switch (RunModelData.InputTemplates[i].VariationType)
                        {
                            case ParameterVariationType.Value:
                                items[j] = x[i].ToString(CultureInfo.InvariantCulture);
                                break;
                            case ParameterVariationType.Factor:
                                // Factor and Shift start from the number already in the cell; e.g.
                                // a cell of 4 with x[i] of 3 becomes 12 or 7, while Value writes
                                // 3.
                                items[j] = (Double.Parse(items[j], CultureInfo.InvariantCulture)*x[i]).ToString(CultureInfo.InvariantCulture);
                                break;
                            case ParameterVariationType.Shift:
                                items[j] = (Double.Parse(items[j], CultureInfo.InvariantCulture)+x[i]).ToString(CultureInfo.InvariantCulture);
                                break;
                        }
                        break;
                    }
                }
            }

            // Only the row right under the header changes, and it is rejoined with single spaces
            // whatever tabs or spacing it had before.
            lines[columnheaderline + 1] = String.Join(" ", items);
            File.WriteAllLines(populatedFileName, lines);
        }
		#endregion
    }
}
