/*
 * Callback taking a single string and returning nothing.
 */
namespace Quarovan.Standard
{
    public delegate void StringArgumentDelegate(string text);
}
