using System;
using System.Linq.Expressions;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Contains the DataEventPublisher helper functionality that can be used when modifying object properties
    /// </summary>
    public static partial class DataEventPublisherHelper
    {
        /// <summary>
        /// calls the DataEventPublisher.SetValueAndNotifyChange() method but provide method template
        /// <para>
        /// Sets the value of the field and notifies listeners of a change. 
        /// Notifies of the change before executing the setter and
        /// after executing the setter forcing reevaluation computations.
        /// </para>
        /// </summary>
        /// <typeparam name="TClass">the type of the class that contains the property</typeparam>
        /// <typeparam name="TVariable">the type of the property</typeparam>
        /// <param name="instance">the object from which we want to set the value of an attribute</param>
        /// <param name="variable">reference to an existing Class level variable</param>
        /// <param name="value">the value to be set</param>
        /// <param name="expression">
        ///     => instance.property
        /// <para>
        /// A lambda expression e.g: c => c.Document 
        /// </para>
        /// </param>
        /// <param name="sendBeforeChangeEvent">
        /// should the before change event be sent?
        /// </param>
        /// <param name="sendAfterChangeEvent">
        /// should the after change event be sent?
        /// </param>
        public static void SetAndNotify2<TClass, TVariable>(this TClass instance, out TVariable variable, TVariable value,
            Expression<Func<TClass, object>> expression, bool sendBeforeChangeEvent = true,
            bool sendAfterChangeEvent = true)
        {
                        // The member name is taken from the lambda, so renaming the property keeps
                        // the notification in step without editing a string. The after-change
                        // event is always forced here, even when the value did not change, so
                        // dependent computations are re-run on every call.
                        DataEventPublisher.SetValueAndNotifyChange(instance, out variable, value,
                StaticReflection.GetMemberName(instance, expression), sendBeforeChangeEvent,
                sendAfterChangeEvent, forceAfterChangeEvent: true);   
        }
    }
}
