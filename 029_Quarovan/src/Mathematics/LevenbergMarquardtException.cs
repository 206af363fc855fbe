using System;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Exception for <see cref="LevenbergMarquardt"/>
    /// </summary>
    public class LevenbergMarquardtException : Exception
    {
        /// <summary>
        /// Creates an exception using the specified <paramref name="message"/>.
        /// </summary>
        /// <param name="message">The exception message</param>
        public LevenbergMarquardtException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates an exception using the specified <paramref name="message"/> and the <paramref name="innerException"/>.
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="innerException">The exception that is the cause of the current exception</param>
        public LevenbergMarquardtException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
