/*
 * Argument exception for rejected writer input, keeping the offending parameter name.
 */
using System;

namespace Quarovan.StixFileWriter
{
    public class StixWriterException : ArgumentException
    {
        public StixWriterException(string message, string paramName) : base(message, paramName)
        {
        }
    }
}
