using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Raised when a calculation misses a parameter it needs (a surface line, a characteristic
    /// point).
    /// </summary>
    public class ParameterMissingException : Exception
    {
        public ParameterMissingException(string message) : base(message)
        {
        }
    }
}
