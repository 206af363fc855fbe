using System;
using System.Linq.Expressions;

namespace Quarovan.Standard.Reflection
{
    public static partial class PropertyInfoSupport
    {
        /// <summary>
        /// The <see cref="BindPropertyInfo"/> of the member the expression names, for example
        /// <c>GetPropertyInfo&lt;Soil&gt;(s => s.Name)</c>.
        /// </summary>
        public static BindPropertyInfo GetPropertyInfo<T>(Expression<Func<T, object>> expression)
        {
            return GetPropertyInfo(typeof(T), StaticReflection.GetMemberName(expression));
        }
    }
}
