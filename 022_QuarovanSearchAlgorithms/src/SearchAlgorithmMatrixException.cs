/*
 * Declares an exception type that only passes a message to Exception.
 */
using System;

namespace Quarovan.SearchAlgorithms
{
    public partial class SearchAlgorithmMatrixException : Exception
    {
        public SearchAlgorithmMatrixException(string message)
            : base(message)
        {
        }
    }
}
