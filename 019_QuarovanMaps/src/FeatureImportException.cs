namespace Quarovan.Maps
{
    using System;
    
    /// <summary>
    /// Exception that gets thrown when importing features fails
    /// </summary>
    /// <seealso cref="T:System.Exception" />
    [Serializable]
    public class FeatureImportException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureImportException"/> class.
        /// </summary>
        public FeatureImportException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureImportException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        public FeatureImportException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureImportException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public FeatureImportException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
