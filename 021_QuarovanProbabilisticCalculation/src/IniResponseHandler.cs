/*
 * Reads response values from ini-style output files. GetResponseParameters expands each response
 * template into parameter names, using the names already present in the file that template refers
 * to. GetResponse walks the requested parameters in order and sends runs of consecutive parameters
 * that share a template file to GetResponseFromFile. That method rescans the uncommented lines
 * once per parameter. It takes either a direct key=value in a matching section or one column of a
 * table block, chosen by the position of the matching quantity line, and the template aggregates
 * that column. IsTableLine decides which lines form a table block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Class for handling response model input of a ini file.
    /// </summary>
    [XmlObjectType("IniResponseHandler")]
    public class IniResponseHandler : BaseIniHandler, IResponseModelData
    {
        #region IResponseModelData Members

        /// <summary>
        /// Gets the response parameters which are specified in the model ini file.
        /// </summary>
        /// <param name="fileName">File name of the model ini file.</param>
        /// <param name="runs">Number of runs.</param>
        /// <returns>Response parameters.</returns>
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            var names = new List<string>();
            foreach (var template in RunModelData.ResponseTemplates)
            {
                // The template's file id is resolved relative to the model ini file, and an empty
                // id means the model file itself. GetNames then collects the NameCaption values
                // from sections whose caption and attribute match the template.
                var existingNames = GetNames(GetReferencedFile(fileName, template.FileName), template.Caption, template.NameCaption, template.Attribute);
                names.AddRange(template.GetNames(runs, existingNames));
            }

            return names.ToArray();
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <param name="outputFileName">File name of the output file.</param>
        /// <param name="responseParameters">Response parameters to read from the outputfile.</param>
        /// <param name="run">The run.</param>
        /// <returns>Response parameters.</returns>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            var response = new List<double>();

            var currentList = new List<string>(); 
            string name = string.Empty;
            for (int i = 0; i < responseParameters.Length; i++)
            {
                var template = FindMatchingTemplate(RunModelData.ResponseTemplates, responseParameters[i], ref name);
                // This looks ahead to the next parameter's template. Only neighbouring parameters
                // are merged, so if a parameter from another file sits between two parameters of
                // file A, file A is read twice.
                var templateNext = i < responseParameters.Length - 1 ? FindMatchingTemplate(RunModelData.ResponseTemplates, responseParameters[i + 1], ref name) : null;
                currentList.Add(responseParameters[i]);

                // A group is flushed at the last parameter or when the file changes. For files A,
                // A, B this gives the groups [A, A] and [B], and the three values are appended in
                // the same order as responseParameters.
                if (templateNext == null || template.FileName != templateNext.FileName)
                {
                    var relativeFileName = GetReferencedFile(outputFileName, template.FileName);
                    response.AddRange(GetResponseFromFile(relativeFileName, currentList.ToArray()));
                    currentList.Clear();
                }
            }

            return response.ToArray();
        }

        /// <summary>
        /// Gets the response from a specific ini file.
        /// </summary>
        /// <param name="outputFileName">File name of the output file.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="run">The run.</param>
        /// <returns>Response parameters.</returns>
        public double[] GetResponseFromFile(string outputFileName, string[] parameters, int run = 0)
        {
            string[] lines = Uncomment(File.ReadAllLines(outputFileName));
            int lineNumberIndex = -1;
            int quantityIndex = -1;
            bool currentSectionMatches = false;
            bool containsName = true;
            string name = string.Empty;
            // A parameter that finds no matching key or table keeps the array default of 0.
            var output = new double[parameters.Length];
            for (int p = 0; p < output.Length; p++)
            {
                // The matched name is checked by SectionContainsName, so only sections with that
                // NameCaption value count. An empty name accepts every section with the right
                // caption.
                var template = FindMatchingTemplate(RunModelData.ResponseTemplates, parameters[p], ref name);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    if (line.StartsWith("["))
                    {
                        // is caption
                        currentSectionMatches = template.Caption == line.Trim('[', ']', ' ');

                        // Column tracking restarts at every section header, so quantity positions
                        // are counted per section.
                        quantityIndex = -1;
                        lineNumberIndex = -1;

                        if (currentSectionMatches)
                        {
                            containsName = SectionContainsName(lines, i, template, name);
                        }
                    }
                    else if (currentSectionMatches && containsName != false && line.Contains('='))
                    {
                        // is parameter
                        string key = line.Split('=')[0].Trim();

                        if (template.Attribute == key)
                        {
                            // Later matching sections are still scanned, so when several match,
                            // the last value found in the file is the one kept.
                            output[p] = double.Parse(line.Split('=')[1].Trim(), CultureInfo.InvariantCulture);
                        }
                        else if (key.ToLower() == "quantity")
                        {
                            // is specifying the column
                            quantityIndex++;
                            var val = line.Split('=')[1].Trim();
                            if (template.Attribute == val)
                            {
                                // Each quantity line names one table column, in order. With
                                // quantity=Q followed by quantity=H and the attribute H,
                                // lineNumberIndex becomes 1, so the second word of each row is
                                // read.
                                lineNumberIndex = quantityIndex;
                            }
                        }
                    }
                    else if (currentSectionMatches)
                    {
                        if (containsName)
                        {
                            // This fires only on the first row of a block, where the previous line
                            // is not a table row. Each block is therefore aggregated once, and its
                            // later rows are skipped here.
                            if (IsTableLine(line) && (i <= 0 || !IsTableLine(lines[i - 1])))
                            {
                                // find all following lines
                                var values = new List<double>();
                                // The scan starts at i so the first row is included, and it stops
                                // at the first line that is not a table row.
                                for (int j = i; j < lines.Length; j++)
                                {
                                    if (!IsTableLine(lines[j]))
                                    {
                                        break;
                                    }

                                    line = lines[j].Trim();
                                    if (line.Length > 0)
                                    {
                                        line = line.Split('#')[0].Trim();
                                    }

                                    string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    // A row that is too short, or any row when no quantity matched
                                    // the attribute, adds nothing. In that case the template
                                    // aggregates an empty list.
                                    if (lineNumberIndex != -1 && words.Length > lineNumberIndex)
                                    {
                                        values.Add(double.Parse(words[lineNumberIndex], CultureInfo.InvariantCulture));
                                    }
                                }
                                
                                // convert the values to the appropriate output
                                output[p] = template.GetAggregatedValue(values);
                            }
                        }
                    }
                }
            }
            
            return output;
        }

        /// <summary>
        /// A line is a table row when, after trimming and cutting off any '#' comment, it is not
        /// empty and contains neither '=' nor '['.
        /// </summary>
        private bool IsTableLine(string line)
        {
            string l = line.Trim();
            if (l.Length > 0)
            {
                l = l.Split('#')[0].Trim();
            }

            if (String.IsNullOrWhiteSpace(l))
            {
                return false;
            }

            return l.IndexOfAny(new [] {'#', '=', '['}) < 0;
        }

        #endregion
    }
}
