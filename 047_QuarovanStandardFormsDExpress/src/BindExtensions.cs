/*
 * Each extension method passes its arguments unchanged to the BindSupport method of the same name,
 * with the parent component first. Assign sets the data that the parent's bindings then read and
 * write.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// <see cref="BindSupport"/> as extension methods of the parent component (a panel, a form, a
    /// binding): parent.Bind(control, ...) binds the control to a property or method of the data
    /// that parent.Assign(data) gives. In the forms without a data type, the parent itself is
    /// the data type ("this.Bind(edit, x => x.Name)").
    /// </summary>
    public static class BindExtensions
    {
        public static void Assign(this Component parent, object dataSource) => BindSupport.Assign(parent, dataSource);

        public static void Bind(this Component parent, Component control, Type type, string property) =>
            BindSupport.Bind(parent, control, type, property);

        public static void Bind(this Component parent, Component control, Type type, string property, BindingType bindingType) =>
            BindSupport.Bind(parent, control, type, property, bindingType);

        /// <summary>
        /// A call with only a type and a property picks the overload without subProperties, because
        /// C# prefers a normal form over an expanded params form; an empty subProperties array
        /// arises only when one is passed explicitly.
        /// </summary>
        public static void Bind(this Component parent, Component control, Type type, string property, params string[] subProperties) =>
            BindSupport.Bind(parent, control, type, property, subProperties);

        /// <summary>
        /// Here T is the parent's own type, inferred from parent, so the lambda names a member of
        /// the parent itself.
        /// </summary>
        public static void Bind<T>(this T parent, Component control, Expression<Func<T, object>> expression) where T : Component =>
            BindSupport.Bind(parent, control, expression);

        /// <summary>
        /// The Action form lets the lambda be a call to a void method, which cannot be written as a
        /// Func&lt;T, object&gt;.
        /// </summary>
        public static void Bind<T>(this T parent, Component control, Expression<Action<T>> expression) where T : Component =>
            BindSupport.Bind(parent, control, expression);

        /// <summary>
        /// Here T is the data type and must be given explicitly, as in Bind&lt;Soil&gt;(edit, s
        /// =&gt; s.Name), because parent is only a Component. bindingType defaults to
        /// BindingType.Value.
        /// </summary>
        public static void Bind<T>(this Component parent, Component control, Expression<Func<T, object>> expression, BindingType bindingType = BindingType.Value) =>
            BindSupport.Bind(parent, control, expression, bindingType);

        public static void Bind<T>(this Component parent, Component control, Expression<Action<T>> expression, BindingType bindingType = BindingType.Value) =>
            BindSupport.Bind(parent, control, expression, bindingType);

        public static void BindText(this Component parent, Component textControl, string resourceId) =>
            BindSupport.BindText(parent, textControl, resourceId);

        public static void BindTextAndValue(this Component parent, Component textControl, Component valueControl, Type type, string property) =>
            BindSupport.BindTextAndValue(parent, textControl, valueControl, type, property);

        /// <summary>
        /// As with Bind&lt;T&gt;, T is the data type and must be given explicitly. One expression
        /// binds both the text control and the value control.
        /// </summary>
        public static void BindTextAndValue<T>(this Component parent, Component textControl, Component valueControl, Expression<Func<T, object>> expression) =>
            BindSupport.BindTextAndValue(parent, textControl, valueControl, expression);

        public static void BindTextValueAndUnit(this Component parent, Component textControl, Component valueControl, Type type, string property) =>
            BindSupport.BindTextValueAndUnit(parent, textControl, valueControl, type, property);

        public static void BindTextValueAndUnit<T>(this Component parent, Component textControl, Component valueControl, Expression<Func<T, object>> expression) =>
            BindSupport.BindTextValueAndUnit(parent, textControl, valueControl, expression);
    }
}
