using System;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// SensorPLLineCreatorException is an exception to signal errors coming from SensorPLLineCreator.
    /// </summary>
    [Serializable]
    public class SensorPLLineCreatorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPLLineCreatorException"/> class.
        /// </summary>
        public SensorPLLineCreatorException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPLLineCreatorException"/> class.
        /// </summary>
        /// <param name="message">The message of the thrown exception.</param>
        public SensorPLLineCreatorException(string message) : base(message){ }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPLLineCreatorException"/> class.
        /// </summary>
        /// <param name="message">The message of the thrown exception.</param>
        /// <param name="inner">The inner exception that is being re-thrown.</param>
        public SensorPLLineCreatorException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPLLineCreatorException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected SensorPLLineCreatorException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
