using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes an exception.
    /// </summary>
    internal delegate void ExceptionDelegate(Exception e);
}
