/*
 * Exposes the IResponseModelData instance chosen from a loaded assembly as an IResponseModelData
 * itself, forwarding calls to Model. With no model loaded, calls return an empty array instead of
 * throwing.
 */
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlOldName("Quarovan.Probabilistic.AssemblyResponseHandler")]
    [XmlObjectType("AssemblyResponseHandler")]
    public class AssemblyResponseHandler : AssemblyClass<IResponseModelData>, IResponseModelData
    {

        public string[] GetResponseParameters(string fileName, int runs)
        {
            if (Model == null) return new string[] { };
            return Model.GetResponseParameters(fileName, 1);
        }

        public double[] GetResponse(string outputFileName, string[] responseParameters, int run)
        {
            // An empty array when no model is loaded, so callers see zero responses rather than
            // null.
            if (Model == null) return new double[] { };
            return Model.GetResponse(outputFileName, responseParameters, run);
        }
    }
}
