/*
 * Holds one engine result paired with the proxy's result, shown read-only and formatted with five
 * significant digits.
 */
using System.ComponentModel;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    public class ProxyEvaluation
    {
        public ProxyEvaluation()
        {
        }

        /// <summary>
        /// Stores both values so that the engine and proxy outcomes can be compared.
        /// </summary>
        public ProxyEvaluation(double engineResult, double proxyResult)
        {
            EngineResult = engineResult;
            ProxyResult = proxyResult;
        }

        [ReadOnly(true)]
        [Format("G5", true)]
        public double EngineResult { get; set; }

        [ReadOnly(true)]
        [Format("G5", true)]
        public double ProxyResult { get; set; }
    }
}
