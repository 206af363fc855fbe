/*
 * Parameterless factory returning a result that must be a reference type.
 */
namespace Quarovan.Standard
{
    public delegate T ResultDelegate<T>() where T: class;
}
