namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Signals a water-net line with fewer than two points; both message and paramName pass
    /// unchanged to the StixWriterException base.
    /// </summary>
    public class LessThanTwoPointsOnWaterNetLineException : StixWriterException
    {
        /// <summary>
        /// Initializes a new instance of the class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="paramName">The name of the parameter that caused the exception.</param>
        public LessThanTwoPointsOnWaterNetLineException(string message, string paramName)
            : base(message, paramName)
        {
        }
    }
}
