/*
 * Declares reading response parameter names from a file, and reading their values for one run from
 * an output file.
 */
using Quarovan.Probabilistic.Calculation;

namespace Quarovan.Probabilistic.Calculation
{
    public interface IResponseModelData
    {
        string[] GetResponseParameters(string fileName, int runs = 1);
        double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0);
    }
}
