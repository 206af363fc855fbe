using System;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Class for all exceptions in the WaternetCreator
    /// </summary>
    public class WaternetCreatorException : Exception
    {
        /// <summary>
        /// Constructs a new WaternetCreatorException.
        /// </summary>
        /// <param name="message">The Message</param>
        public WaternetCreatorException(string message)
        : base(message)
        {
        }
    }
}
