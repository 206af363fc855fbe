/*
 * Delegate type for a void method with an int timeout in milliseconds.
 */
namespace Quarovan.Standard.State
{
	delegate void AcquireIntTimeoutMethod(int millisecondsTimeout);
}
