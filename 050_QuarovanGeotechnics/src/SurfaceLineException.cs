using System;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Class <see cref="SurfaceLineException"/> defines an exception in the SurfaceLine-related code.
    /// </summary>
    public class SurfaceLineException : Exception
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SurfaceLineException"/> with a given message.
        /// </summary>
        /// <param name="message">The message to display at raising of this exception.</param>
        public SurfaceLineException(string message)
            : base(message)
        {
        }
    }
}
