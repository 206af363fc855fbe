using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// The <see cref="CsvResponseHandler"/> can read Csv text/Csv files.
    /// </summary>
    /// <seealso cref="IPossibleParametersProvider"/>
    [XmlObjectType("CsvResponseHandler")]
    [XmlOldName("Quarovan.Probabilistic.CsvResponseHandler")]
    public class CsvResponseHandler : BaseCsvHandler, IResponseModelData
    {
        /// <summary>
        /// Gets the response parameters.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="runs">The number of runs.</param>
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            return RunModelData.ResponseTemplates.Select(p => p.Caption).ToArray();
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <param name="outputFileName">The name of the output file.</param>
        /// <param name="responseParameters">The response parameters.</param>
        /// <param name="run">The run.</param>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            string[] possibleParameters = GetPossibleParameters(outputFileName);
            string[] lines = File.ReadAllLines(outputFileName);
            // One slot per response template. A template whose caption is not a column stays NaN.
            double[] result = new double[GetResponseParameters(outputFileName).Length];
            for (int i = 0; i < RunModelData.ResponseTemplates.Count; i++)
            {
                result[i] = double.NaN;

                ParameterTemplate parTemplate = RunModelData.ResponseTemplates[i];
                int iParameter = -1;
                //Caption is a column name that always equals the parameter!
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
                    List<double> values = new List<double>();
                    // Every data row below the header is collected and then reduced to one value
                    // by the template's aggregation.
                    for(int j=HeaderLine+1;j<lines.Length;j++)
                    {
                        var splits = lines[j].Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        // Parsed with invariant culture, so a decimal comma would not be read as a
                        // fraction separator.
                        double value = Convert.ToDouble(splits[iParameter], CultureInfo.InvariantCulture);
                        values.Add(value);
                    }
                    result[i] = parTemplate.GetAggregatedValue(values);
                }
            }
            return result;
        }
    }
}
