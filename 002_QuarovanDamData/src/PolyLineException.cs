using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Raised when a poly line can not do what is asked, e.g. interpolate on X going back.
    /// </summary>
    public class PolyLineException : Exception
    {
        public PolyLineException(string message) : base(message)
        {
        }
    }
}
