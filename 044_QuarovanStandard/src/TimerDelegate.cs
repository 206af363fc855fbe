/*
 * Parameterless delegate with no return value.
 */
namespace Quarovan.Standard;

public delegate void TimerDelegate();
