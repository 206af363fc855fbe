using System;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Carries only a message; no inner exception can be attached.
    /// </summary>
    public class SoilVolumicMassCalculatorException : Exception
    {
        /// <summary>
        /// Initialize the <see cref="SoilVolumicMassCalculatorException"/> with the specified message.
        /// </summary>
        public SoilVolumicMassCalculatorException(string message)
            : base(message) {}
    }
}
