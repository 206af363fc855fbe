/*
 * Delegate that receives an int task count and returns nothing.
 */
namespace Quarovan.Standard;

public delegate void MaxProgressDelegate(int tasks);
