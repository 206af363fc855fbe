using System.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Class for handling response model input of a his file.
    /// </summary>
    public class HisResponseHandler : BaseHisHandler, IResponseModelData
    {
        #region IResponseModelData Members

        /// <summary>
        /// Gets the response parameters which are specified in the model his file.
        /// </summary>
        /// <param name="fileName">File name of the model his file.</param>
        /// <param name="runs">Number of runs.</param>
        /// <returns>Response parameters.</returns>
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            // Names come only from the templates; the his file is not opened here, so fileName is
            // unused.
            return RunModelData.ResponseTemplates.Select(p => p.GetName(runs, "")).ToArray();
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <param name="outputFileName">File name of the output file.</param>
        /// <param name="responseParameters">Response parameters to read from the outputfile.</param>
        /// <param name="run">The run.</param>
        /// <returns>Response parameters.</returns>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            var reader = new HisFileReader(outputFileName);
            var output = new double[responseParameters.Length];
            for (int i = 0; i < responseParameters.Length; i++)
            {
                // The slot starts as NaN, so it stays NaN if reading or aggregation throws before
                // the assignment.
                output[i] = double.NaN;
                // Templates are matched to parameters by position, so responseParameters must be
                // in the same order as ResponseTemplates and no longer than it.
                var template = RunModelData.ResponseTemplates[i];
                var data = reader.ReadLocation(template.Caption, template.Attribute);
                var values = data.Select(d => d.Value).ToList();
                // All time steps for the location and component are reduced to one number by the
                // template's aggregation.
                output[i] = template.GetAggregatedValue(values);
            }

            // Dispose is not reached if a read throws, so the file handle stays open until
            // finalisation.
            reader.Dispose();
            return output;
        }

        #endregion
    }
}
