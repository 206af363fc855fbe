using System;

namespace Quarovan.DamEngine.Data.Standard
{
    /// <summary>
    /// Input that can not be calculated.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }

    public static class ThrowHelper
    {
        /// <summary>
        /// Throws a TException with the message when the condition holds; TException needs a
        /// constructor that takes the message.
        /// </summary>
        public static void ThrowWhenConditionIsTrue<TException>(string message, Func<bool> condition) where TException : Exception
        {
            if (condition())
            {
                throw (TException) Activator.CreateInstance(typeof(TException), message);
            }
        }
    }
}
