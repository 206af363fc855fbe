/*
 * Holds a named response parameter with the list of engine and proxy result pairs collected for
 * it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    public class ProxyResponseParameter
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [ReadOnly(true)]
        public string Name { get; set; } = string.Empty;

        [XmlOmit(0)]
        public IList<ProxyEvaluation> ProxyEvaluations { get; } =
            new List<ProxyEvaluation>();
    }
}
