/*
 * Delegate type for a void method that takes a TimeSpan timeout.
 */
using System;

namespace Quarovan.Standard.State
{
    internal delegate void AcquireTimeSpanTimeoutMethod(TimeSpan timeout);
}
