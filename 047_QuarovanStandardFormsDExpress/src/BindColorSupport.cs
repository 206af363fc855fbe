using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Static helper that colours bound controls by validation state (error, then warning) and by
    /// the enabled or link state of the bound property.
    /// </summary>
    public static class BindColorSupport
    {
        private static readonly Color invalidForeColor = Color.Red;
        private static readonly Color warningForeColor = Color.DarkOrange;
        private static readonly Color normalForeColor = Color.Black;
        private static readonly Color normalBackColor = Color.Empty;
        private static readonly Color disabledForeColor = Color.FromArgb(255, 80, 80, 80);
        private static readonly Color disabledBackColor = Color.FromArgb(255, 233, 233, 233);
        private static readonly Color linkForeColor = Color.DodgerBlue;
        /// <summary>
        /// Bindings currently painted red or orange; kept so the next validation pass can reset the
        /// ones that are no longer flagged.
        /// </summary>
        private static readonly List<ComponentBinding> invalidControls = new List<ComponentBinding>();
        private static readonly List<ComponentBinding> warningControls = new List<ComponentBinding>();

        static BindColorSupport()
        {
            // Both events route to one handler, which only recolours when the sender is a list of
            // validation results.
            DataEventPublisher.PermanentPublisher.DataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.PermanentPublisher.Refresh += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Only the error list is emptied here; the warning list keeps its entries.
        /// </summary>
        public static void ClearCaches()
        {
            invalidControls.Clear();
        }

        /// <summary>
        ///     Sets the fore and back colors of a bound control, based on the validity
        ///     and the enabled state of the property it is bound to.
        /// </summary>
        /// <param name="control">the control, usually a form or a panel.</param>
        /// <param name="dataSource">the data source of the control, usually an observable object.</param>
        /// <param name="memberInfo">the memberinfo of the parent property it belongs to.</param>
        public static void SetControlColors(ComponentBinding control, object dataSource, BindPropertyInfo memberInfo)
        {
            // Error outranks warning, which outranks the enabled, disabled or link state.
            var foreColor = GetForeColor(control, dataSource, memberInfo);
            var backColor = GetBackColor(control, dataSource, memberInfo);
            control.SetControlColors(foreColor, backColor);
        }

        public static void SetBackColor(ComponentBinding control, BindPropertyInfo memberInfo,
                                        object dataSource, BindingType bindingType)
        {
            // Only controls bound to a value are recoloured; other bindings keep their current
            // background.
            if (BindSupport.IsValueBound(control))
            {
                SetBackgroundColor(control.Component, GetBackColor(control, dataSource, memberInfo));
            }
        }

        private static void SetBackgroundColor(Component component, Color color)
        {
            // Spatial editors are excluded and never get a background colour from here.
            if (component is Control control && !(component is SpatialEditor))
            {
                control.BackColor = color;
            }
        }

        /// <summary>
        /// Is the object valid with respect to the property?
        /// </summary>
        /// <remarks>
        /// Not thread-safe, so only use from within the main thread.
        /// </remarks>
        /// <param name="source">A reference to an object.</param>
        /// <param name="property">A property name of <paramref name="source"/>.</param>
        private static bool IsValid(object source, string property)
        {
            // The results are copied into a new list before they are scanned.
            var validationResults = new List<ValidationResult>(
                RealTimeBackgroundValidator.ValidationResults);
            return validationResults.All(t => IsValid(source, property, t));
        }

        /// <summary>
        /// Should a warning be reported for the object with respect to the property?
        /// </summary>
        /// <remarks>
        /// Not thread-safe, so only use from within the main thread.
        /// </remarks>
        /// <param name="source">A reference to an object.</param>
        /// <param name="property">A property name of <paramref name="source"/>.</param>
        private static bool HasNoWarning(object source, string property)
        {
            var validationResults = new List<ValidationResult>(
                RealTimeBackgroundValidator.ValidationResults);
            return validationResults.All(t => HasNoWarning(source, property, t));
        }

        /// <summary>
        /// Is the object valid with respect to the property using the provided validation result?
        /// </summary>
        /// <remarks>
        /// Not thread-safe, so only use from within the main thread.
        /// </remarks>
        /// <param name="source">A reference to an object.</param>
        /// <param name="property">A property name of <paramref name="source"/>.</param>
        /// <param name="result">The validation result.</param>
        private static bool IsValid(object source, string property, ValidationResult result)
        {
            // Results for other subjects, and results of other message types, never make the
            // property invalid; a null result counts as valid.
            if (result != null && result.Subject == source && result.MessageType == ValidationResultType.Error)
            {
                // Valid only when the property is absent from this error's invalid properties.
                return result.InvalidProperties.All(t => !t.Equals(property));
            }
            return true;
        }

        /// <summary>
        /// Should a warning be reported for the object with respect to the property using the provided validation result?
        /// </summary>
        /// <remarks>
        /// Not thread-safe, so only use from within the main thread.
        /// </remarks>
        /// <param name="source">A reference to an object.</param>
        /// <param name="property">A property name of <paramref name="source"/>.</param>
        /// <param name="result">The validation result.</param>
        private static bool HasNoWarning(object source, string property, ValidationResult result)
        {
            if (result != null && result.Subject == source && result.MessageType == ValidationResultType.Warning)
            {
                return result.InvalidProperties.All(t => !t.Equals(property));
            }
            return true;
        }

        internal static Color GetForeColor(ComponentBinding component, object dataSource, BindPropertyInfo memberInfo)
        {
            // Validity is checked on the direct parent object and its property name, not on the
            // data source itself.
            var isValid = IsValid(memberInfo.GetDirectParent(dataSource), memberInfo.GetDirectParentPropertyName());
            if (!isValid)
            {
                return invalidForeColor;
            }
            var hasNoWarning = HasNoWarning(memberInfo.GetDirectParent(dataSource), memberInfo.GetDirectParentPropertyName());
            if(!hasNoWarning)
            {
                return warningForeColor;
            }
            switch (GetControlState(component, dataSource, memberInfo))
            {
                case ControlState.LinkEnabled:
                    return linkForeColor;
                case ControlState.NormalDisabled:
                case ControlState.ButtonDisabled:
                    return disabledForeColor;
                // Unhandled states keep whatever colour the binding already reports.
                case ControlState.Unhandled:
                    return component.GetForeColor();
                default:
                    return normalForeColor;
            }
        }

        internal static Color GetBackColor(ComponentBinding component, object dataSource, BindPropertyInfo memberInfo)
        {
            // Transparent and Unhandled are settled before the appearance check, so an IAppearance
            // source cannot override them.
            var controlState = GetControlState(component, dataSource, memberInfo);
            switch (controlState)
            {
                case ControlState.Transparent:
                    return Color.Transparent;
                case ControlState.Unhandled:
                    return component.GetBackColor();
            }
            // A source that supplies its own appearance decides the background for every other
            // state, including disabled ones.
            if (dataSource is IAppearance appearance)
            {
                return appearance.GetBackgroundColor(memberInfo.Name);
            }
            switch (controlState)
            {
                case ControlState.NormalDisabled:
                case ControlState.LinkDisabled:
                case ControlState.ButtonDisabled:
                    return disabledBackColor;
                default:
                    return normalBackColor;
            }
        }

        private static ControlState GetControlState(ComponentBinding componentBinding, object dataSource,
                                                     BindPropertyInfo propertyInfo)
        {
            var enabled = propertyInfo.IsEnabled(dataSource);
            // With no binding, the state falls back to plain Normal or NormalDisabled from the
            // property's enabled flag.
            return componentBinding != null ? componentBinding.GetControlState(enabled) : (enabled ? ControlState.Normal : ControlState.NormalDisabled);
        }

        private static void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Calls from other threads are marshalled to the UI thread through the invoke control;
            // if that control is disposed the event is dropped.
            if (BindSupport.InvokeControl != null && BindSupport.InvokeControl.InvokeRequired)
            {
                DataEventPublisherEventDelegate dataEvents = DataEventPublisher_OnDataListModified;
                if (!BindSupport.InvokeControl.IsDisposed)
                {
                    BindSupport.InvokeControl.Invoke(dataEvents, new[] {sender, e});
                }
            }
            else
            {
                var validationResultList = typeof(ValidationResult);
                // Only lists whose element type is assignable to ValidationResult trigger a
                // recolour.
                if (sender is System.Collections.IList &&
                    validationResultList.IsAssignableFrom(TypeSupport.GetGenericType(sender.GetType())))
                {
                    UpdateValidity();
                }
            }
        }

        /// <summary>
        /// Rebuilds the error and warning lists from the current results, repaints those controls,
        /// then resets the ones that are no longer flagged.
        /// </summary>
        private static void UpdateValidity()
        {
            // Snapshot of the previous error and warning bindings; any binding still flagged is
            // taken out below, so what remains needs resetting.
            var previousInvalids = new List<ComponentBinding>();
            previousInvalids.AddRange(invalidControls);
            previousInvalids.AddRange(warningControls);

            invalidControls.Clear();
            warningControls.Clear();

            foreach (var validationResult in RealTimeBackgroundValidator.ValidationResults)
            {
                foreach (var invalid in validationResult.InvalidProperties)
                {
                    foreach (var component in BindSupport.GetComponents())
                    {
                        if (component != null && BindSupport.IsBound(component, invalid, validationResult.Subject))
                        {
                            if (validationResult.MessageType == ValidationResultType.Error)
                            {
                                invalidControls.Add(component);
                                // An error replaces an earlier warning for the same binding.
                                warningControls.RemoveAll(c => c.Equals(component));
                            }
                            else if (validationResult.MessageType == ValidationResultType.Warning)
                            {
                                // A warning never downgrades a binding that already has an error.
                                if (!invalidControls.Contains(component))
                                {
                                    warningControls.Add(component);
                                }
                            }
                            // RemoveAll drops every occurrence, so a binding added twice to
                            // the snapshot leaves it entirely.
                            previousInvalids.RemoveAll(c => c.Equals(component));
                        }
                    }
                }
            }

            foreach (var component in invalidControls)
            {
                if (BindSupport.IsValueBound(component))
                {
                    component.SetForegroundColor(invalidForeColor);
                    component.Invalidate();
                }
            }
            foreach (var component in warningControls)
            {
                if (BindSupport.IsValueBound(component))
                {
                    component.SetForegroundColor(warningForeColor);
                    component.Invalidate();
                }
            }

            foreach (var component in previousInvalids)
            {
                // Reset uses plain black, not the state-based colour, and skips the value-bound
                // check.
                component.SetForegroundColor(Color.Black);
                component.Invalidate();
            }
        }
    }
}
