/*
 * Links the selection of a source component to target components. Each target has at most one
 * preferred selector binding, and only that binding's selection is pushed to the target,
 * optionally through a converter. BindSelection registers the links and claims the preferred slot;
 * RegisterSelectionAssignment later pushes the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class BindSelectionSupport
    {
        /// <summary>
        /// Keyed by target component; the value is the single source binding whose selection may be
        /// assigned to that target.
        /// </summary>
        private static readonly Dictionary<Component, ComponentBinding> preferredSelector =
            new Dictionary<Component, ComponentBinding>();

        public static void BindSelection(Component sourceComponent, Component targetComponent,
                                         IConverter converter = null)
        {
            foreach (var sourceBinding in GetBindingsForComponent(sourceComponent))
            {
                sourceBinding.RegisterSelectionAssignment(targetComponent, converter);
                // Only the first binding registered for a target becomes preferred; later
                // BindSelection calls keep it, and SetPreferredSelector is the way to replace it.
                if (!preferredSelector.ContainsKey(targetComponent))
                {
                    preferredSelector[targetComponent] = sourceBinding;
                }
            }
        }

        public static void BindSelection<T>(Component sourceComponent, Component targetComponent,
                                            Expression<Func<T, object>> expression)
        {
            // The expression only supplies a member name; together with typeof(T) it builds the
            // converter passed on to the plain overload.
            var propertyName = StaticReflection.GetMemberName(expression);
            IConverter converter = new PropertyConverter(typeof(T), propertyName);
            BindSelection(sourceComponent, targetComponent, converter);
        }

        internal static void RegisterSelectionAssignment(ComponentBinding binding,
                                                         List<Component> selectionComponents,
                                                         List<IConverter> converters, object selection)
        {
            // selectionComponents and converters are parallel lists: converters[i] belongs to
            // selectionComponents[i], and a null entry passes the selection through unchanged.
            for (var i = 0; i < selectionComponents.Count; i++)
            {
                if (IsPreferredSelector(selectionComponents[i], binding))
                {
                    var convertedSelection = selection;
                    if (converters[i] != null)
                    {
                        convertedSelection = converters[i].Convert(selection);
                    }
                    // The binding is recorded as the assigner before the value is assigned to the
                    // target.
                    BindSupport.SetAssignedBy(selectionComponents[i], binding);
                    BindSupport.Assign(selectionComponents[i], convertedSelection);
                }
            }
        }

        internal static void SetPreferredSelector(Component targetComponent, ComponentBinding binding)
        {
            preferredSelector[targetComponent] = binding;
        }

        internal static bool IsPreferredSelector(Component targetComponent, ComponentBinding binding)
        {
            return preferredSelector.ContainsKey(targetComponent) && (preferredSelector[targetComponent] == binding);
        }

        internal static bool IsPreferredSelectorVisible(Component targetComponent)
        {
            // False when the target has no preferred selector, or when that selector's component
            // is not a Control.
            return preferredSelector.ContainsKey(targetComponent) &&
                   (preferredSelector[targetComponent].Component is Control) &&
                   ((Control)preferredSelector[targetComponent].Component).Visible;
        }

        private static IEnumerable<ComponentBinding> GetBindingsForComponent(Component sourceComponent)
        {
            var collection = BindSupport.GetBindableChildComponents(sourceComponent);
            // If the component has bindable children, only their bindings are used and the
            // component's own binding is not consulted, even when no child has a binding.
            if (collection.Any())
            {
                return collection.Select(BindSupport.FindBindingForControl).Where(b => b != null);
            }

            var sourceBinding = BindSupport.FindBindingForControl(sourceComponent) ??
                                BindingRegistration.GetBinding(sourceComponent);

            return sourceBinding == null ? new ComponentBinding[0] : new[] {sourceBinding};
        }
    }
}
