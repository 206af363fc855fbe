using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Gives (cached) BindPropertyInfo descriptions of the members of a type.
    /// </summary>
    public static partial class PropertyInfoSupport
    {
        private static readonly Dictionary<Type, Dictionary<string, BindPropertyInfo>> cache = new Dictionary<Type, Dictionary<string, BindPropertyInfo>>();

        /// <summary>
        /// The public property or method of the type with this name; a dotted name is a path
        /// through properties. Null when there is no such member.
        /// </summary>
        public static BindPropertyInfo GetPropertyInfo(Type type, string name)
        {
            if (type == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (cache)
            {
                if (!cache.TryGetValue(type, out var members))
                {
                    members = new Dictionary<string, BindPropertyInfo>();
                    cache[type] = members;
                }
                if (!members.TryGetValue(name, out var info))
                {
                    info = CreatePropertyInfo(type, name);
                    members[name] = info;
                }
                return info;
            }
        }

        private static BindPropertyInfo CreatePropertyInfo(Type type, string name)
        {
            if (name.Contains("."))
            {
                var path = new List<BindPropertyInfo>();
                var current = type;
                foreach (var part in name.Split('.'))
                {
                    var info = GetPropertyInfo(current, part);
                    if (info == null)
                    {
                        return null;
                    }
                    path.Add(info);
                    current = info.PropertyType;
                }
                return new PathPropertyInfo(path.ToArray());
            }
            // Commands bound to buttons may be protected or private methods of the bound control.
            MemberInfo member = GetProperty(type, name) ??
                                (MemberInfo)type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).FirstOrDefault(m => m.Name == name);
            return member != null ? new BindPropertyInfo(member) : null;
        }

        private static PropertyInfo GetProperty(Type type, string name)
        {
            try
            {
                return type.GetProperty(name);
            }
            catch (AmbiguousMatchException)
            {
                // A property redeclared with new in a subclass: take the most derived one.
                return type.GetProperties().First(p => p.Name == name);
            }
        }

        /// <summary>
        /// The public properties and methods (no accessors) of the type, without the excluded names.
        /// </summary>
        public static BindPropertyInfo[] GetMembers(Type type, string[] excludedNames)
        {
            var names = type.GetProperties().Select(p => p.Name)
                            .Concat(type.GetMethods().Where(m => !m.IsSpecialName && m.DeclaringType != typeof(object)).Select(m => m.Name))
                            .Distinct()
                            .Where(n => excludedNames == null || !excludedNames.Contains(n));
            return names.Select(n => GetPropertyInfo(type, n)).Where(p => p != null).ToArray();
        }

        /// <summary>
        /// The properties of the type marked [DynamicProperties] (their values give extra columns),
        /// without the excluded names.
        /// </summary>
        public static BindPropertyInfo[] GetDynamicProperties(Type type, string[] excludedNames)
        {
            return type.GetProperties()
                       .Where(p => Attribute.IsDefined(p, typeof(DynamicPropertiesAttribute), true) && (excludedNames == null || !excludedNames.Contains(p.Name)))
                       .Select(p => GetPropertyInfo(type, p.Name)).Where(p => p != null).ToArray();
        }

        /// <summary>
        /// The named members (properties or methods) of the type in the order given, or all its
        /// public browsable properties when no names are given.
        /// </summary>
        public static IEnumerable<BindPropertyInfo> GetProperties(Type type, string[] names)
        {
            if (names == null || names.Length == 0)
            {
                return GetProperties(type);
            }
            return names.Select(n => GetPropertyInfo(type, n)).Where(p => p != null).ToList();
        }

        /// <summary>
        /// The public properties of the type that are not marked [Browsable(false)].
        /// </summary>
        public static IEnumerable<BindPropertyInfo> GetProperties(Type type)
        {
            return type.GetProperties().Select(p => p.Name).Distinct().Select(n => GetPropertyInfo(type, n)).Where(p => p != null && p.IsBrowsable());
        }
    }
}
