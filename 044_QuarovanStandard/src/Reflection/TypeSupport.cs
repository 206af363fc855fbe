using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Support for <see cref="Type"/>.
    /// </summary>
    public static class TypeSupport
    {
        /// <summary>
        /// Gets whether the given type is of a given type.
        /// </summary>
        /// <param name="type">The tested type.</param>
        /// <param name="ofType">Get whether this <paramref name="type"/> is that type.</param>
        /// <param name="includeSubTypes">Also get whether the tested type is a subtype.</param>
        /// <param name="includeNullable">Also get whether the tested type is nullable.</param>
        /// <returns><c>true</c> if the tested type is of the given type; <c>false</c> otherwise</returns>
        public static bool IsOfType(Type type, Type ofType, bool includeSubTypes, bool includeNullable)
        {
            // Exact match first. Subclass and Nullable<T> checks apply only when requested.
            if (type == ofType)
            {
                return true;
            }

            if (includeSubTypes && type.IsSubclassOf(ofType))
            {
                return true;
            }

            if (includeNullable)
            {
                var underlyingType = Nullable.GetUnderlyingType(type);
                if (underlyingType != null)
                {
                    // Unwraps Nullable<T> only once: the recursive call passes false so it is not
                    // unwrapped again. For example, int? matches int.
                    return IsOfType(underlyingType, ofType, includeSubTypes, false);
                }
            }
                
            return false;
        }

        /// <summary>
        /// Returns the first generic argument of the type or of its nearest generic base type, or
        /// null when no type in the chain is generic.
        /// </summary>
        public static Type GetGenericType(this Type type)
        {
            var genericArguments = type.GetGenericArguments();
            if (genericArguments.Length != 0)
            {
                return genericArguments[0];
            }

            var baseType = type.BaseType;
            if (baseType == null)
            {
                return null;
            }

            return baseType.GetGenericType();
        }

        public static Type GetGenericTypeOrInterface(this Type type)
        {
            var genericArguments = type.GetGenericArguments();
            if (genericArguments.Length != 0)
            {
                return genericArguments[0];
            }

            // Falls back to IList<T> for non-generic types that implement it, such as a class
            // deriving from List<double>. Only the first matching interface is used.
            var genericListInterface = type.GetInterfaces().FirstOrDefault(i
                => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
            if (genericListInterface != null)
            {
                return genericListInterface.GetGenericArguments()[0];
            }

            var baseType = type.BaseType;
            if (baseType == null)
            {
                return null;
            }

            return baseType.GetGenericTypeOrInterface();
        }
    }
}
