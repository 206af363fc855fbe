namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Signals a head line with fewer than two points; it derives from StixWriterException, so
    /// handlers for that base also catch it.
    /// </summary>
    public class LessThanTwoPointsOnHeadLineException : StixWriterException
    {
        /// <summary>
        /// Initializes a new instance of the class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="paramName">The name of the parameter that caused the exception.</param>
        public LessThanTwoPointsOnHeadLineException(string message, string paramName)
            : base(message, paramName)
        {
        }
    }
}
