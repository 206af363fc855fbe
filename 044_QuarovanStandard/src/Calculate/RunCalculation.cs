/*
 * Declares RunCalculation, a delegate for a parameterless method that returns nothing.
 */
namespace Quarovan.Standard.Calculate;

public delegate void RunCalculation();
