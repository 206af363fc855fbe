/*
 * Reads response values from ini-style output files, using the templates in
 * RunModelData.ResponseTemplates. GetResponse splits the requested parameters into runs that share
 * a referenced file and hands each run to GetResponseFromFile. That method finds each parameter's
 * section by caption and name, then takes either the value of the attribute key or one column of
 * the table that follows, aggregated by the template. GetResponseParameters builds the parameter
 * list from the NameCaption values found in each template's referenced file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// The <see cref="IniResponseHandler"/> handles an Ost file.
    /// </summary>
    [XmlObjectType(nameof(IniResponseHandler))]
    public class IniResponseHandler : BaseIniHandler, IResponseModelData
    {

        /// <summary>
        /// Gets the response from <paramref name="outputFileName"/> based on the <paramref name="parameters"/>.
        /// </summary>
        /// <param name="outputFileName">The output file name</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="run">The model run.</param>
        /// <returns>The response values.</returns>
        public double[] GetResponseFromFile(string outputFileName, string[] parameters, int run = 0)
        {
            // Uncomment trims lines, cuts text after '#' and drops blank lines, so the key and
            // table checks below see no padding or comments.
            var lines = Uncomment(File.ReadAllLines(outputFileName));
            // Both column values are reset at every section header, so a column found in one
            // section never applies to another section's table.
            int columnIndex = -1;
            int columnCounter = -1;
            var right = false;
            var sectionContainsName = true;
            var name = string.Empty;
            var response = new double[parameters.Length];
            for (var j = 0; j < response.Length; j++)
            {
                // name is set from the matching template and lets SectionContainsName choose among
                // sections that share a caption.
                var template = FindMatchingTemplate(RunModelData.ResponseTemplates, parameters[j], ref name);
                for (var i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];

                    if (line.StartsWith("["))
                    {
                        // Each header decides again whether the following lines belong to this
                        // template; a later matching section overwrites a value taken from an
                        // earlier one.
                        right = template.Caption == line.Trim('[', ']', ' ');
                        columnCounter = -1;
                        columnIndex = -1;
                        if (right)
                        {
                            // Only the run of key lines right after the header is searched for
                            // NameCaption=name, and an empty name always passes.
                            sectionContainsName = SectionContainsName(lines, i, template, name);
                        }
                    }
                    else if (right & sectionContainsName && line.Contains('='))
                    {
                        var attribute = line.Split('=')[0].Trim();
                        // In the direct form, a key equal to the attribute gives the value itself,
                        // parsed with the invariant culture; for example, "level = 1.5" gives 1.5
                        // for attribute level.
                        if (template.Attribute == attribute)
                        {
                            response[j] = double.Parse(
                                line.Split('=')[1].Trim(), CultureInfo.InvariantCulture);
                        }
                        else if (attribute.ToLower() == "quantity")
                        {
                            // In the table form, each quantity key names the next column in order:
                            // after "quantity = time" and "quantity = discharge", attribute
                            // discharge gets column 1.
                            columnCounter++;
                            var attribute2 = line.Split('=')[1].Trim();
                            if (template.Attribute == attribute2)
                            {
                                columnIndex = columnCounter;
                            }
                        }
                    }
                    else if (right & sectionContainsName)
                    {
                        // it now should be a table.
                        if ((i > 0 && IsTableLine(lines[i - 1])) || !IsTableLine(line))
                        {
                            // Table lines after the first are skipped, because the read that
                            // starts at the first line has already taken them.
                            continue;
                        }

                        var list = new List<double>();
                        // Rows are read up to the first non-table line. With column 1 and rows "0
                        // 1.5" and "1 2.5", the list is [1.5, 2.5] before aggregation.
                        for (var j2 = i; j2 < lines.Length && IsTableLine(lines[j2]); j2++)
                        {
                            line = lines[j2].Trim();
                            if (line.Length > 0)
                            {
                                line = line.Split('#')[0].Trim();
                            }

                            var data = line.Split(new[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
                            if (columnIndex != -1 && data.Length > columnIndex)
                            {
                                list.Add(double.Parse(data[columnIndex],
                                    CultureInfo.InvariantCulture));
                            }
                        }

                        response[j] = template.GetAggregatedValue(list);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Gets the response parameters.
        /// </summary>
        /// <param name="fileName">The output filename.</param>
        /// <param name="runs">The model runs.</param>
        /// <returns>The response paramters.</returns>
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            var list = new List<string>();
            foreach (var template in RunModelData.ResponseTemplates)
            {
                // GetReferencedFile returns fileName for an empty template file id, the id's path
                // resolved beside fileName when the id is known, and otherwise an empty string.
                var names = GetNames(GetReferencedFile(fileName, template.FileName), template.Caption,
                    template.NameCaption, template.Attribute);
                // names holds, without duplicates, the NameCaption values of sections with the
                // template's caption that carry its attribute.
                list.AddRange(template.GetNames(runs, names));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Gets the response for the <paramref name="responseParameters"/>.
        /// </summary>
        /// <param name="outputFileName">The output file name.</param>
        /// <param name="responseParameters">The parameters.</param>
        /// <param name="run">The model run.</param>
        /// <returns>the response for the corresponding parameters.</returns>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            var response = new List<double>();
            var parameters = new List<string>();
            var name = string.Empty;
            for (var i = 0; i < responseParameters.Length; i++)
            {
                var currentTemplate = FindMatchingTemplate(RunModelData.ResponseTemplates,
                    responseParameters[i], ref name);
                ParameterTemplate nextTemplate = null;
                if (i < responseParameters.Length - 1)
                {
                    nextTemplate = FindMatchingTemplate(RunModelData.ResponseTemplates,
                        responseParameters[i + 1], ref name);
                }

                parameters.Add(responseParameters[i]);
                // Consecutive parameters whose templates share a file are read in one batch, which
                // is flushed at the last parameter or when the next file differs. For a and b in
                // f1 followed by c in f2, f1 is read once for [a, b] and f2 for [c], and the order
                // is kept.
                if (nextTemplate == null || currentTemplate.FileName != nextTemplate.FileName)
                {
                    var file = GetReferencedFile(outputFileName, currentTemplate.FileName);
                    response.AddRange(GetResponseFromFile(file, parameters.ToArray()));
                    parameters.Clear();
                }
            }

            return response.ToArray();
        }

        /// <summary>
        /// A table line is any line that is not blank after removing a '#' comment and that holds
        /// no '=' and no '['.
        /// </summary>
        private bool IsTableLine(string line)
        {
            line = line.Trim();
            if (line.Length > 0)
            {
                line = line.Split('#')[0].Trim();
            }

            if (string.IsNullOrWhiteSpace(line))
            {
                return false;
            }
            
            if (line.IndexOfAny(new[] {'#', '=', '['}) >= 0)
            {
                return false;
            }

            return true;
        }
    }
}
