using System;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Carries only a message; no inner exception can be attached.
    /// </summary>
    public class PipingSurfaceLineException : Exception
    {
        /// <summary>
        /// Initialize the <see cref="PipingSurfaceLineException"/> with the specified message.
        /// </summary>
        public PipingSurfaceLineException(string message)
            : base(message) {}
    }
}
