/*
 * Two delegates over a reference type T: one returns nothing and the other returns a bool.
 */
namespace Quarovan.Standard;

public delegate void SingleArgumentDelegate<T>(T argument) where T : class;

public delegate bool SingleArgumentRequestDelegate<T>(T argument) where T : class;
