/*
 * Delegate that reports progress as one double and returns nothing.
 */
namespace Quarovan.Standard;

public delegate void ProgressDelegate(double progress);
