namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Signals a construction stage count other than exactly one, so zero stages and several stages
    /// both raise it.
    /// </summary>
    public class NumberOfConstructionStagesNotEqualToOneException : StixWriterException
    {
        /// <summary>
        /// Initializes a new instance of the class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="paramName">The name of the parameter that caused the exception.</param>
        public NumberOfConstructionStagesNotEqualToOneException(string message, string paramName)
            : base(message, paramName)
        {
        }
    }
}
