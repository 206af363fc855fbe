using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Static reflection method to reflect upon properties 
    /// and methods of an object. This reflections is made based
    /// upon expresion trees.
    /// </summary>
    public static class StaticReflection
    {
        /// <summary>
        /// Gets the name of member with no static context.
        /// </summary>
        /// <typeparam name="T">Instance which needs the information</typeparam>
        /// <param name="instance">The non-static instance</param>
        /// <param name="expression">The expression denoting the member</param>
        /// <returns>The full chain name of the denoted member.</returns>
        public static string GetMemberName<T>(this T instance, Expression<Func<T, object>> expression)
        {
            // The instance is only used to infer T and is never read, so it may be null.
            return GetMemberName(expression);
        }

        /// <summary>
        /// Gets the name of member.
        /// </summary>
        /// <typeparam name="T">Type of object which needs the information</typeparam>
        /// <param name="expression">The expression denoting the member</param>
        /// <returns>The full chain name of the denoted member.</returns>
        public static string GetMemberName<T>(Expression<Func<T, object>> expression)
        {
            // Goes through the two-parameter overload so that a null expression is reported before
            // its Body is read.
            return GetMemberName<T, object>(expression);
        }

        /// <summary>
        /// Gets the name of member.
        /// </summary>
        /// <typeparam name="T">Type of object which needs the information</typeparam>
        /// <typeparam name="V">Type of the property</typeparam>
        /// <param name="expression">The expression denoting the member</param>
        /// <returns>The full chain name of the denoted member.</returns>
        public static string GetMemberName<T, V>(Expression<Func<T, V>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }
            return GetMemberName(expression.Body);
        }

        /// <summary>
        /// Gets the name of member.
        /// </summary>
        /// <typeparam name="T">Instance which needs the information</typeparam>
        /// <param name="instance">The non-static instance</param>
        /// <param name="expression">The expression denoting the member</param>
        /// <returns>The full chain name of the denoted member.</returns>
        public static string GetMemberName<T>(this T instance, Expression<Action<T>> expression)
        {
            // As with the function form, the instance is only used to infer T.
            return GetMemberName(expression);
        }

        /// <summary>
        /// Gets the name of member.
        /// </summary>
        /// <typeparam name="T">Type of object which needs the information</typeparam>
        /// <param name="expression">The expression denoting the member</param>
        /// <returns>The full chain name of the denoted member.</returns>
        public static string GetMemberName<T>(Expression<Action<T>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }
            return GetMemberName(expression.Body);
        }

        /// <summary>
        /// Gets the member info of the member.
        /// </summary>
        /// <typeparam name="T">Type of the object containing this method</typeparam>
        /// <typeparam name="U">Type of the member</typeparam>
        /// <param name="expression">The expression denoting the member</param>
        public static MemberInfo GetMemberInfo<T, U>(Expression<Func<T, U>> expression)
        {
            // Only a direct member access is accepted here, so a body wrapped in a conversion is
            // rejected. A null expression is not checked and fails when its Body is read.
            var operand = expression.Body as MemberExpression;
            if (operand == null)
            {
                throw new ArgumentException("Expression is not a member", "expression");
            }
            return operand.Member;
        }

        /// <summary>
        /// Gets the property info of the member.
        /// </summary>
        /// <typeparam name="T">Type of the object containing this method</typeparam>
        /// <typeparam name="U">Type of the member</typeparam>
        /// <param name="expression">The expression denoting the member</param>
        public static PropertyInfo GetPropertyInfo<T, U>(Expression<Func<T, U>> expression)
        {
            var operand = GetMemberInfo(expression) as PropertyInfo;
            if (operand == null)
            {
                throw new ArgumentException("Expression is not a property", "expression");
            }
            return operand;
        }

        /// <summary>
        /// Gets a class type from a fully specified class name. 
        /// </summary>
        /// <param name="fullClassName">A full specified class name without assembly name.</param>
        /// <returns>The type containing this class.</returns>
        public static Type GetType(string fullClassName)
        {
            // Tries the full class name as its own assembly name, then cuts the last dotted
            // segment each pass. Example: for "A.B.C" it tries "A.B.C, A.B.C", then "A.B.C, A.B",
            // then "A.B.C, A". Returns null when no candidate resolves.
            Type type = null;
            string checkAssemblyName = fullClassName;
            while (type == null && !string.IsNullOrWhiteSpace(checkAssemblyName))
            {
                type = Type.GetType(fullClassName + ", " + checkAssemblyName);
                // Once no dot is left this yields an empty string, which ends the loop after the
                // last single-segment name has been tried.
                checkAssemblyName = TruncateFromLastPoint(checkAssemblyName);
            }
            return type;
        }

        private static string GetMemberName(Expression expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }

            var memberExpression = expression as MemberExpression;
            if (memberExpression != null)
            {
                return GetMemberName(memberExpression);
            }

            var methodCallExpression = expression as MethodCallExpression;
            if (methodCallExpression != null)
            {
                return GetMemberName(methodCallExpression);
            }

            // Lambdas typed to return object wrap value-type members in a Convert node, which is
            // unwrapped here.
            var unaryExpression = expression as UnaryExpression;
            if (unaryExpression != null)
            {
                return GetMemberName(unaryExpression);
            }
            // Constants, parameters and other node kinds have no member name to report.
            throw new ArgumentException("Invalid expression, type is \"" + expression.Type + "\"");
        }

        private static string GetFullMemberName(string startingMember, string separator, Expression expression)
        {
            var fullName = new System.Text.StringBuilder(startingMember);
            // Walks from the innermost accessor outward, so each name is prepended. Example: for x
            // => x.A.B.C, the start is "C", then "B.C", then "A.B.C". The walk stops at the lambda
            // parameter or at any node that is not a member access, such as a method call.
            for (var memberExpression = expression as MemberExpression; memberExpression != null; memberExpression = memberExpression.Expression as MemberExpression)
            {
                // Skips the separator when the start is empty, as in the unary case, so the result
                // never begins with a dot.
                if (fullName.Length > 0)
                {
                    fullName.Insert(0, separator);
                }
                fullName.Insert(0, memberExpression.Member.Name);
            }

            return fullName.ToString();
        }

        private static string GetMemberName(MemberExpression memberExpression)
        {
            return GetFullMemberName(memberExpression.Member.Name, ".", memberExpression.Expression);
        }

        private static string GetMemberName(MethodCallExpression methodCallExpression)
        {
            // Object is null for static methods, and then only the method name is returned.
            return GetFullMemberName(methodCallExpression.Method.Name, ".", methodCallExpression.Object);
        }

        private static string GetMemberName(UnaryExpression unaryExpression)
        {
            // A conversion around a method call gives only the method name, without the chain of
            // members it was called on.
            var methodExpression = unaryExpression.Operand as MethodCallExpression;
            if (methodExpression != null)
            {
                return methodExpression.Method.Name;
            }

            // The operand itself is walked, so its own member name is included. Example: x =>
            // (object)x.A.B gives "A.B". A boxed operand that is not a member access gives an
            // empty string.
            return GetFullMemberName("", ".", unaryExpression.Operand);
        }

        private static string TruncateFromLastPoint(string assemblyName)
        {
            if (assemblyName.LastIndexOf(".") > -1)
            {
                return assemblyName.Remove(assemblyName.LastIndexOf("."));
            }
            return "";
        }
    }
}
