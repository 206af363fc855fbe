/*
 * Exception that carries only a message string.
 */
using System;

namespace Quarovan.WTIPiping
{
    public class PipingProfileException : Exception
    {
        public PipingProfileException(string message) : base(message)
        {
        }
    }
}
