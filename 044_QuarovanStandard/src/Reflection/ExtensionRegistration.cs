/*
 * Keeps a static registry of extensions per type. GetExtensions matches only the exact type,
 * returns the stored list itself, and returns an empty array for types with no extensions.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard.Reflection
{
    public static class ExtensionRegistration
    {
        /// <summary>
        /// All registered extensions (values) per extended type (key).
        /// </summary>
        static Dictionary<Type, List<IExtension>> extensions = new Dictionary<Type, List<IExtension>>();

        public static void RegisterExtension(Type type, IExtension extension)
        {
            if (!extensions.ContainsKey(type))
            {
                extensions[type] = new List<IExtension>();
            }
            // Duplicates are not checked, so registering the same extension twice lists it twice.
            extensions[type].Add(extension);
        }

        public static ICollection<IExtension> GetExtensions(Type type)
        {
            if (extensions.ContainsKey(type))
            {
                return extensions[type];
            }
            return new IExtension[] { };
        }
    }
}
