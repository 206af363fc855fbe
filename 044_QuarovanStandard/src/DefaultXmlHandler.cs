/*
 * Keeps converters per type and property name and applies them by reflection when a stored
 * property value is handled. Registering a delegate stores its MethodInfo and target, the
 * property's former type and an optional top type. Registering for an interface creates an entry
 * for each implementing type found in loaded assemblies that are the interface's own assembly or
 * reference it. CanHandle(type, property) checks the table and GetFormerPropertyType reads from
 * it. Handle invokes the stored method with the target and value, adding the nearest top-type
 * ancestor from the objects array when a top type was given. Whole-object handling, versioning and
 * upgrading are empty virtual hooks.
 */
using System;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Standard
{
    public class DefaultXmlHandler : IXmlHandler
    {
        /// <summary>
        /// Keyed by concrete type and property name, because Handle looks converters up by the
        /// target's exact runtime type.
        /// </summary>
        private readonly MultiDictionary<Type, string, XmlPropertyConverter> converters = new MultiDictionary<Type, string, XmlPropertyConverter>();

        public void RegisterConversion<T, U>(string property, XmlConverterDelegate<T, U> converter)
        {
            var propertyConverter = new XmlPropertyConverter
            {
                FormerType = typeof(U), 
                Method = converter.Method, 
                MethodTarget = converter.Target
            };

            RegisterConversion(typeof(T), property, propertyConverter);
        }

        public void RegisterConversion<T, U, V>(string property, XmlConverterDelegate<T, U, V> converter)
        {
            var propertyConverter = new XmlPropertyConverter
            {
                FormerType = typeof(U), 
                Method = converter.Method, 
                MethodTarget = converter.Target,
                TopType = typeof(V)
            };

            RegisterConversion(typeof(T), property, propertyConverter);
        }

        private void RegisterConversion(Type type, string property, XmlPropertyConverter propertyConverter)
        {
            if (type.IsInterface)
            {
                // interfaces can be implemented in other assemblies - we need to check all loaded assemblies for appropriate types
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // just check assemblies that directly reference the type's assembly
                    if (assembly == type.Assembly || assembly.GetReferencedAssemblies().Any(p => AssemblyName.ReferenceMatchesDefinition(p, type.Assembly.GetName())))
                    {
                        // Only types loaded at registration time get entries, so implementations
                        // from assemblies loaded later are not covered.
                        foreach (var t in assembly.GetTypes())
                        {
                            if (type.IsAssignableFrom(t))
                            {
                                converters[t, property] = propertyConverter;
                            }
                        }
                    }
                }
            }
            else
            {
                converters[type, property] = propertyConverter;
            }
        }

        public virtual void SetVersion(string version) {}

        public virtual bool CanHandle(Type type)
        {
            // Only property conversions are registered here, no whole-object ones.
            return false;
        }

        public virtual void HandleObject(object target, object value) {}

        public virtual bool CanHandle(Type type, string property)
        {
            return converters.ContainsKey(type, property);
        }

        /// <summary>
        /// Reads the entry directly, so the type and property should have passed CanHandle first.
        /// </summary>
        public virtual Type GetFormerPropertyType(Type type, string property)
        {
            return converters[type, property].FormerType;
        }

        public virtual void Handle(object target, string property, object value, object[] objects)
        {
            // The lookup uses the exact runtime type, so a converter registered for a base class
            // does not apply to a subclass unless it is registered for that subclass too.
            var converter = converters[target.GetType(), property];

            if (converter.TopType == null)
            {
                // The delegate's method receives target and value; MethodTarget is null when the
                // delegate wraps a static method.
                converter.Method.Invoke(converter.MethodTarget, new[] {target, value});
            }
            else
            {
                var topObject = GetTopObject(converter.TopType, target, objects);
                converter.Method.Invoke(converter.MethodTarget, new[] {target, value, topObject});
            }
        }

        /// <summary>
        /// Get the top object from all objects on the stack, which is either topType or
        /// contains target at some point (i.e. is a parent/ancestor of target at some level)
        /// </summary>
        private object GetTopObject(Type topType, object target, object[] objects)
        {
            object result = null;
            // The objects are walked in order and the last exact topType match before target is
            // kept. For example, with [root, child, target] and root of topType, root is returned.
            // If target is absent, the last match overall is returned, or null if there is none.
            foreach (var obj in objects)
            {
                if (obj.GetType() == topType)
                {
                    result = obj;
                }
                else if (obj == target)
                {
                    return result;
                }
            }
            return result;
        }

        private class XmlPropertyConverter
        {
            public Type FormerType { get; set; }
            public MethodInfo Method { get; set; }
            public object MethodTarget { get; set; }
            public Type TopType { get; set; }
        }

        public virtual void Upgrade(object[] target) { }
        public virtual object ConvertTopObject(object topObject)
        {
            return topObject;
        }

        public void Clear()
        {
            converters.Clear();
        }
    }
}
