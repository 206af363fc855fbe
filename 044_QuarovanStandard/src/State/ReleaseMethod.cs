/*
 * Internal parameterless delegate with no return value.
 */
namespace Quarovan.Standard.State;

internal delegate void ReleaseMethod();
