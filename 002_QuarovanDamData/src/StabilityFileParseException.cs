/*
 * Exception type for errors while parsing stability files, with the usual four constructors,
 * including the protected one used when an instance is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Quarovan.Dam.Data
{
	[Serializable]
	public class StabilityFileParseException : Exception
	{
		public StabilityFileParseException()
		{
		}

		public StabilityFileParseException(String message)
			: base(message)
		{
		}

		public StabilityFileParseException(String message, Exception inner)
			: base(message, inner)
		{
		}
		
		protected StabilityFileParseException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
		{
		}
	}
}
