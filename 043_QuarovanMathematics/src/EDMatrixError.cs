/*
 * Exception thrown by the matrix routines, carrying a message and optionally a wrapped inner
 * exception.
 */
using System;

namespace Quarovan.Mathematics
{
    public class EDMatrixError : Exception
    {
        public EDMatrixError(string message) :
            base(message)
        {
        }

        public EDMatrixError(string message, Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
