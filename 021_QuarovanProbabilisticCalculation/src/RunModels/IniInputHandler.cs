using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using Quarovan.Standard.Attributes;

// ReSharper disable once CheckNamespace
namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// A variation runner for ini files.
    /// </summary>
    [XmlObjectType("IniInputHandler")]
    public class IniInputHandler : BaseIniHandler, IInputModelData
    {
        #region Public Methods

        /// <summary>
        /// Applies the input for the input file name.
        /// </summary>
        /// <param name="inputFileName">Name of the input file.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="x">The x.</param>
        public void ApplyInputForFile(string inputFileName, string[] parameters, double[] x)
        {
            // The file is written back from these processed lines, not from the raw ones.
            var inFileLines = Uncomment(File.ReadAllLines(inputFileName));
            int quantityIndex = -1;
            int index = -1;
            var currentTemplateName = string.Empty;

            var inTable = false;
            bool nameFound = true;

            // Each parameter makes a full pass over the lines. Edits pile up in inFileLines, so
            // several parameters can change the same file. parameters must hold at least x.Length
            // entries.
            for (var p = 0; p < x.Length; p++)
            {
                var parameter = parameters[p];

                // currentTemplateName is set by reference here and used below to pick the section
                // holding that name.
                var template = FindMatchingTemplate(RunModelData.InputTemplates, parameter, ref currentTemplateName);

                for (var i = 0; i < inFileLines.Length; i++)
                {
                    var currentLine = inFileLines[i];
                    // A section header resets the column tracking, so quantity positions never
                    // carry over from one section to the next.
                    if (currentLine.StartsWith("["))
                    {
                        // The caption must match exactly, case included. Only brackets and spaces
                        // are trimmed, so "[ Profile ]" compares as "Profile".
                        inTable = template.Caption == currentLine.Trim(new[] { '[', ']', ' ' });
                        index = -1;
                        quantityIndex = -1;

                        // don't do anything until the right name is found (location name)
                        if (inTable)
                        {
                            // Inside a matching section, nothing is edited unless the section
                            // holds the wanted name.
                            nameFound = SectionContainsName(inFileLines, i, template, currentTemplateName);
                        }
                    }
                    else if (inTable && nameFound && currentLine.Contains('='))
                    {
                        var currentAttribute = currentLine.Split('=')[0].Trim();
                        // Only the text between the first and a second '=' counts as the value.
                        var templateValue = currentLine.Split('=')[1].Trim();

                        // The key must match exactly, case included. The line is rebuilt as "key =
                        // value", so its original spacing is lost. A value that is not a number
                        // makes double.Parse throw.
                        if (template.Attribute == currentAttribute)
                        {
                            // After a lot of ifs, we found what we were looking for
                            inFileLines[i] = currentAttribute + " = " +
                                             template.GetVariedValue(x[p], double.Parse(templateValue, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        }
                        else if (currentAttribute.ToLower() == "quantity")
                        {
                            // Quantity keys are counted in order of appearance, which gives the
                            // column of each quantity. For quantities a, b, c with attribute b,
                            // quantityIndex becomes 1, the second column.
                            index++;
                            if (template.Attribute == templateValue)
                            {
                                quantityIndex = index;
                            }
                        }
                    }
                    else if (inTable && nameFound)
                    {
                        // values
                        var values = currentLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        // Rows too short to hold the quantity column are left unchanged.
                        if (quantityIndex != -1 && values.Length > quantityIndex)
                        {
                            // The row is rebuilt with single spaces and a trailing space.
                            inFileLines[i] = string.Empty; // reset the line

                            // replace a value
                            for (int j = 0; j < values.Length; j++)
                            {
                                if (j == quantityIndex)
                                {
                                    var inValue = double.Parse(values[quantityIndex], CultureInfo.InvariantCulture);
                                    double outValue = template.GetVariedValue(x[p], inValue);
                                    inFileLines[i] += outValue.ToString(CultureInfo.InvariantCulture) + " ";
                                }
                                else
                                {
                                    inFileLines[i] += values[j] + " ";
                                }
                            }
                        }
                    }
                }
            }

            File.WriteAllLines(inputFileName, inFileLines);
        }

        /// <summary>
        /// Gets the parameters for the input variation, for a given number of expected runs.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="runs">The number of runs.</param>
        /// <returns>A list of parameters that represent the input variation.</returns>
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            var parameterList = new List<string>();
            foreach (var inputTemplate in RunModelData.InputTemplates)
            {
                var referencedFile = GetReferencedFile(fileName, inputTemplate.FileName);
                var names = GetNames(referencedFile,
                    inputTemplate.Caption,
                    inputTemplate.NameCaption,
                    inputTemplate.Attribute);
                // Names are gathered per template in template order, each read from the file that
                // template refers to.
                parameterList.AddRange(inputTemplate.GetNames(runs, names));
            }

            return parameterList.ToArray();
        }

        /// <summary>
        /// Applies the input.
        /// </summary>
        /// <param name="inputFileName">Name of the file.</param>
        /// <param name="populatedFileName">Name of the outputfile.</param>
        /// <param name="x">The x.</param>
        /// <param name="run">Index of the current run. (Optional)</param>
        /// <param name="totalRuns">The total runs. (Optional)</param>
        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns = 1)
        {
            var j = 0;
            int currentRun = 0;
            // An existing populated file is edited in place, not copied again.
            if (!File.Exists(populatedFileName))
            {
                File.Copy(inputFileName, populatedFileName);
            }

            // skip all stochasts but the current run
            var newx = new List<double>();
            var newParameters = new List<string>();
            var templateName = string.Empty;
            // x is expected in the same order as these parameters, which are generated for
            // totalRuns runs.
            var parameters = GetInputParameters(inputFileName, totalRuns);
            for (int i = 0; i < x.Length; i++)
            {
                var currentParam = parameters[i];
                var currentTemplate = FindMatchingTemplate(RunModelData.InputTemplates, currentParam, ref templateName);
                // Per-run values come in groups of totalRuns, and only the one at offset run is
                // kept. With totalRuns 3, run 1 and two per-run names, there are six entries, and
                // entries 1 and 4 are kept. Other values are always kept.
                var add = !currentTemplate.ValuePerRun || currentRun == run;

                if (currentTemplate.ValuePerRun)
                {
                    currentRun++;
                    if (currentRun == totalRuns)
                    {
                        currentRun = 0;
                        j++;
                    }
                }

                if (add)
                {
                    newx.Add(x[i]);
                    newParameters.Add(parameters[i]);
                }

                if (!currentTemplate.ValuePerRun)
                {
                    j++;
                }
            }
            x = newx.ToArray();
            parameters = newParameters.ToArray();

            // cluster all per filenames
            var valueDict = new Dictionary<string, List<double>>();
            var parameterDict = new Dictionary<string, List<string>>();
            for (int i = 0; i < x.Length; i++)
            {
                var currentParam = parameters[i];
                var currentTemplate =
                    FindMatchingTemplate(RunModelData.InputTemplates, currentParam, ref templateName);
                var runModelTemplateFilename = currentTemplate.FileName;
                // Values are grouped by the template file, so each referenced file is read and
                // written only once.
                if (!valueDict.ContainsKey(runModelTemplateFilename))
                {
                    valueDict[runModelTemplateFilename] = new List<double>();
                    parameterDict[runModelTemplateFilename] = new List<string>();
                }
                valueDict[runModelTemplateFilename].Add(x[i]);
                parameterDict[runModelTemplateFilename].Add(parameters[i]);
            }

            foreach (var runModelTemplateFile in valueDict.Keys)
            {
                // The target file is resolved relative to the populated file, not the source
                // input.
                var outfileToWriteTo = GetReferencedFile(populatedFileName, runModelTemplateFile);
                ApplyInputForFile(outfileToWriteTo, parameterDict[runModelTemplateFile].ToArray(), valueDict[runModelTemplateFile].ToArray());
            }
        }
        
        /// <summary>
        /// <p>Gets the basecase of an 
        /// input parameter (DULM, dikeheight etc), currently overridden in ini file
        /// implementation.</p>
        /// <p>In general this consists of a three step process: first
        /// we need to find the file and locate the location within the file (such as profile name).
        /// After that we need to find the RunModelTemplate, extract the caption from that. The
        /// caption determines in which part of the file we need to read. After that the 
        /// Column is retrieved.</p>
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Basecase value, or NaN if not found.</returns>
        public double GetBasecase(string fileName, string parameter)
        {
            var currentTemplateName = string.Empty;
            // we may assume that the filename in the 
            //fileName is the ini file. Within this ini file we need
            // to find the template with the according name
            var template = FindMatchingTemplate(RunModelData.InputTemplates, parameter, ref currentTemplateName);

            // Returns NaN when no template matches the parameter.
            if (null != template)
            {
                return GetBasecase(GetReferencedFile(fileName, template.FileName), template, currentTemplateName);
            }

            return double.NaN;
        }
        
        /// <summary>
        /// Returns the first match: either a key/value line for the attribute, or the quantity
        /// column of the first data row long enough to hold it. Returns NaN when neither is found.
        /// </summary>
        private double GetBasecase(string fileName, ParameterTemplate template, string name)
        {
            int quantityIndex = -1;
            int index = -1;

            var inTable = false;
            bool nameFound = true;

            var inFileLines = Uncomment(File.ReadAllLines(fileName));

            for (var i = 0; i < inFileLines.Length; i++)
            {
                var currentLine = inFileLines[i];
                if (currentLine.StartsWith("["))
                {
                    inTable = template.Caption == currentLine.Trim(new[] { '[', ']', ' ' });
                    index = -1;
                    quantityIndex = -1;

                    // don't do anything until the right name is found (location name)
                    if (inTable)
                    {
                        nameFound = SectionContainsName(inFileLines, i, template, name);
                    }
                }
                else if (inTable && nameFound && currentLine.Contains('='))
                {
                    var currentAttribute = currentLine.Split('=')[0].Trim();

                    if (template.Attribute == currentAttribute)
                    {
                        // After a lot of ifs, we found what we were looking for
                        return double.Parse(currentLine.Split('=')[1].Trim(), CultureInfo.InvariantCulture);
                    }

                    // This check is only reached when the key is not the attribute, because a
                    // match returns above.
                    if (currentAttribute.ToLower() == "quantity")
                    {
                        index++;
                        if (template.Attribute == currentLine.Split('=')[1].Trim())
                        {
                            quantityIndex = index;
                        }
                    }

                }
                else if (inTable && nameFound)
                {
                    // values
                    var values = currentLine.Split(new [] { ' '}, StringSplitOptions.RemoveEmptyEntries);

                    if (quantityIndex != -1 && values.Length > quantityIndex)
                    {
                        return double.Parse(values[quantityIndex], CultureInfo.InvariantCulture);
                    }


                }
            }

            return double.NaN;
        }

        #endregion
    }
}
