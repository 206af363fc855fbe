using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes an exception.
    /// </summary>
    public delegate void ExceptionDelegate(Exception e);
}
