using System;

namespace Quarovan.Geotechnics.Exception
{
    /// <summary>
    /// The exception that is thrown if too few points are found for intersection determination.
    /// </summary>
    public class TooFewPointOnLineException : ArgumentException
    {
        /// <summary>
        /// Initializes the <see cref="TooFewPointOnLineException"/> class.
        /// </summary>
        public TooFewPointOnLineException() : base("Too few points to determine intersection: there should be at least 2 points.")
        {
        }
    }
}
