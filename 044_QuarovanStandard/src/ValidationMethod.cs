/*
 * Pairs a BindPropertyInfo with a property name, both as public fields.
 */
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard
{
    public struct ValidationMethod
    {
        public BindPropertyInfo Method;
        public string Property;
    }
}
