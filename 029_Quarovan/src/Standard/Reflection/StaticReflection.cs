/*
 * Turns lambda expressions into dotted member paths and resolves a class name by guessing its
 * assembly name from its namespace. Each public GetMemberName overload ends in a private
 * dispatcher. That dispatcher handles member access, method calls and unary conversions, and each
 * case builds the path by walking the chain of inner member expressions.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Quarovan.Standard.Reflection
{
    internal static class StaticReflection
    {
        /// <summary>
        /// The instance is used only so the compiler can infer T; its value is never read.
        /// </summary>
        public static string GetMemberName<T>(this T instance, Expression<Func<T, object>> expression)
        {
            return GetMemberName(expression);
        }

        public static string GetMemberName<T>(Expression<Func<T, object>> expression)
        {
            return GetMemberName<T, object>(expression);
        }

        public static string GetMemberName<T,V>(Expression<Func<T, V>> expression)
        {
            if (expression == null)
            {
                // A null expression is rejected here before its body is read.
                throw new ArgumentException("The expression cannot be null.");
            }

            return GetMemberName(expression.Body);
        }

        public static string GetMemberName<T>(this T instance, Expression<Action<T>> expression)
        {
            return GetMemberName(expression);
        }

        public static string GetMemberName<T>(Expression<Action<T>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }

            return GetMemberName(expression.Body);
        }

        #region Static Members

        public static MemberInfo GetMemberInfo<T, U>(Expression<Func<T, U>> expression)
        {
            MemberExpression body = expression.Body as MemberExpression;
            if (body == null)
            {
                throw new ArgumentException("Expression is not a member", "expression");
            }

            return body.Member;
        }

        public static PropertyInfo GetPropertyInfo<T, U>(Expression<Func<T, U>> expression)
        {
            var member = GetMemberInfo(expression) as PropertyInfo;
            if (member == null)
            {
                throw new ArgumentException("Expression is not a property", "expression");
            }

            return member;
        }

        #endregion


        public static Type GetType(string fullClassName)
        {
            Type objectType = null;
            // Tries the class name qualified by shrinking dotted prefixes of itself. For "A.B.C"
            // it tries the assemblies "A.B.C", then "A.B", then "A", and stops at the first hit or
            // when the prefix becomes empty, returning null if none loads.
            for (string potentialAssemblyNames = fullClassName; objectType == null && !string.IsNullOrWhiteSpace(potentialAssemblyNames); objectType = Type.GetType(fullClassName + ", " + potentialAssemblyNames), potentialAssemblyNames = TruncateFromLastPoint(potentialAssemblyNames))
            {
            }

            return objectType;
        }



        private static string GetMemberName(Expression expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }

            // Dispatch order is member access, method call, then unary conversion; any other body,
            // such as a constant, throws below.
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

            var unaryExpression = expression as UnaryExpression;
            if (unaryExpression != null)
            {
                return GetMemberName(unaryExpression);
            }

            throw new ArgumentException(@"Invalid expression, type is """ + expression.Type + @"""");
        }

        private static string GetFullMemberName(string startingMember, string separator, Expression expression)
        {
            // Builds the path from the innermost member outward. For x => x.A.B, it starts from
            // "B", meets A and inserts "A." in front, then stops at the parameter x, giving "A.B".
            var builder = new StringBuilder(startingMember);

            var memberExpression = expression as MemberExpression;
            while (memberExpression != null)
            {
                if (builder.Length > 0)
                {
                    builder.Insert(0, separator);
                }
                builder.Insert(0, memberExpression.Member.Name);
                memberExpression = memberExpression.Expression as MemberExpression;
            }

            return builder.ToString();
        }

        private static string GetMemberName(MemberExpression memberExpression)
        {
            return GetFullMemberName(memberExpression.Member.Name, ".", memberExpression.Expression);
        }

        private static string GetMemberName(MethodCallExpression methodCallExpression)
        {
            // For x => x.A.Do() this gives "A.Do"; a static call has no target object, so only the
            // method name is returned.
            return GetFullMemberName(methodCallExpression.Method.Name, ".", methodCallExpression.Object);
        }

        private static string GetMemberName(UnaryExpression unaryExpression)
        {
            // A conversion appears when a value-type member is returned as object. A call inside
            // it gives only the method name, while a member gives the full path, for example
            // "A.Count" for x => x.A.Count.
            var methodExpression = unaryExpression.Operand as MethodCallExpression;
            if (methodExpression != null)
            {
                return methodExpression.Method.Name;
            }
            return GetFullMemberName("", ".", unaryExpression.Operand);
        }

        private static string StripToName(string call)
        {
            // For "x.Do(1)" this gives "Do"; with no dot, IndexOf returns -1 and Substring(0)
            // keeps the whole string.
            string value = call;
            int index = call.IndexOf('.');
            value = value.Substring(index + 1);
            int start = value.IndexOf('(');
            if (start >= 0)
            {
                value = value.Substring(0, start);
            }
            return value;
        }

        private static string TruncateFromLastPoint(string assemblyName)
        {
            // "A.B.C" becomes "A.B", and a name without a dot becomes empty, which ends the search
            // loop in GetType.
            return (assemblyName.LastIndexOf(".", StringComparison.Ordinal) > -1 ? assemblyName.Remove(assemblyName.LastIndexOf(".", StringComparison.Ordinal)) : "");
        }
    }
}
