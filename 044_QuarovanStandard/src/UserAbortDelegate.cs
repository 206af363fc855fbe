/*
 * Parameterless delegate that returns a bool, named for a user abort check.
 */
namespace Quarovan.Standard;

public delegate bool UserAbortDelegate();
