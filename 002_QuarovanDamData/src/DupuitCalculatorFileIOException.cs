/*
 * Defines an exception that carries only a message and derives from ApplicationException.
 */
using System;

namespace Quarovan.Dam.Data
{
    public class DupuitCalculatorFileIOException : ApplicationException
    {
        public DupuitCalculatorFileIOException(string message) : base(message) { }
    }
}
