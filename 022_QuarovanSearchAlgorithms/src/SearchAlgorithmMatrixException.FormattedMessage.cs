using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Message is used as a composite format string with args. Braces in it that do not match args
    /// throw FormatException.
    /// </summary>
    public partial class SearchAlgorithmMatrixException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchAlgorithmMatrixException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments.</param>
        public SearchAlgorithmMatrixException(string message, params string[] args)
            : base(string.Format(message, args))
        {
        }
    }
}
