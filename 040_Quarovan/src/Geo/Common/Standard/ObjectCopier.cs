/*
 * Deep-copies an object graph by reflection. The public Copy starts a map from each original to
 * its copy, keyed by reference identity. The private Copy recurses through array elements and
 * through every instance field of the type and its base types. Each copy is put in the map before
 * its contents are filled, so cycles and shared references come out as one copy each.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Makes deep copies of object graphs: every object reached through fields is copied once, so shared
    /// references stay shared in the copy. Strings and other immutable values are kept.
    /// </summary>
    public static class ObjectCopier
    {
        public static T Copy<T>(T source)
        {
            // Comparing by reference keeps distinct objects with an overridden Equals from being
            // merged into one copy.
            return (T) Copy(source, new Dictionary<object, object>(new ReferenceComparer()));
        }

        private static object Copy(object source, Dictionary<object, object> copies)
        {
            if (source == null)
            {
                return null;
            }
            Type type = source.GetType();
            // Delegates are kept as they are, so a copied delegate still calls its original
            // target.
            if (type.IsPrimitive || type.IsEnum || source is string || source is decimal || source is Type || source is Delegate)
            {
                return source;
            }
            if (copies.TryGetValue(source, out object done))
            {
                return done;
            }
            if (source is Array array)
            {
                var arrayCopy = (Array) array.Clone();
                // Registered before the elements are copied, so an element that refers back to
                // this array gets the copy instead of recursing without end.
                copies[source] = arrayCopy;
                // Clone alone fully copies an array of primitives; any other element type has each
                // element copied.
                if (!type.GetElementType().IsPrimitive)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
                    }
                }
                return arrayCopy;
            }
            // Creates the copy without running a constructor; every field is then set from the
            // source.
            object copy = FormatterServices.GetUninitializedObject(type);
            copies[source] = copy;
            // DeclaredOnly gives only the fields a type itself declares, so walking the base types
            // also reaches private fields of base classes.
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Copy(field.GetValue(source), copies));
                }
            }
            return copy;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
