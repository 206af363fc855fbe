/*
 * Extension helpers that read member names from lambda bodies, test types against a fixed set of
 * leaf value types, and walk an object's public property graph recursively. WalkObjectGraph
 * reports each leaf-typed property to a callback or to Print, and descends into collection items
 * and into values of properties with simple getters. A visited set shared through the recursion
 * makes each nested object already seen be skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Quarovan.Standard.Reflection
{
    internal static class ReflectionUtility
    {
        public static string GetPropertyName<T, TReturn>(this Expression<Func<T, TReturn>> expression)
        {
            // The body is cast directly, so a lambda whose body is not a plain member access, such
            // as a value-type member wrapped in a conversion, throws InvalidCastException.
            var expr = (MemberExpression)expression.Body;
            return expr.Member.Name;
        }

        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            var expr = (MemberExpression)expression.Body;
            return expr.Member.Name;
        }

        public static void PrintGraph(this object obj)
        {
            WalkObjectGraph(obj);
        }

        /// <summary>
        /// Leaf value types; IsConvertible is true for a type assignable to any of them, and since
        /// they are all sealed or value types, that means an exact match.
        /// </summary>
        internal static Type[] ConvertibleTypes = new[]
                                                      {
                                                          typeof (bool),
                                                          typeof (byte),
                                                          typeof (char),
                                                          typeof (DateTime),
                                                          typeof (decimal),
                                                          typeof (double),
                                                          typeof (float),
                                                          typeof (int),
                                                          typeof (long),
                                                          typeof (sbyte),
                                                          typeof (short),
                                                          typeof (string),
                                                          typeof (uint),
                                                          typeof (ulong),
                                                          typeof (ushort)
                                                      };

        public static void WalkObjectGraph(this object obj, string prefix = "", Action<PropertyInfo, object> onVisiting = null, HashSet<object> visited = null)
        {
            // The set is created only at the top call and then shared by every nested call, so a
            // repeat check covers the whole walk.
            if (visited == null)
            {
                visited = new HashSet<object>();
            }
            // A null object ends this branch of the walk at once.
            if (obj == null)
            {
                prefix = "null";
                return;
            }

            var type = obj.GetType();


            // Nested levels are indented by five spaces each; a top call and the items of a
            // collection root start with an empty prefix.
            if (prefix != "")
            {
                prefix = "     " + prefix;
            }

            try
            {
                foreach (var p in type.GetProperties())
                {
                    // Checked before IsEnumerable because string implements IEnumerable; otherwise
                    // strings would be walked as collections of characters.
                    if (p.PropertyType.IsConvertible())
                    {
                        if (onVisiting != null)
                        {
                            onVisiting(p, obj);
                        }
                        else
                        {
                            Print(obj, prefix, p);
                        }
                        continue;
                    }
                    if (p.PropertyType.IsEnumerable())
                    {
                        try
                        {
                            // A null collection or a throwing getter falls into the catch and
                            // skips only this property.
                            var collection = (IEnumerable)p.GetValue(obj, null);
                            foreach (var item in collection)
                            {
                                if (item == null)
                                {
                                    continue;
                                }

                                if (visited.Contains(item))
                                {
                                    continue;
                                }

                                visited.Add(item);
                                item.WalkObjectGraph(prefix + p.Name + ": ", onVisiting, visited);
                            }
                        }
                        catch
                        {
                            // ignored
                        }


                        continue;
                    }

                    // Skips indexers and properties without a public getter, because their values
                    // cannot be read without arguments.
                    if (!p.IsSimpleGetter())
                    {
                        continue;
                    }
                    try
                    {
                        // This set is keyed by the property value, so each nested object is
                        // descended into at most once per walk.
                        var value = p.GetValue(obj, null);
                        // A HashSet accepts null, so the first null value is stored and walked,
                        // which returns immediately; later nulls are skipped.
                        if (visited.Contains(value))
                        {
                            continue;
                        }
                        visited.Add(value);
                        value.WalkObjectGraph(prefix + p.Name + ": ", onVisiting, visited);
                    }
                    catch
                    {
                    }
                }

                // An object that is itself a collection has its items walked after its properties.
                if (type.IsEnumerable())
                {
                    foreach (var item in (IEnumerable)obj)
                    {
                        if (item == null)
                        {
                            continue;
                        }
                        if (visited.Contains(item))
                        {
                            continue;
                        }
                        visited.Add(item);
                        item.WalkObjectGraph("", onVisiting, visited);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool In(this Type type, params Type[] types)
        {
            // True when the type equals, derives from or implements any listed type; an empty list
            // gives false.
            return types.Any(t => t.IsAssignableFrom(type));
        }

        public static bool IsConvertible(this Type t)
        {
            return In(t, ConvertibleTypes);
        }

        public static bool IsEnumerable(this Type t)
        {
            return typeof(IEnumerable).IsAssignableFrom(t);
        }

        public static bool IsSimpleGetter(this PropertyInfo info)
        {
            // Only a public getter counts; a non-public getter makes the property non-simple.
            MethodInfo method = info.GetGetMethod(false);
            return (method != null)
                   &&
                   (method.GetParameters().Length == 0)
                   &&
                   (method.GetGenericArguments().Length == 0);
        }

        public static PropertyInfo AsPropertyInfo(this LambdaExpression expression)
        {
            // Any other body, including a conversion wrapper, gives null, as does a member access
            // to a field.
            if (expression.Body.NodeType == ExpressionType.MemberAccess)
            {
                return ((MemberExpression)expression.Body).Member as PropertyInfo;
            }
            return null;
        }

        private static void Print(object obj, string prefix, PropertyInfo p)
        {
        }
    }
}
