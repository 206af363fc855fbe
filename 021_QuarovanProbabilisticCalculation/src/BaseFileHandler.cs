using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Quarovan.Probabilistic.ModelData;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A file handler object that reads/writes input parameters from a 
    /// complex input file. Structured files are meant here. Inputs and 
    /// outputs can be retrieved manually, or templates can define input 
    /// and outputs that need to be retrieved.
    /// </summary>
    public class BaseFileHandler : IPossibleParametersProvider
    {
        #region Properties
        private RunModelData runModelData;
        public RunModelData RunModelData
        {
            get { return runModelData; }
            set { runModelData = value; }
        }
        #endregion

        #region Methods
        public string[] GetPossibleParameters(string fileName)
        {
            return new string[0];
        }

        /// <summary>
        /// Gets the possible attributes. These are the key/value pairs that will be read from 
        /// the input file.s
        /// </summary>
        /// <param name="fileName">The path to the input file.</param>
        /// <param name="caption">The caption of the parameter, may be null if not applicable</param>
        /// <returns>
        /// The string array consisting of the values of all attributes.
        /// Will never be null, but may be empty.
        /// </returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            return new string[0];
        }

        /// <summary>
        /// Gets the parameter names.
        /// </summary>
        /// <param name="fileName">The path to the input file.</param>
        /// <param name="caption">The caption of the attribute that identifies the parameter.</param>
        /// <returns>
        /// The string array consisting of the values of all parameters.
        /// Will never be null, but may be empty.
        /// </returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            return new string[0];
        }

        /// <summary>
        /// Scans the file once and builds the distinct parameter names. As a side effect it refills
        /// each template's ParameterIndices (positions in the returned array) and LineNumbers (the
        /// line where each was found). ApplyInputXML depends on these lists.
        /// </summary>
        protected string[] GetDistinctParameterNames(string fileName, IList<ParameterTemplate> templates, bool isInput)
        {
            if (fileName.ToLower().EndsWith(".prn"))
            {
                // special case for UnibestCL. parameter setting have been erased in this file. 
                // as all parameters in the input template are varied we just enumerate all variables in it.
                return GetUnibestDistinctNames(fileName, templates);
            }

            var names = new List<string>();
            //stores the distinct parameter names
            var lastLine = string.Empty;
            var mergedTemplates = new List<ParameterTemplate>();

            var currentNames = new string[templates.Count];
            var hits = new int[templates.Count];
            var foundAnchors = new HashSet<Tuple<int, int>>();

            foreach (var t in templates)
            {
                // These lists are cleared first, so a missing file leaves every template with no
                // positions.
                t.ParameterIndices.Clear();
                t.LineNumbers.Clear();
            }

            if (!File.Exists(fileName.Trim()))
            {
                return new string[0];
            }

            var lineNumber = -1;
            foreach (var fileLine in File.ReadAllLines(fileName.Trim()))
            {
                lineNumber++;

                for (var i = 0; i < templates.Count; i++)
                {
                    var parameterTemplate = templates[i];
                    // A merged template stops after its first name, so only one position is ever
                    // recorded for it.
                    if (mergedTemplates.Contains(parameterTemplate)) continue;

                    // Every ';'-separated anchor must be hit, on this or earlier lines, before
                    // names are taken. Hits accumulate and are never reset except by the stop
                    // anchor.
                    var anchors = parameterTemplate.StartSearchingAfter.Split(new char[] { ';' });

                    // The stop text is tested on the previous line, so the reset takes effect on
                    // the line after it.
                    if (!string.IsNullOrWhiteSpace(parameterTemplate.StopSearchingAfter) && lastLine.Contains(parameterTemplate.StopSearchingAfter))
                    {
                        // stop anchor found: reset all the previously hits and currentName w.r.t. the current template
                        hits[i] = 0;
                        foundAnchors.RemoveWhere(k => k.Item1 == i);
                        currentNames[i] = null;
                    }

                    for (var j = 0; j < anchors.Length; j++)
                    {
                        if (fileLine.Contains(anchors[j]) && foundAnchors.Add(Tuple.Create(i, j)))
                        {
                            hits[i]++;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(parameterTemplate.NameCaption))
                    {
                        // A name prefix is taken once per search block. It is cleared again only
                        // by the stop anchor.
                        if (hits[i] > 0 && string.IsNullOrEmpty(currentNames[i]))
                        {
                            var matches = Regex.Matches(fileLine, parameterTemplate.NamePattern);
                            foreach (var match in matches)
                            {
                                // For a match like name="X", this yields "X." as the prefix. A
                                // match without '=' throws here.
                                currentNames[i] = match.ToString().Split('=')[1];
                                currentNames[i] = currentNames[i].Trim(' ', '"');
                                currentNames[i] = currentNames[i].Split('"')[0] + ".";
                            }
                        }
                    }

                    // For inputs the variation type is appended, for example "Caption.Factor", so
                    // the same caption with different types stays distinct.
                    var variationType = isInput ? "." + parameterTemplate.VariationType : string.Empty;

                    if (hits[i] >= anchors.Length)
                    {
                        var lineName = string.Empty;
                        if (!string.IsNullOrWhiteSpace(parameterTemplate.Identifier))
                        {
                            lineName = (currentNames[i] ?? string.Empty) + parameterTemplate.Identifier.Trim() + variationType;
                        }
                        else if (!string.IsNullOrWhiteSpace(parameterTemplate.Caption))
                        {
                            lineName = (currentNames[i] ?? string.Empty) + parameterTemplate.Caption.Trim() + variationType;
                        }

                        // A name already seen is not recorded again, so repeated lines with the
                        // same name give one position only.
                        if (!names.Contains(lineName))
                        {
                            parameterTemplate.ParameterIndices.Add(names.Count);
                            parameterTemplate.LineNumbers.Add(lineNumber);
                            names.Add(lineName);
                            if (parameterTemplate.MergeType == ParameterMergeType.Merged)
                            {
                                // in case of a merged parameter, set the current template to the mergedTemplates list, such 
                                // that further discovery will be skipped. For multiple parameters a new set of parameters
                                // must be discovered beginning at the anchor s.
                                mergedTemplates.Add(parameterTemplate);
                            }
                        }
                    }
                }
                lastLine = fileLine;
            }
            return names.ToArray();
        }

        /// <summary>
        /// Gets the distinct parameter names that are listed in the template file.
        /// </summary>
        /// <returns>the resulting list of names</returns>
        private string[] GetUnibestDistinctNames(string fileName, IList<ParameterTemplate> templates)
        {
            var names = new List<string>();
            // get names from parameter templates; this will look like: 
            //    BarrageerTypeII_L10_M
            // Or: 
            //    ZeeweringTypeII_Ho_A1
            // etc...
            var lines = File.ReadAllLines(fileName);
            // Names follow template order. A Multiple template adds ColumnHeader1..N, where N is
            // the first number two lines below its header.
            foreach (var parameterTemplate in templates)
            {
                if (parameterTemplate.MergeType == ParameterMergeType.Multiple)
                {
                    // locate the column header line in the file
                    for (int i = 0; i < lines.Length; i++)
                    {
                        if (lines[i].ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Contains(parameterTemplate.ColumnHeader.ToLower()))
                        {
                            // get the column count from two lines down
                            var columnLine = lines[i + 2];
                            // Throws if the header is in the last two lines or the first token is
                            // not an integer.
                            var count = Int32.Parse(columnLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            // add parameterName1, parameterName2, ...
                            for (int j = 0; j < count; j++)
                            {
                                names.Add(parameterTemplate.ColumnHeader + (j + 1));
                            }
                            break;
                        }
                    }
                }
                else
                {
                    names.Add(parameterTemplate.ColumnHeader);
                }
            }
            return names.ToArray();
        }

        public bool SupportsHeaders()
        {
            return true;
        }

        public bool SupportsSearching()
        {
            return true;
        }

        public bool SupportsAttributes()
        {
            return true;
        }

        public string[] GetReferencedFiles(string fileName)
        {
            return new string[0];
        }

        public string GetReferencedFile(string fileName, string fileNameId)
        {
            return fileName;
        }
        #endregion
    }
}
