using System.Collections.Generic;
using System.Linq;
using Quarovan.Probabilistic.IO;

// ReSharper disable once CheckNamespace
namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// A model runner for <see cref="HisResponseHandler"/>.
    /// </summary>
    public class HisResponseHandler : BaseHisHandler, IResponseModelData
    {
        #region Public Methods

        /// <summary>
        /// Gets the response parameters that are read from the output file, for a given number of expected runs.
        /// </summary>
        /// <param name="fileName">The output file name.</param>
        /// <param name="runs">The number of runs.</param>
        /// <returns>The response parameters.</returns>
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            // One name per response template, in template order. GetResponse relies on this order
            // because it looks templates up by position.
            return RunModelData.ResponseTemplates.Select(p => p.GetName(runs, "")).ToArray();
        }

        /// <summary>
        /// Gets the response using a response parameter.
        /// </summary>
        /// <param name="outputFileName">The output file name.</param>
        /// <param name="responseParameters">The response parameters.</param>
        /// <param name="run">The run index.</param>
        /// <returns>A response value.</returns>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            var values = new double[responseParameters.Length];
            // A single reader serves every response parameter and is disposed when the method
            // returns.
            using var reader = new HisFileReader(outputFileName);
            
            for (int pp = 0; pp < responseParameters.Length; pp++)
            {
                values[pp] = double.NaN;
                
                // The template is taken by position, not by name, so responseParameters must
                // follow the ResponseTemplates order.
                var ht = RunModelData.ResponseTemplates[pp];
                var hisDataRows = reader.ReadLocation(ht.Caption, ht.Attribute);
                
                var readValues = new List<double>();
                    
                foreach (var hisDataRow in hisDataRows)
                {
                    readValues.Add(hisDataRow.Value);
                }
                // Every row read for the location goes into the aggregation. An empty list is
                // passed on when the location has no rows.
                values[pp] = ht.GetAggregatedValue(readValues);
            }
            return values;
        }

        #endregion
    }
}
