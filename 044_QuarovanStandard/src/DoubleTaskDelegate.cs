/*
 * Callback taking two arguments of independent types and returning nothing.
 */
namespace Quarovan.Standard
{
    public delegate void DoubleTaskDelegate<T, R>(T arg1, R arg2);
}
