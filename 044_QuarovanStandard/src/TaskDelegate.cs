/*
 * Delegate that takes one object argument and returns nothing.
 */
namespace Quarovan.Standard;

public delegate void TaskDelegate(object argument);
