/*
 * Forwards the response-model calls to the IResponseModelData instance picked from a loaded
 * assembly, returning empty arrays while none is loaded.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    [XmlOldName("Quarovan.Probabilistic.AssemblyResponseHandler")]
    [XmlObjectType("AssemblyResponseHandler")]
    public class AssemblyResponseHandler : AssemblyClass<IResponseModelData>, IResponseModelData
    {
        public string[] GetResponseParameters(string fileName, int runs)
        {
            if (Model == null)
                return new string[] { };
            return Model.GetResponseParameters(fileName, 1);
        }

        /// <summary>
        /// The run index goes to the model unchanged; with no model an empty array comes back
        /// instead of one value per parameter.
        /// </summary>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run)
        {
            if (Model == null)
                return new double[] { };
            return Model.GetResponse(outputFileName, responseParameters, run);
        }
    }
}
