/*
 * Reads model responses from an output file, one value per response template in RunModelData.
 * Ordinary text files are searched line by line with each template's regular expression, between
 * optional start and stop markers. Files ending in .prn are read as tables of time steps and
 * reduced per column. Validation requires at least one response template.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    [XmlOldName("Quarovan.Probabilistic.ResponseFileHandler")]
    [XmlObjectType("FileResponseHandler")]
    public class ResponseFileHandler : BaseFileHandler, IResponseModelData
    {
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            var results = new List<ValidationResult>();

            // Without templates GetResponse would return an empty array, so this is reported as an
            // error.
            if (RunModelData.ResponseTemplates.Count == 0)
            {
                results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(this, "AtLeastOneResponseTemplate")));
            }

            return results.ToArray();
        }

        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            return GetDistinctParameterNames(fileName, RunModelData.ResponseTemplates, false);
        }

        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            // The extension test ignores case, so "OUT.PRN" also takes the table path.
            if (outputFileName.ToLower().EndsWith(".prn"))
            {
                return GetUnibestResponse(outputFileName);
            }

            var lines = File.ReadAllLines(outputFileName);
            // One value per template, in template order; templates without a match keep NaN.
            var result = new double[RunModelData.ResponseTemplates.Count];
            var readstate = new bool[RunModelData.ResponseTemplates.Count];

            // for every output variable
            for (var i = 0; i < RunModelData.ResponseTemplates.Count; i++)
            {
                result[i] = double.NaN;
                var success = false;
                var responseTemplate = RunModelData.ResponseTemplates[i];
                var previousline = string.Empty;
                foreach (var line in lines)
                {
                    // Reading is on from a line that contains the start marker; an empty start
                    // marker occurs in every line, so reading is then on from the first line.
                    if (line.Contains(responseTemplate.StartSearchingAfter))
                    {
                        readstate[i] = true;
                    }
                    else if (!string.IsNullOrWhiteSpace(responseTemplate.StopSearchingAfter))
                    {
                        // The stop test looks at the previous line, so the line holding the stop
                        // marker is itself still searched and reading ends on the line after it.
                        if (previousline.Contains(responseTemplate.StopSearchingAfter))
                        {
                            readstate[i] = false;
                        }
                    }

                    // start reading if required
                    if (readstate[i])
                    {
                        // Every match on the line is parsed and the last one wins; for a match
                        // such as depth = "3.5" the text after '=' is stripped of spaces and
                        // quotes, giving 3.5.
                        var lineMatches = Regex.Matches(line, responseTemplate.ValuePattern);
                        foreach (var matchedValue in lineMatches)
                        {
                            try
                            {
                                result[i] = Convert.ToDouble(matchedValue.ToString().Split('=')[1].Trim(' ', '\"'), CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                LogManager.Add(new LogMessage(
                                    LogMessageType.Error,
                                    outputFileName, "Read value from file: " + matchedValue));
                            }

                            // Set even when parsing failed, so the first line with any match ends
                            // the search for this template, leaving NaN or an earlier value on
                            // that line.
                            success = true;
                        }
                    }

                    if (success)
                    {
                        break;
                    }

                    previousline = line;
                }
            }

            return result;
        }

        private double[] GetUnibestResponse(string outputFileName)
        {
            var bestOptimumReached = new List<double>();

            var lines = File.ReadAllLines(outputFileName);

            // Look for lines that contain timestep and year.
            // Then find two lines that satisfy both.
            // Last line is best optimum reached....

            var timeStepIndices = new List<int>();
            // Block headers are lines that contain both "timestep" and "year", in any case; at
            // least two must exist, since the last two are read.
            for (var i = 0; i < lines.Length; i++)

            {
                if (
                    lines[i].ToLower().Contains("timestep") &&
                    lines[i].ToLower().Contains("year"))
                {
                    timeStepIndices.Add(i);
                }
            }

            for (var j = 0; j < RunModelData.ResponseTemplates.Count; j++)
            {
                var columnHeader = RunModelData.ResponseTemplates[j].ColumnHeader.ToLower();
                var found = false;
                for (var k = 0; k < 2; k++)
                {
                    // Checks the second-to-last header and then the last one, stopping at the
                    // first whose column line contains the header text.
                    var index = timeStepIndices.Count - 2 + k;
                    // Layout relative to a header at index h: column names at h+3, step count as
                    // the first token of h+5, data rows from h+6 on. With headers at 10 and 40,
                    // rows start at 16 or 46.
                    var beginIndex = timeStepIndices[index] + 3;
                    var line = lines[beginIndex];
                    if (line.ToLower().Contains(columnHeader))
                    {
                        var columnHeaders = line.Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries);
                        // the elements of column names should be exactly equal.
                        // Because it can happen that one column name is part of two different column names the Contains method 
                        // is not sufficient 
                        for (var l = 0; l < columnHeaders.Length; l++)
                        {
                            if (columnHeaders[l].ToLower().Equals(columnHeader))
                            {
                                found = true;
                                // Rows are split on spaces, and the value is taken from the same
                                // position l as the exact column name.
                                var timeSteps = int.Parse(lines[beginIndex + 2].Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                                // Multiple adds every time-step value, so the result holds one
                                // entry per step for this template.
                                if (RunModelData.ResponseTemplates[j].MergeType == ParameterMergeType.Multiple)
                                {
                                    for (var m = 0; m < timeSteps; m++)
                                    {
                                        var response = double.Parse(lines[beginIndex + 3 + m].Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries)[l], CultureInfo.InvariantCulture);
                                        bestOptimumReached.Add(response);
                                    }
                                }
                                else
                                {
                                    var responseSum = 0.0;
                                    for (var m = 0; m < timeSteps; m++)
                                    {
                                        var response = double.Parse(lines[beginIndex + 3 + m].Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries)[l], CultureInfo.InvariantCulture);
                                        responseSum += response;
                                    }

                                    // Otherwise the column is averaged; values 1, 2 and 6 over
                                    // three steps give 3.
                                    bestOptimumReached.Add(responseSum / timeSteps);
                                }
                            }
                        }

                        // Once the header text appears in a block, the other block is not checked,
                        // even if no column name matched exactly.
                        break; // both parts of the block are found for column `columnHeader`
                    }
                }

                // A missing column still takes its place, as its name does, so the later values
                // keep their positions.
                if (!found && RunModelData.ResponseTemplates[j].MergeType != ParameterMergeType.Multiple)
                {
                    bestOptimumReached.Add(double.NaN);
                }
            }

            return bestOptimumReached.ToArray();
        }
    }
}
