/*
 * Reads model responses from a delimited output file and produces one aggregated number per
 * response template, in template order. GetPossibleParameters finds the header row and sets
 * HeaderLine, which the row loop then uses.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using Quarovan.Probabilistic.ModelData;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Parameters;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A csv response handler.
    /// </summary>
    [XmlObjectType("CsvResponseHandler")]
    [XmlOldName("Quarovan.Probabilistic.CsvResponseHandler")]
    public class CsvResponseHandler : BaseCsvHandler, IResponseModelData
    {
		#region Methods
		public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            // The captions come straight from the response templates, so their order fixes the
            // order of GetResponse's result.
            return RunModelData.ResponseTemplates.Select(p => p.Caption).ToArray();
        }
        
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            var possibleParameters = GetPossibleParameters(outputFileName);
            var lines = File.ReadAllLines(outputFileName);

            var result = new double[GetResponseParameters(outputFileName).Length];

            for (int i = 0; i < RunModelData.ResponseTemplates.Count; i++)
            {
                // NaN stays in place when the template's caption is not among the header columns.
                result[i] = Double.NaN;

                var template = RunModelData.ResponseTemplates[i];

                var index = -1;
                for (int j = 0; j < possibleParameters.Length; j++)
                {
                    if (template.Caption == possibleParameters[j])
                    {
                        index = j;
                        break;
                    }
                }

                if (index >= 0)
                {
                    var stateList = new List<double>();
                    for (int line = HeaderLine + 1; line < lines.Length; line++)
                    {
                        var values = lines[line].Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        var value = Convert.ToDouble(values[index], CultureInfo.InvariantCulture);
                        stateList.Add(value);
                    }
                    result[i] = template.GetAggregatedValue(stateList);
                }
            }
            return result;
        }
		#endregion
    }
}
