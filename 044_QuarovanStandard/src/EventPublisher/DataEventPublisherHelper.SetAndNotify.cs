using System;
using System.Linq.Expressions;
using System.Reflection;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Setters that publish a before and an after change of the property named by the lambda,
    /// without forcing the after change as SetAndNotify2 does.
    /// </summary>
    public static partial class DataEventPublisherHelper
    {
        public static void SetAndNotify<TClass, TVariable>(this TClass instance, out TVariable variable, TVariable value,
            Expression<Func<TClass, object>> expression, bool sendBeforeChangeEvent = true)
        {
            DataEventPublisher.SetValueAndNotifyChange(instance, out variable, value,
                StaticReflection.GetMemberName(instance, expression), sendBeforeChangeEvent, true, false);
        }

        /// <summary>
        /// A cascading change also announces the whole object as changed after the property.
        /// </summary>
        public static void SetAndNotify<TClass, TVariable>(this TClass instance, out TVariable variable, TVariable value,
            Expression<Func<TClass, object>> expression, DataEventType eventType)
        {
            SetAndNotify(instance, out variable, value, expression);
            if (eventType == DataEventType.CascadingChange)
            {
                DataEventPublisher.AfterObjectChange(instance);
            }
        }

        public static void SetAndNotify<TClass, TVariable>(this TClass instance, Expression<Func<TClass, object>> expression,
            ref TVariable variable, TVariable value)
        {
            SetAndNotify(instance, out variable, value, expression);
        }

        public static void SetAndNotify<TClass, TVariable>(this TClass instance, Action<TVariable> setter, TVariable value,
            Expression<Func<TClass, object>> expression)
        {
            var memberName = StaticReflection.GetMemberName(instance, expression);
            DataEventPublisher.BeforeChange(instance, memberName);
            setter(value);
            DataEventPublisher.AfterChange(instance, memberName);
        }

        /// <summary>
        /// Sets the field that <paramref name="field"/> reads (e.g. () => upliftFactor) and
        /// publishes the change of the property that <paramref name="property"/> reads.
        /// </summary>
        public static void SetAndNotify<TClass, TVariable>(this TClass instance, Expression<Func<TVariable>> field,
            TVariable value, Expression<Func<TVariable>> property)
        {
            var fieldExpression = (MemberExpression)field.Body;
            var owner = fieldExpression.Expression == null
                ? null
                : Expression.Lambda(fieldExpression.Expression).Compile().DynamicInvoke();
            var memberName = ((MemberExpression)property.Body).Member.Name;
            DataEventPublisher.BeforeChange(instance, memberName);
            ((FieldInfo)fieldExpression.Member).SetValue(owner, value);
            DataEventPublisher.AfterChange(instance, memberName);
        }
    }
}
