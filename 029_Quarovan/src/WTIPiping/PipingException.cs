/*
 * Exception typed by the class that throws it, such as PipingException<HeaveCutoffCalculator>. Its
 * constructors pass their arguments straight to BaseException.
 */
using System;
using System.Security;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
	[Serializable]
	public class PipingException<T> : BaseException<T>
	{
		public PipingException()
			: base()
		{
		}

		public PipingException(string message)
			: base(message)
		{
		}

		public PipingException(string message, Exception exception)
			: base(message, exception)
		{
		}
	}
}
