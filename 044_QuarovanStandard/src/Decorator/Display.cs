/*
 * Builds display objects for sources through constructors registered per type, and caches each
 * result by source. GetDisplayObject walks from the source's runtime type up through its base
 * types, stopping before object, and uses the first registered constructor it finds. Clear empties
 * the cache but keeps the registrations.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Quarovan.Standard.Decorator
{
    public static class Display
    {
        private static readonly Dictionary<Type, MethodInfo> constructors = new Dictionary<Type,MethodInfo>();
        private static readonly Dictionary<Type, object> targets = new Dictionary<Type, object>();
        private static readonly Dictionary<object, object> displayObjects = new Dictionary<object, object>();

        public delegate object ConstructorDelegate<in T>(T source);
        public static void RegisterDisplay<T>(ConstructorDelegate<T> constructor) where T:class
        {
            // The delegate is split into method and target and later called by reflection, so one
            // dictionary can hold constructors for any T.
            constructors[typeof(T)] = constructor.Method;
            targets[typeof (T)] = constructor.Target;
        }


        /// <summary>
        /// Gets the (cached) display object of the source.
        /// </summary>
        public static object GetDisplayObject<T>(T source)
        {
            if (!displayObjects.ContainsKey(source))
            {
                for (var type = source.GetType(); type != typeof(object); type = type.BaseType)
                {
                    if (constructors.ContainsKey(type))
                    {
                        var constructor = constructors[type];
                        displayObjects[source] = constructor.Invoke(targets[type], new object[] {source});
                        return displayObjects[source];
                    }
                }
                // A miss is not cached, so the type walk is repeated on every call for that
                // source.
                return null;
            }
            return displayObjects[source];
        }

        /// <summary>
        /// Clears cache of ALL displays.
        /// </summary>
        public static void Clear()
        {
            displayObjects.Clear();
        }
    }
}
