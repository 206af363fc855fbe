using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Class for handling XML
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.XmlInputHandler")]
    public class XmlInputHandler : BaseXmlHandler, IInputModelData
    {
        private List<double> inputValues = new List<double>();

        /// <summary>
        ///     Validates the model against general input errors.
        /// </summary>
        /// <remarks>
        ///     Internal validation errors are probably mistakes within the application.
        ///     This routine is called once before starting the probabilistic calculation.
        /// </remarks>
        /// <returns>List of <see cref="ValidationResult" /> instances...</returns>
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            var validationResults = new List<ValidationResult>();
            if (RunModelData.InputTemplates.Count==0)
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(this, "AtLeastOneInputTemplate")));
            }
            return validationResults.ToArray();   
        }

        /// <summary>
        ///     Gets the input parameters in a particular file in a string array.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns>
        ///     An array of strings with input variables.
        /// </returns>
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            // Per run the input vector is laid out run-major within each template: for run r, r
            // slots are skipped before and totalRuns - r - 1 after.
            inputValues.Clear();
            return GetParameters(runs, fileName, RunModelData.InputTemplates);
        }

        /// <summary>
        ///     Applies the input as x-array in a particular input file.
        /// </summary>
        /// <param name="inputFileName">
        ///     The file name of the old file used as a template.
        /// </param>
        /// <param name="populatedFileName">
        ///     The new file name to save the result to.
        /// </param>
        /// <param name="x">
        ///     The input that must be entered in the input file.
        ///     This must be a 1-D vector with as many entries as the number of inputs as returned by GetInputParameters.
        /// </param>
        /// <param name="run">The index of the run.</param>
        /// <param name="totalRuns">The total amount of runs.</param>
        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns=1)
        {
            // Locks the instance because the shared document and element caches are rebuilt on
            // each call.
            lock (this)
            {
                // The template file is reloaded on every call so varied values are always applied
                // to fresh base values, never to a previous run's output.
                XDocument doc = GetDocument(inputFileName);
                int variableIndex = 0;
                elements[inputFileName].Clear();
                // bug fix for multi-block to only write input to the first when all same
                foreach (ParameterTemplate template in RunModelData.InputTemplates)
                {
                    bool processed = false;
                    bool notprocessed = false;
                    foreach (XElement element in doc.Descendants())
                    {
                        elements[inputFileName].Add(element);
                        List<XElement> referencedElements = GetReferencedElements(inputFileName, element);
                        foreach (XElement referencedElement in referencedElements)
                        {
                            if (GetParameterName(referencedElement) == template.Caption)
                            {
                                // bug fix for applying input multiple times (seenin multi block output)
                                if (template.ValuePerRun)
                                {
                                    // For merge type First, skipping to this run's slot happens
                                    // only before the first matching element has been written.
                                    if (template.MergeType == ParameterMergeType.Multiple || !notprocessed)
                                    {
                                        for (int i = 0; i < run; i++)
                                        {
                                            variableIndex++;
                                        }                                        
                                    }
                                }

                                XElement elementToAlter = GetReferencedElement(inputFileName, referencedElement);                                
                                // The base value must be an invariant-culture number; a missing
                                // attribute or unparsable text throws here.
                                double basevalue = Convert.ToDouble(elementToAlter.Attribute(template.Attribute).Value, CultureInfo.InvariantCulture);
                                double value = template.GetVariedValue(x[variableIndex], basevalue);
                                elementToAlter.SetAttributeValue(template.Attribute, value);
                                // Multiple consumes a separate slot of x for every matching
                                // element; other merge types reuse one slot for all matches and
                                // advance after the element loop.
                                if (template.MergeType == ParameterMergeType.Multiple)
                                {
                                    variableIndex++;
                                    processed = true;
                                    if (template.ValuePerRun)
                                    {
                                        for (int i = run + 1; i < totalRuns; i++)
                                        {
                                            variableIndex++;
                                        }
                                    }
                                }
                                else
                                {
                                    notprocessed = true;
                                }
                            }
                        }
                    }
                    // A non-Multiple template that matched advances the index once plus the slots
                    // of the later runs, keeping alignment with GetParameters.
                    if (notprocessed && !processed)
                    {
                        variableIndex++;
                        if (template.ValuePerRun)
                        {
                            for (int i = run + 1; i < totalRuns; i++)
                            {
                                variableIndex++;
                            }
                        }
                    }
                }
                doc.Save(populatedFileName, SaveOptions.None);
            }
        }

        /// <summary>
        /// Gets the input parameters in a particular file in a string array.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public double GetBasecase(string fileName, string parameter)
        {
            XDocument doc = GetDocument(fileName);
            int run = 0;
            if (parameter.StartsWith("Run"))
            {
                // Extracts the one-based run number between "Run" and the first "."; an unparsable
                // number leaves run at -1.
                string scannedRun = parameter.Substring("Run".Length, parameter.IndexOf(".") - "Run".Length);
                int.TryParse(scannedRun, out run);
                run = run - 1;
            }
            foreach (ParameterTemplate template in RunModelData.InputTemplates)
            {
                foreach (XElement element in doc.Descendants())
                {
                    if (GetParameterName(element) == template.Caption)
                    {
                        if (GetName(element, template, run) == parameter)
                        {
                            string valueString = element.Attribute(template.Attribute).Value;
                         
                            double value;
                            if (double.TryParse(valueString, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                            {
                                return value;
                            }
                        }
                    }
                }
            }
            // Zero is returned when no element produces the requested name or its value does not
            // parse.
            return 0.0;
        }
    }
}
