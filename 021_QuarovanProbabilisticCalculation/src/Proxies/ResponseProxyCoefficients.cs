using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// The <see cref="ResponseProxyCoefficients"/> class.
    /// </summary>
    public class ResponseProxyCoefficients
    {
        /// <summary>
        /// Gets or sets the coefficients of the limit state function.
        /// </summary>
        public double[] Coefficients { get; set; } = Array.Empty<double>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseProxyCoefficients"/> class.
        /// </summary>
        public ResponseProxyCoefficients() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseProxyCoefficients"/> class.
        /// </summary>
        /// <param name="values">The coefficients for the proxy limit state function</param>
        public ResponseProxyCoefficients(double[] values)
        {
            // Stores the given array itself rather than a copy, so later changes to that array
            // show here. A null argument replaces the empty default.
            Coefficients = values;
        }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public string Response { get; set; }
    }
}
