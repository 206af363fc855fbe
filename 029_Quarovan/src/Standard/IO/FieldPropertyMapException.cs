/*
 * Declares an internal, serializable exception whose four constructors only forward to
 * System.Exception and add no state of their own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Quarovan.Standard.IO
{
    using Exception = System.Exception;

    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1032:ImplementStandardExceptionConstructors")]
    class FieldPropertyMapException : Exception
    {
        public FieldPropertyMapException()
        { }

        public FieldPropertyMapException(string message)
            : base(message)
        { }

        public FieldPropertyMapException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Deserialization constructor: serialization uses it to rebuild an instance from stored
        /// data, matching the Serializable attribute above.
        /// </summary>
        protected FieldPropertyMapException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
