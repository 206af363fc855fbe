using System;
using System.Linq.Expressions;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Short hand for <see cref="LocalizationManager.GetTranslatedText(object, string)"/>.
    /// </summary>
    public static class TranslateHelper
    {
        public static string Translate(object source, string key)
        {
            return LocalizationManager.GetTranslatedText(source, key);
        }
    }

    /// <summary>
    /// Names of members taken from expressions, so that renaming a member renames its uses.
    /// </summary>
    public static class StaticReflection
    {
        public static string GetMemberName<T>(this T instance, Expression<Func<T, object>> expression)
        {
            Expression body = expression.Body;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            return ((MemberExpression) body).Member.Name;
        }
    }
}
