using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Class for handling input given to .ini files.
    /// </summary>
    [XmlObjectType("IniInputHandler")]
    public partial class IniInputHandler : BaseIniHandler, IInputModelData
    {
        #region Getters for the .exe

        #region IInputModelData Members

        /// <summary>
        /// Gets the input parameters which are specified in the model ini file.
        /// </summary>
        /// <param name="fileName">File name of the model ini file.</param>
        /// <param name="runs">Number of runs.</param>
        /// <returns>Input parameter names.</returns>
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            var names = new List<string>();
            foreach (var template in RunModelData.InputTemplates)
            {
                // Each template may point into a linked file, so names are read from that file,
                // not from the main ini.
                var relativeFileName = GetReferencedFile(fileName, template.FileName);
                var existingNames = GetNames(relativeFileName, template.Caption, template.NameCaption, template.Attribute);
                // The parameter list is built from template order, and ApplyInput depends on that
                // order to pair it with the sample values.
                names.AddRange(template.GetNames(runs, existingNames));
            }

            return names.ToArray();
        }

        /// <summary>
        /// Applies the input values to the member.
        /// </summary>
        /// <param name="inputFileName">File name of the input file.</param>
        /// <param name="populatedFileName">File name of the populated input file.</param>
        /// <param name="x">Sample values.</param>
        /// <param name="run">The current run (can be used for inner loop sensitivity analysis).</param>
        /// <param name="totalRuns">Number of inner loop analyses.</param>
        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns = 1)
        {
            int rowNumber = 0;
            int runCounter = 0;
            // The copy is made only once; on later calls the existing populated file is edited in
            // place.
            if (!File.Exists(populatedFileName))
            {
                File.Copy(inputFileName, populatedFileName);
            }

            var toSet = new List<double>();
            var keptNames = new List<string>();
            string name = string.Empty;
            // Indices into this list must line up with x, so x is expected to follow the same
            // template and name order.
            string[] uncommentedInputParameters = GetInputParameters(inputFileName, totalRuns);
            for (int i = 0; i < x.Length; i++)
            {
                var template = FindMatchingTemplate(RunModelData.InputTemplates, uncommentedInputParameters[i], ref name);
                // Per-run parameters occur totalRuns times in a row; only the occurrence at index
                // run is kept. For example, with totalRuns 3 and run 1 the second of each group of
                // three is applied.
                var applyThisValue = !template.ValuePerRun || (runCounter == run);
                if (template.ValuePerRun)
                {
                    runCounter++;
                    if (runCounter == totalRuns)
                    {
                        // reset counter
                        runCounter = 0;
                        rowNumber++;
                    }
                }

                if (applyThisValue)
                {
                    toSet.Add(x[i]);
                    keptNames.Add(uncommentedInputParameters[i]);
                }

                if (!template.ValuePerRun)
                {
                    rowNumber++;
                }
            }

            // From here x holds only the values kept for this run.
            x = toSet.ToArray();
            
            var parameters = new Dictionary<string, List<double>>();
            var names = new Dictionary<string, List<string>>();
            for (int i = 0; i < x.Length; i++)
            {
                // The i-th kept value is paired with the i-th kept name.
                var template = FindMatchingTemplate(RunModelData.InputTemplates, keptNames[i], ref name);
                // Values are grouped by the template's file id, so each referenced file is
                // rewritten once.
                var relativeFileName = template.FileName;
                if (!parameters.ContainsKey(relativeFileName))
                {
                    parameters[relativeFileName] = new List<double>();
                    names[relativeFileName] = new List<string>();
                }

                parameters[relativeFileName].Add(x[i]);
                names[relativeFileName].Add(keptNames[i]);
            }

            foreach (var fileName in parameters.Keys)
            {
                // Ids are resolved against the populated file, so the edited copies sit beside it.
                var fileToChange = GetReferencedFile(populatedFileName, fileName);
                ApplyInputForFile(fileToChange, names[fileName].ToArray(), parameters[fileName].ToArray());
            }
        }

        #endregion

        /// <summary>
        /// Gets the base case for the simulation model.
        /// </summary>
        /// <param name="fileName">File name of the base input file.</param>
        /// <param name="parameter">Name of the parameter.</param>
        /// <returns>Value of parameter basecase.</returns>
        public double GetBasecase(string fileName, string parameter)
        {
            var name = string.Empty;
            var template = FindMatchingTemplate(RunModelData.InputTemplates, parameter, ref name);
            if (template != null)
            {
                // Linked-file ids are resolved against the base input file given.
                return this.GetBasecase(GetReferencedFile(fileName, template.FileName), template, name);
            }

            return double.NaN;
        }

        private double GetBasecase(string fileName, ParameterTemplate template, string name)
        {
            int attributeIndex = -1;
            int quantityIndex = -1;
            bool currentSectionMatches = false;
            bool containsName = true;
            string[] lines = Uncomment(File.ReadAllLines(fileName));

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.StartsWith("["))
                {
                    // is caption
                    currentSectionMatches = template.Caption == line.Trim('[', ']', ' ');
                    quantityIndex = -1;
                    attributeIndex = -1;
                    if (currentSectionMatches)
                    {
                        // When a name is given, only the section that holds name key = name
                        // counts.
                        containsName = SectionContainsName(lines, i, template, name);
                    }
                }
                else if (currentSectionMatches && containsName != false && line.Contains('='))
                {
                    // is parameter
                    var key = line.Split('=')[0].Trim();
                    if (template.Attribute == key)
                    {
                        // A direct key=value is parsed with invariant culture, like the
                        // response reader.
                        return double.Parse(line.Split('=')[1].Trim(), CultureInfo.InvariantCulture);
                    }

                    // Each "quantity" line is the next column; the one equal to the attribute
                    // gives the column to read from the table rows.
                    if (key.ToLower() == "quantity")
                    {
                        quantityIndex++;
                        var val = line.Split('=')[1].Trim();
                        if (template.Attribute == val)
                        {
                            attributeIndex = quantityIndex;
                        }
                    }
                }
                else if (currentSectionMatches)
                {
                    if (containsName)
                    {
                        string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (attributeIndex != -1 && words.Length > attributeIndex)
                        {
                            // The value is taken from the first table row that has enough columns.
                            return double.Parse(words[attributeIndex], CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

            // NaN means the parameter was not found in any matching section.
            return double.NaN;
        }
        #endregion
    }
}
