/*
 * Internal delegate that takes its timeout as a TimeSpan instead of milliseconds.
 */
using System;
namespace Quarovan.Standard.State;

internal delegate void AcquireTimeSpanTimeoutMethod(TimeSpan timeout);
