/*
 * Exception type for errors in the Levenberg-Marquardt search, created with or without an inner
 * exception.
 */
using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtException : Exception
    {
        public LevenbergMarquardtException(string message): base(message)
        {
        }

        public LevenbergMarquardtException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
