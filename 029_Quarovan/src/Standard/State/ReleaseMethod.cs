/*
 * Delegate type for a void method that takes no parameters.
 */
namespace Quarovan.Standard.State
{
	delegate void ReleaseMethod();
}
