/*
 * Stores one reliability value with an optional convergence measure and an index; both numbers
 * start as NaN and Index as -1 until the owning Realization's list numbers the entry.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// This class contains the reliability results	
    /// </summary>
    [XmlNoKey]
    public class ReliabilityResult
    {
        [ReadOnly(true)]
        public int Index { get; set; } = -1;

        [ReadOnly(true)]
        [Format("G3")]
        [XmlOmit(double.NaN)]
        public double Reliability { get; set; } = double.NaN;

        [ReadOnly(true)]
        [Format("G3")]
        [XmlOmit(double.NaN)]
        public double Convergence { get; set; } = double.NaN;

        public ReliabilityResult()
        {}
        public ReliabilityResult(double reliability)
        {
            Reliability = reliability;
        }

        public ReliabilityResult(double reliability, double convergence)
        {
            Reliability = reliability;
            Convergence = convergence;
        }

        /// <summary>
        /// The g3 format keeps three significant digits, so 0.000123456 prints as 0.000123.
        /// </summary>
        public override string ToString()
        {
            return Reliability.ToString("g3");
        }
    }
}
