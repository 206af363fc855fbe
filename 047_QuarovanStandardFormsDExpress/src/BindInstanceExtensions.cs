using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Binding to a member of a given object: the object gives the data type (its data still
    /// comes with parent.Assign), e.g. panel.Bind(button, decorator, d => d.Next()).
    /// </summary>
    public static class BindInstanceExtensions
    {
        public static void Bind<T>(this Component parent, Component control, T source, Expression<Func<T, object>> expression) =>
            BindSupport.Bind(parent, control, expression);

        public static void Bind<T>(this Component parent, Component control, T source, Expression<Action<T>> expression) =>
            BindSupport.Bind(parent, control, expression);
    }
}
