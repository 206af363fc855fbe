using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// Class <see cref="BaseFileHandler"/> handles a basic file.
    /// </summary>
    public class BaseFileHandler : IPossibleParametersProvider
    {
        /// <summary>
        /// The associated run model data.
        /// </summary>
        public RunModelData RunModelData { get; set; }

        /// <summary>
        /// Gets the possible parameters at the <paramref name="fileName"/>.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns>the possible parameters.</returns>
        public string[] GetPossibleParameters(string fileName)
        {
            // This handler offers no parameters to choose from.
            return new string[0];
        }

        /// <summary>
        /// Gets the possible attributes for the <paramref name="caption"/>.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="caption">The caption.</param>
        /// <returns>the possible attributes.</returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            return new string[0];
        }

        /// <summary>
        /// Gets the possible names for the <paramref name="caption"/>.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="caption">The caption.</param>
        /// <returns>the possible names.</returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            return new string[0];
        }

        /// <summary>
        /// Gets a value indicating whether the handler supports headers.
        /// </summary>
        /// <returns></returns>
        public bool SupportsHeaders()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the handler supports searching.
        /// </summary>
        /// <returns></returns>
        public bool SupportsSearching()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the handler supports attributes.
        /// </summary>
        /// <returns></returns>
        public bool SupportsAttributes()
        {
            return true;
        }

        /// <summary>
        /// Gets referenced files.
        /// </summary>
        /// <param name="fileName">The file name to be investigated.</param>
        /// <returns>The references.</returns>
        public string[] GetReferencedFiles(string fileName)
        {
            // This handler has no referenced files, so GetReferencedFile always returns the file
            // itself.
            return new string[0];
        }

        /// <summary>
        /// Gets the referenced file at the specified file name and file name id.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileNameId">The file name ID.</param>
        /// <returns>The referenced file.</returns>
        public string GetReferencedFile(string fileName, string fileNameId)
        {
            return fileName;
        }

        /// <summary>
        /// Gets the parameters from the <paramref name="templates"/> in file <paramref name="fileName"/>>.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="templates">The templates.</param>
        /// <param name="isInput"> true if model is input</param>
        /// <returns>The parameter names.</returns>
        protected string[] GetDistinctParameterNames(string fileName, IList<ParameterTemplate> templates, bool isInput)
        {
            // Files ending in ".prn" take the column-header path and bypass the search markers.
            if (fileName.ToLower().EndsWith(".prn"))
            {
                return GetUnibestDistinctNames(fileName, templates);
            }
            var items = new List<string>();
            var previousLine = string.Empty;
            var mergedTemplates = new List<ParameterTemplate>();
            var parameterNames = new string[templates.Count];
            var searchCounters = new int[templates.Count];
            var foundMarkers = new HashSet<Tuple<int, int>>();
            foreach (var template in templates)
            {
                // Indices and line numbers are rebuilt on every call, and ApplyInput relies on
                // them, so this has to run before input is applied.
                template.ParameterIndices.Clear();
                template.LineNumbers.Clear();
            }

            // The lists are cleared before this check, so a missing file also leaves the templates
            // with no positions.
            if (!File.Exists(fileName.Trim()))
            {
                return new string[0];
            }

            var lineNumber = -1;
            var lines = File.ReadAllLines(fileName.Trim());
            foreach (var line in lines)
            {
                lineNumber++;
                for (var i = 0; i < templates.Count; i++)
                {
                    var template = templates[i];
                    if (mergedTemplates.Contains(template))
                    {
                        continue;
                    }

                    // An empty StartSearchingAfter splits into one empty marker that every line
                    // contains, so the counter reaches 1 on the first line. A null value fails
                    // here.
                    var found = template.StartSearchingAfter.Split(';');
                    // A stop marker on the previous line resets both the search and the captured
                    // name, so the next block is located and named afresh.
                    if (!string.IsNullOrWhiteSpace(template.StopSearchingAfter) &&
                        previousLine.Contains(template.StopSearchingAfter))
                    {
                        searchCounters[i] = 0;
                        foundMarkers.RemoveWhere(k => k.Item1 == i);
                        parameterNames[i] = null;
                    }

                    for (var j = 0; j < found.Length; j++)
                    {
                        if (line.Contains(found[j]) && foundMarkers.Add(Tuple.Create(i, j)))
                        {
                            searchCounters[i]++;
                        }
                    }

                    // Only the first line that holds a match supplies the name; within that line
                    // the last match wins. The name gets a trailing '.' as prefix, for example
                    // "north.".
                    if (!string.IsNullOrWhiteSpace(template.NameCaption) & searchCounters[i] > 0 && string.IsNullOrEmpty(parameterNames[i]))
                    {
                        foreach (var locationMatch in Regex.Matches(line, template.NamePattern))
                        {
                            parameterNames[i] = locationMatch.ToString().Split('=')[1].Trim(new[] {' ', '"'});
                            parameterNames[i] = parameterNames[i].Split('"')[0] + ".";
                        }
                    }

                    var identifier = isInput ? "." + template.VariationType : string.Empty;
                    // A template counts as found once all its start markers have been seen; each
                    // further line that passes yields a name again and is deduplicated below.
                    if (searchCounters[i] >= found.Length)
                    {
                        var name = string.Empty;
                        if (!string.IsNullOrWhiteSpace(template.Identifier))
                        {
                            name = (parameterNames[i] ?? string.Empty) + template.Identifier.Trim() + identifier;
                        }
                        else if (!string.IsNullOrWhiteSpace(template.Caption))
                        {
                            name = (parameterNames[i] ?? string.Empty) + template.Caption.Trim() + identifier;
                        }

                        // The first line that produces a given name fixes that name's index and
                        // its starting line number.
                        if (!items.Contains(name))
                        {
                            template.ParameterIndices.Add(items.Count);
                            template.LineNumbers.Add(lineNumber);
                            items.Add(name);
                            // A merged template stops after its first occurrence and keeps one
                            // index, which applies to the whole file.
                            if (template.MergeType == ParameterMergeType.Merged)
                            {
                                mergedTemplates.Add(template);
                            }
                        }
                    }
                }

                previousLine = line;
            }

            return items.ToArray();
        }

        /// <summary>
        /// Gets the parameters from the <paramref name="templates"/> in file <paramref name="fileName"/>> for a prn file type.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="templates">The templates.</param>
        /// <returns>The parameter names.</returns>
        private string[] GetUnibestDistinctNames(string fileName, IList<ParameterTemplate> templates)
        {
            var parameterNames = new List<string>();

            var lines = File.ReadAllLines(fileName);
            foreach (var template in templates)
            {
                if (template.MergeType == ParameterMergeType.Multiple)
                {
                    for (var i = 0; i < lines.Length; i++)
                    {
                        if (lines[i].ToLower().Split(new[] {' '}, System.StringSplitOptions.RemoveEmptyEntries).Contains(template.ColumnHeader.ToLower()))
                        {
                            // The parameter count is read as the first number two lines below the
                            // header and fails if those lines are missing.
                            var arrayCount = int.Parse(lines[i + 2].Split(new[] {' '}, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            for (var p = 0; p < arrayCount; p++)
                            {
                                // Names run from 1, for example header "H" with 3 gives H1, H2,
                                // H3.
                                parameterNames.Add(template.ColumnHeader + (p + 1).ToString(CultureInfo.InvariantCulture));
                            }

                            // Only the first matching header line is used. If no line matches, the
                            // template adds no names.
                            break;
                        }
                    }
                }
                else
                {
                    parameterNames.Add(template.ColumnHeader);
                }
            }
            return parameterNames.ToArray();
        }
    }
}
