/*
 * Writes sampled input values into a delimited text file and reads base values from it, using the
 * header detection inherited from BaseCsvHandler. ApplyInput and GetBasecase each call
 * GetPossibleParameters first, which sets HeaderLine as a side effect, and their row loops read
 * HeaderLine, so that call must stay ahead of them. Columns are matched to templates by exact
 * caption, and numbers are read and written in the invariant culture.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using System.Collections.Generic;
using System.Globalization;
using Quarovan.Probabilistic.ModelData;
using Quarovan.Standard.Language;
using Quarovan.Standard.Parameters;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A csv object that reads/writes input parameters from/to csv.
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.CsvInputHandler")]
    [XmlObjectType("CsvInputHandler")]
    public class CsvInputHandler : BaseCsvHandler, IInputModelData
    {
		#region Methods
		
		/// <summary>
        /// Validates this input model
        /// </summary>
        /// <returns>any validation issues</returns>
		[Validate]
        public ValidationResult[] ValidateModel()
        {
            var results = new List<ValidationResult>();
            // An empty template list gives one translated validation error; otherwise the result
            // is an empty array.
            if (RunModelData.InputTemplates.Count == 0)
            {
                results.Add(new ValidationResult(ValidationResultType.ValidationError, LocalizationManager.GetTranslatedText(
                    this, "AtLeastOneInputTemplate")));
            }
            return results.ToArray();
        }
		
		public string[] GetInputParameters(string fileName, int runs = 1)
        {
			var inputParameters = new List<string>();
			foreach(var param in RunModelData.InputTemplates)
			{
				// Names are added in template order, and ApplyInput walks x in this same template
				// order.
				inputParameters.AddRange(param.GetNames(runs));
			}
            return inputParameters.ToArray();
        }
        
        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns = 1)
        {            
            var possibleParameters = GetPossibleParameters(inputFileName);

            var lines = File.ReadAllLines(inputFileName);
            // The separator is taken from the header line of the file.
            var sep = GetSeparator(lines[Math.Max(HeaderLine, 0)]);

            // x holds totalRuns consecutive entries for a ValuePerRun template and one entry for
            // any other template; e.g. templates A (per run) and B with totalRuns 3 and run 1 give
            // x = [A0, A1, A2, B], and only x[1] and x[3] are applied.
            var templateIndex = 0;
            var runIndex = 0;

            for (int i = 0; i < x.Length; i++)
            {
                var parameterTemplate = RunModelData.InputTemplates[templateIndex];

                var useValue = !parameterTemplate.ValuePerRun || runIndex == run;

                if (parameterTemplate.ValuePerRun)
                {
                    runIndex++;
                    if (runIndex == totalRuns)
                    {
                        runIndex = 0;
                        templateIndex++;
                    }
                }

                // The run counters move on before this skip, so a skipped entry still advances to
                // the next template when its run block ends.
                if (!useValue) continue;

                var index = -1;
                for (int j = 0; j < possibleParameters.Length; j++)
                {
                    if (parameterTemplate.Caption == possibleParameters[j])
                    {
                        index = j;
                        break;
                    }
                }

                // A caption that is not among the header columns leaves the file unchanged for
                // this entry.
                if (index >= 0)
                {
	                // Every data row below the header gets its own varied value, computed from
	                // that row's base value in the same column.
	                for (int line = HeaderLine + 1; line < lines.Length; line++)
	                {
	                    var values = lines[line].Split(separators, StringSplitOptions.RemoveEmptyEntries);
	                    var base_x = Convert.ToDouble(values[index], CultureInfo.InvariantCulture);
	                    var new_x = parameterTemplate.GetVariedValue(x[i], base_x);
	                    values[index] = new_x.ToString(CultureInfo.InvariantCulture);
	                    var sb = new StringBuilder();
	                    for (int v = 0; v < values.Length; v++)
	                    {
	                        if (v > 0)
	                        {
	                            // Rows are rejoined with the header's separator, so a run of
	                            // separators, or a mix of them, becomes a single separator.
	                            sb.Append(sep);
	                        }
	                        sb.Append(values[v]);
	                    }
	                    lines[line] = sb.ToString();
	                }
	            }

                if (!parameterTemplate.ValuePerRun)
                {
                    templateIndex++;
                }
            }
            File.WriteAllLines(populatedFileName, lines);
        }
        
        public double GetBasecase(string fileName, string parameter)
        {
			var possibleParameters = GetPossibleParameters(fileName);
            var lines = File.ReadAllLines(fileName);
            
			for (int i = 0; i < possibleParameters.Length; i++)
            {
				if (parameter == possibleParameters[i])
				{
					// Only the first row after the header is read; a parameter that is not found,
					// or a cell that does not parse, ends in 0.0.
					var values = lines[HeaderLine + 1].Split(separators, StringSplitOptions.RemoveEmptyEntries);
					double result;
					var parsed = Double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result);
					if (parsed)
					{
						return result;
					}
				}
			}
			return 0.0;
        }
		#endregion
    }
}
