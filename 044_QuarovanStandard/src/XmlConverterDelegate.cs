/*
 * Callbacks taking a target and a value, with an optional third top-object argument.
 */
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard
{
    public delegate void XmlConverterDelegate<T, U>(T target, U value);
    public delegate void XmlConverterDelegate<T, U, V>(T target, U value, V topObject);
}
