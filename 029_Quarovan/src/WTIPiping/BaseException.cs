using System;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Generic exception which adds the name of the originating type to its message.
    /// </summary>
    /// <typeparam name="T">The type the exception belongs to.</typeparam>
    [Serializable]
    public class BaseException<T> : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseException{T}"/> class.
        /// </summary>
        public BaseException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseException{T}"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public BaseException(string message)
            : base(message + Environment.NewLine + string.Format("Exception of type {0}", typeof(T).Name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseException{T}"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        public BaseException(string message, Exception inner)
            : base(message + Environment.NewLine + string.Format("Exception of type {0}", typeof(T).Name), inner)
        {
        }
    }
}
