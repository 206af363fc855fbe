/*
 * Raised by DupuitCalculator when the program or an input file is missing, or the run ends with a
 * nonzero exit code.
 */
using System;

namespace Quarovan.Dam.Data
{
    public class DupuitCalculatorException : Exception
    {
        public DupuitCalculatorException(string message) : base(message)
        {
        }
    }
}
