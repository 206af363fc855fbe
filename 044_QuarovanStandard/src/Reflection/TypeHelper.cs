/*
 * Reflection extension helpers for generic types. One checks whether a class matches a generic
 * type definition anywhere along its base chain. The others find generic arguments from the type
 * itself, from an implemented IList<T>, or from a base class.
 */
namespace Quarovan.Standard.Reflection
{
    using System;
    using System.Linq;

    public static class TypeHelper
    {
        public static bool IsSubclassExcludingGenericArguments(this Type generic, Type toCheck)
        {
            // Example: for MyList : List<string>, typeof(List<int>) becomes List<>. MyList does
            // not match, but its base List<string> reduces to List<>, so the result is true.
            // Interfaces are not checked, and the walk stops at object.
            var gen = generic.StripGenericFromType();
            while (toCheck != null && toCheck != typeof(object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (gen == cur)
                {
                    return true;
                }
                toCheck = toCheck.BaseType;
            }
            return false;
        }

        public static Type StripGenericFromType(this Type type)
        {
            return type.IsGenericType ? type.GetGenericTypeDefinition() : type;
        }

        public static bool IsGenericOrSuperTypeIsGeneric(this Type type)
        {
            if (type.IsGenericType)
            {
                return true;
            }

            var parentType = type.BaseType;
            // Recurses up the base classes, so true if any ancestor is generic.
            if (parentType != null && IsGenericOrSuperTypeIsGeneric(parentType))
            {
                return true;
            }

            return false;
        }

        public static Type[] GetGenericArgumentsFromFirstGenericSuperClass(this Type type)
        {
            if (type.IsGenericType)
            {
                return type.GetGenericArguments();
            }

            // IList<T> is the only interface considered. A non-generic class implementing
            // IList<string> returns [string] before its base classes are checked.
            var interfaceType = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>));

            if (interfaceType != null)
            {
                return interfaceType.GetGenericArguments();
            }

            var parentType = type.BaseType;
            if (parentType != null)
            {
                return GetGenericArgumentsFromFirstGenericSuperClass(parentType);
            }

            // Empty when no generic type or IList<T> is found anywhere in the chain.
            return new Type[] { };
        }
    }
}
