using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// The <see cref="CsvInputHandler"/> can apply input values to Csv files.
    /// </summary>
    /// <seealso cref="IPossibleParametersProvider"/>
    [XmlObjectType("CsvInputHandler")]
    [XmlOldName("Quarovan.Probabilistic.CsvInputHandler")]
    public class CsvInputHandler : BaseCsvHandler, IInputModelData
    {
        /// <summary>
        /// Reports an error when no input templates are defined, because then no input value could
        /// ever be applied to the table.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            var result = new List<ValidationResult>();
            if (RunModelData.InputTemplates.Count == 0)
            {
                result.Add(new ValidationResult(ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText(this, "AtLeastOneInputTemplate")));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the input parameters.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="runs">The number of runs.</param>
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            // One name list per input template, in template order; each template decides from the
            // run count how many names it gives.
            List<string> result = new List<string>();
            foreach (var parTemplate in RunModelData.InputTemplates)
            {
                string[] names = parTemplate.GetNames(runs, null);
                result.AddRange(names);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Applies the inputs for the run.
        /// </summary>
        /// <param name="inputFileName">Name of the input file.</param>
        /// <param name="populatedFileName">Name of the populated file.</param>
        /// <param name="x">The x.</param>
        /// <param name="run">The run. Or the first run and totalruns to call a function only once (for creating a new input model).</param>
        /// <param name="totalRuns">The total number of runs.</param>
        public void ApplyInput(string inputFileName, string populatedFileName,
            double[] x, int run = 0, int totalRuns = 1)
        {
            string[] possibleParameters = GetPossibleParameters(inputFileName);
            string[] lines = File.ReadAllLines(inputFileName);
            // The separator is taken from the header line of the file only, and is used to join the
            // cells again when rows are rewritten.
            char separator = GetSeparator(lines[Math.Max(HeaderLine, 0)]);
            // iTemplate and iRuns walk x in step: a per-run template takes totalRuns consecutive
            // entries of x, any other template takes exactly one.
            int iTemplate = 0;
            int iRuns = 0;
            for(int i=0;i<x.Length;i++)
            {
                ParameterTemplate parTemplate = RunModelData.InputTemplates[iTemplate];
                bool useTemplate = true;
                // For a per-run template only the entry whose index equals run is applied; the
                // other entries are skipped but still counted. With totalRuns 3 and run 1, the
                // second of the three entries is used.
                if (parTemplate.ValuePerRun)
                {
                    if(run != iRuns)
                        useTemplate = false;

                    iRuns++;
                    if(iRuns == totalRuns)
                    {
                        iRuns = 0;
                        iTemplate++;
                    }
                }
                
                //Caption is a column name that always equals the parameter!
                if (useTemplate)
                {
                    int iParameter = -1;
                    for (int j = 0; j < possibleParameters.Length; j++)
                    {
                        if (parTemplate.Caption == possibleParameters[j])
                        {
                            iParameter = j;
                            break;
                        }
                    }
                    if (iParameter >= 0)
                    {
                        // Every data row below the header gets its own varied value, each computed
                        // from that row's original value.
                        for (int j = HeaderLine + 1; j < lines.Length; j++)
                        {
                            // Empty entries are dropped, so repeated separators collapse and the
                            // column index stays aligned with the header split.
                            var lineSplits = lines[j].Split(separators, StringSplitOptions.RemoveEmptyEntries);
                            double orgValue = Convert.ToDouble(lineSplits[iParameter], CultureInfo.InvariantCulture);

                            double value = parTemplate.GetVariedValue(x[i], orgValue);


                            // Invariant culture keeps the decimal point and avoids a comma
                            // clashing with the separator.
                            lineSplits[iParameter] = value.ToString(CultureInfo.InvariantCulture);
                            StringBuilder builder = new StringBuilder();
                            for (int k = 0; k < lineSplits.Length; k++)
                            {
                                if (k > 0)
                                    builder.Append(separator);
                                builder.Append(lineSplits[k]);
                            }
                            lines[j] = builder.ToString();
                        }
                    }

                    // A template applied once advances here; a per-run template advances only
                    // after its totalRuns entries have been counted.
                    if (!parTemplate.ValuePerRun)
                    {
                        iTemplate++;
                    }
                }


            }
            // The source file is only read; the varied table is written to the populated file.
            File.WriteAllLines(populatedFileName, lines);
        }

        /// <summary>
        /// Gets the base case for a certain parameter.
        /// </summary>
        /// <param name="fileName">The file name of the input file.</param>
        /// <param name="parameter">The name of the parameter.</param>
        public double GetBasecase(string fileName, string parameter)
        {
            string[] possibleParameters = GetPossibleParameters(fileName);
            string[] lines = File.ReadAllLines(fileName);

            for (int i = 0; i < possibleParameters.Length; i++)
            {
                if (parameter == possibleParameters[i])
                {
                    double value;
                    // The base case is the value in the first data row below the header; if it
                    // cannot be parsed, the loop goes on to later columns, and 0 is returned when
                    // nothing matches.
                    if (double.TryParse(lines[this.HeaderLine + 1].Split(separators, StringSplitOptions.RemoveEmptyEntries)[i],
                        NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        return value;
                    }
                }
            }
            return 0;
        }
    }
}
