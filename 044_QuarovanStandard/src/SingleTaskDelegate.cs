/*
 * Callback taking one argument of type T and returning nothing.
 */
namespace Quarovan.Standard
{
    public delegate void SingleTaskDelegate<T>(T argument);
}
