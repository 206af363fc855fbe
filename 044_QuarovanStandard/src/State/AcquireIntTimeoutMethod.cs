/*
 * Internal delegate that takes a timeout in milliseconds as an int.
 */
namespace Quarovan.Standard.State;

internal delegate void AcquireIntTimeoutMethod(int millisecondsTimeout);
