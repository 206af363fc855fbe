/*
 * Raised by DupuitStateFiler when the state directory to copy from does not exist.
 */
using System;

namespace Quarovan.Dam.Data
{
    public class DupuitStateFilerException : Exception
    {
        public DupuitStateFilerException(string message) : base(message)
        {
        }
    }
}
