/*
 * Exception type carrying a message for errors in matrix code.
 */
using System;

namespace Quarovan.SearchAlgorithms
{
    public class SearchAlgorithmMatrixException : Exception
    {
        public SearchAlgorithmMatrixException(string message)
            : base(message)
        {
        }
    }
}
