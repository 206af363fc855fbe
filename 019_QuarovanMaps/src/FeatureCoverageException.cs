namespace Quarovan.Maps
{
    using System;
    
    /// <summary>
    /// The <see cref="FeatureCoverageException"/> is thrown when an exception occurred in evaluating a map coverage.
    /// </summary>
    [Serializable]
    public class FeatureCoverageException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="FeatureCoverageException"/> class.</summary>
        public FeatureCoverageException()
        {
        }

        ///<summary>Initializes a new instance of the <see cref="FeatureCoverageException"/> class.</summary>
        ///<param name="message">The message that describes the error. </param>
        public FeatureCoverageException(string message)
            : base(message)
        {
        }

        ///<summary>Initializes a new instance of the <see cref="FeatureCoverageException"/> class.</summary>
        ///<param name="message">The message that describes the error. </param>
        ///<param name="inner">The exception that is the cause of the current exception.</param>
        public FeatureCoverageException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
