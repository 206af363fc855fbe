/*
 * Writes varied input values into an XML model file. GetInputParameters lists the parameter names
 * built from the input templates. ApplyInput reparses the input file, sets each matched attribute
 * from the matching index of x and saves the result under another name, leaving the input file
 * unchanged. GetBasecase reads the unvaried value behind one parameter name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    [XmlOldName(new[] { "Quarovan.Probabilistic.XmlInputHandler" })]
    public class XmlInputHandler : BaseXmlHandler, IInputModelData
    {
        private readonly List<double> inputValues = new List<double>();

        // Reports an error when no input template is defined.
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            var validationResults = new List<ValidationResult>();
            if (RunModelData.InputTemplates.Count == 0)
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(this, "AtLeastOneInputTemplate")));
            }

            return validationResults.ToArray();
        }

        // The returned order, template then document then run, is the order in which ApplyInput
        // indexes x.
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            inputValues.Clear();
            return GetParameters(runs, fileName, RunModelData.InputTemplates);
        }

        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns = 1)
        {
            // Serializes calls on this handler, since they share the documents and elements
            // dictionaries.
            lock (this)
            {
                var document = GetDocument(inputFileName);
                int counter = 0;
                // Cleared once before the template loop and refilled as descendants are visited.
                // During the first template, RefKey can therefore only resolve to elements earlier
                // in the document.
                elements[inputFileName].Clear();
                foreach (var template in RunModelData.InputTemplates)
                {
                    bool found = false;
                    bool firstFound = false;
                    foreach (var element in document.Descendants())
                    {
                        elements[inputFileName].Add(element);
                        var referencedElements = GetReferencedElements(inputFileName, element);
                        foreach (var referencedElement in referencedElements)
                        {
                            if (GetParameterName(referencedElement) == template.Caption)
                            {
                                // counter is the index into x. For ValuePerRun it skips the slots
                                // of earlier runs before use and those of later runs afterwards,
                                // so each block of totalRuns slots yields the one for this run.
                                // Example: with totalRuns 3, run 1 and a non-Multiple template
                                // starting at 0, counter moves to 1, x[1] is applied, and after
                                // the element loop counter reaches 3.
                                if (template.ValuePerRun && (template.MergeType == ParameterMergeType.Multiple || !firstFound))
                                {
                                    for (var j = 0; j < run; j++)
                                    {
                                        counter++;
                                    }
                                }

                                var templateElement = GetReferencedElement(inputFileName, referencedElement);
                                var basecase = Convert.ToDouble(templateElement.Attribute(template.Attribute).Value, CultureInfo.InvariantCulture);
                                var varied = template.GetVariedValue(x[counter], basecase);
                                templateElement.SetAttributeValue(template.Attribute, varied);

                                // Multiple gives each matched element its own slot. Otherwise
                                // every matching element receives the same value, and that slot is
                                // passed only after the element loop.
                                if (template.MergeType == ParameterMergeType.Multiple)
                                {
                                    counter++;
                                    found = true;

                                    if (template.ValuePerRun)
                                    {
                                        for (var j = run + 1; j < totalRuns; j++)
                                        {
                                            counter++;
                                        }
                                    }
                                }
                                else
                                {
                                    firstFound = true;
                                }
                            }
                        }
                    }

                    // Passes the shared slot, and the slots of later runs, once and only when
                    // something matched. A template with no match consumes no slot, just as
                    // GetParameters lists no name for it.
                    if (firstFound && !found)
                    {
                        counter++;

                        if (template.ValuePerRun)
                        {
                            for (var j = run + 1; j < totalRuns; j++)
                            {
                                counter++;
                            }
                        }
                    }
                }

                // Saved under populatedFileName. Because GetDocument reparses on each call, the
                // next call again starts from the unchanged input file.
                document.Save(populatedFileName, SaveOptions.None);
            }
        }

        // Recovers the run from a RunK. prefix; for example, Run3.Sand.k.Factor gives run 2. It
        // then rebuilds names with GetName until one equals the parameter. It reads the matched
        // element's own attribute without following RefKey, and returns 0.0 when no name matches
        // or no number parses.
        public double GetBasecase(string fileName, string parameter)
        {
            var document = GetDocument(fileName);
            var run = 0;
            if (parameter.StartsWith("Run"))
            {
                int.TryParse(parameter.Substring("Run".Length, parameter.IndexOf(".") - "Run".Length), out run);
                run--;
            }

            foreach (var template in RunModelData.InputTemplates)
            {
                foreach (var element in document.Descendants())
                {
                    if (GetParameterName(element) == template.Caption && GetName(element, template, run) == parameter)
                    {
                        if (double.TryParse(element.Attribute(template.Attribute).Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
                        {
                            return result;
                        }
                    }
                }
            }

            return 0.0;
        }
    }
}
