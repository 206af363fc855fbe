/*
 * Connects WinForms and DevExpress controls to properties of data objects and keeps the two in
 * step. The Bind overloads turn a property, given by expression or by name, into a
 * BindPropertyInfo. They register each control's ComponentBinding in dictionaries keyed by that
 * binding and hook its change, leave and action events. Assign stores a parent's data object and
 * pushes values, visibility, enabled state and colours into every binding under that parent
 * through UpdateControl. Edits travel back through UpdateSource, which converts the control value
 * and writes it inside an undo action, and DataEventPublisher notices flow in to refresh controls.
 * A counted Loading flag blocks write-back while controls are being filled, and a 500 ms Forms
 * timer batches delayed edits and change notices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Attribute;
using Quarovan.Standard.Forms.DExpress.ComponentWrappers;
using Quarovan.Standard.Forms.DExpress.Interfaces;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.State;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Columns;

using DelaySupport = Quarovan.Standard.Delayed;
using Impact = Quarovan.Standard.Impact;
using ToolTipVisibilityEventArgs = Quarovan.Standard.Forms.DExpress.ComponentWrappers.ToolTipVisibilityEventArgs;

namespace Quarovan.Standard.Forms.DExpress
{
    [PublisherPriority]
    public static class BindSupport
    {
        private const int CELL_WIDTH = 100;
        private const int CELL_HEIGHT = 25;
        private const int CELL_LEFTPADDING = 0;

        /// <summary>
        /// Colours chosen by GetForeColor, GetBackColor and UpdateValidity from validation results
        /// and ControlState. NormalBackColor is Color.Empty, so assigning it to a control's
        /// BackColor lets the control fall back to its ambient colour instead of a fixed one.
        /// </summary>
        public static readonly Color InvalidForeColor = Color.Red;
        public static readonly Color WarningForeColor = Color.Firebrick;
        public static readonly Color NormalForeColor = Color.Black;
        public static readonly Color NormalBackColor = Color.Empty;
        public static readonly Color DisabledForeColor = Color.FromArgb(255, 80, 80, 80);
        public static readonly Color DisabledBackColor = Color.FromArgb(255, 233, 233, 233);
        public static readonly Color LinkForeColor = Color.DodgerBlue;
        public static readonly Color UnspecifiedForeColor = Color.FromArgb(255, 0, 127, 0);
        public static readonly Color UnspecifiedBackColor = Color.FromArgb(255, 200, 255, 160);

        /// <summary>
        /// Passed unchanged to UndoRedoManager.Instance.BeginAction each time UpdateSource or
        /// ExecuteSource opens an undo action around a write or a method call.
        /// </summary>
        public static bool ForceBeginAction { get; set; } = true;

        /// <summary>
        /// When false, ShouldBeEnabled disables every bound control whose member reports
        /// Impact.ReadOnly. DisableAll and EnableAll flip it and then refresh all controls so the
        /// change shows at once.
        /// </summary>
        internal static bool enabledAll = true;
        /// <summary>
        /// Nesting depth behind Loading. A counter is used so nested refreshes do not clear the
        /// flag early. For example, Assign raises it to 1, and an Assign binding met inside
        /// DoUpdateControl raises it to 2 and then returns it to 1.
        /// </summary>
        private static int loadingCount;

        /// <summary>
        /// Central registry: each key is a ComponentBinding, because only the binding branch of the
        /// core Bind writes here, and FindBindingForControl casts every key to ComponentBinding.
        /// The value is the bound member. The other per-control dictionaries use the same keys.
        /// </summary>
        private static readonly Dictionary<Component, BindPropertyInfo> members = new Dictionary<Component, BindPropertyInfo>();
        /// <summary>
        /// Unit type taken from the member's UnitAttribute, or UnitType.None when the member has
        /// none. dataUnits gets an entry only when the attribute names a DataUnitType.
        /// TryConvert2Double reads both to turn typed numbers into the stored unit.
        /// </summary>
        private static readonly Dictionary<Component, UnitType> units = new Dictionary<Component, UnitType>();
        private static readonly Dictionary<Component, Enum> dataUnits = new Dictionary<Component, Enum>();
        /// <summary>
        /// Decides what UpdateControl writes into a control (label, unit, value, or only visibility
        /// or enabled state), and whether the control's edits and clicks write back at all.
        /// </summary>
        private static readonly Dictionary<Component, BindingType> bindingTypes = new Dictionary<Component, BindingType>();
        /// <summary>
        /// Keyed by the parent component, such as a form or panel, not by binding. A binding
        /// reaches its data object through dataSources[parents[binding]].
        /// </summary>
        private static readonly Dictionary<Component, object> dataSources = new Dictionary<Component, object>();
        /// <summary>
        /// Value a checked control writes to its property; ValidateValue turns an unchecked state
        /// into null. Bind only writes an entry for a non-null mapping, so an earlier mapping stays
        /// in place when a control is rebound without one.
        /// </summary>
        private static readonly Dictionary<Component, object> mappings = new Dictionary<Component, object>();
        /// <summary>
        /// Per data-object type cache of whether TrackChangesAttribute is defined. GetBackColor
        /// fills it lazily so the attribute lookup runs once per type.
        /// </summary>
        private static readonly Dictionary<Type, bool> isTrackChanges = new Dictionary<Type, bool>();
        /// <summary>
        /// One popup control per data type. Registering the same type again replaces the earlier
        /// control.
        /// </summary>
        private static readonly Dictionary<Type, Control> popupControls = new Dictionary<Type, Control>();
        /// <summary>
        /// In this class groupControls is read only by IsMethod, where a BarCheckItem found in it
        /// is treated as a value control and not as a method. ClearCaches empties all three group
        /// dictionaries.
        /// </summary>
        private static readonly Dictionary<Component, Component> groupControls = new Dictionary<Component, Component>();
        private static readonly Dictionary<Component, int> groupControlsIndex = new Dictionary<Component, int>();
        private static readonly Dictionary<Component, object> groupControlsObjects = new Dictionary<Component, object>();
        /// <summary>
        /// Senders of change notices queued while Delayed is set. Duplicates are kept.
        /// HandleDelayedObjects drains the queue on the next timer tick.
        /// </summary>
        private static readonly List<object> delayedObjects = new List<object>();
        /// <summary>
        /// Bindings whose edits have not yet been written back. AddDirtyControl keeps entries
        /// unique. The list is drained on Leave, on a timer tick for timer-handled bindings, and in
        /// full before ExecuteSource runs a method.
        /// </summary>
        private static readonly List<ComponentBinding> dirtyControls = new List<ComponentBinding>();
        /// <summary>
        /// Rebuilt by UpdateValidity from the validation results. A control flagged with an error
        /// is removed from warningControls, so an error always takes precedence over a warning.
        /// </summary>
        private static readonly List<Component> invalidControls = new List<Component>();
        private static readonly List<Component> warningControls = new List<Component>();
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread. Stopping and restarting it on each
        /// edit or queued notice makes the tick fire 500 ms after the last one, not after the
        /// first.
        /// </summary>
        private static readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Signature of the drain actions that HandleControls passes to Control.Invoke.
        /// </summary>
        private delegate void HandleControlsDelegate();

        /// <summary>
        /// Runs once before the class is first used. OnAfterChange and OnChanged share one handler,
        /// so both notices refresh controls in the same way.
        /// </summary>
        static BindSupport()
        {
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnChanged;
            DataEventPublisher.OnChanged += DataEventPublisher_OnChanged;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnRefreshView += DataEventPublisher_OnRefreshView;
            LocalizationManager.CultureChanged += LocalizationManager_CultureChanged;
            // Forms timer intervals are in milliseconds.
            timer.Interval = 500;
            timer.Tick += timer_Tick;
        }

        /// <summary>
        /// When true, BindSupport_ValueChanged writes a delayed-handling edit straight through
        /// UpdateSource instead of queueing it for the timer.
        /// </summary>
        public static bool BypassTimerForUnitTest { get; set; }

        /// <summary>
        /// When set, the change handlers and UpdateAll marshal onto this control's thread with a
        /// synchronous Invoke, and HandleControls runs its drains through it. When null, handlers
        /// run on the thread that raised the event.
        /// </summary>
        public static Control InvokeControl { get; set; }

        /// <summary>
        /// When true, change notices are queued and handled on the next tick, so a burst of changes
        /// to many objects costs one delayed refresh pass per queued sender.
        /// </summary>
        public static bool Delayed { get; set; }

        public static void RegisterPopupControl(Type type, Control control)
        {
            // The indexer adds a new entry or replaces an existing one, so the latest registration
            // wins.
            popupControls[type] = control;
        }

        /// <summary>
        /// Looks up the exact type only: a control registered for a base type is not found for a
        /// derived type. Returns null when nothing is registered.
        /// </summary>
        public static Control GetPopupControl(Type dataType)
        {
            if (!popupControls.ContainsKey(dataType))
            {
                return null;
            }
            return popupControls[dataType];
        }

        /// <summary>
        /// Refreshes the bindings whose parent is the given component, provided that component has
        /// a data object assigned. Loading stays raised during the loop, so values pushed into
        /// controls are not written back as edits.
        /// </summary>
        public static void Update(Component component)
        {
            Loading = true;
            var list = new List<Component>();
            foreach (Component control in members.Keys)
            {
                Component parent = parents[control];
                if (dataSources.ContainsKey(parent) && parent == component)
                {
                    if (!list.Contains(parent))
                    {
                        list.Add(parent);
                    }
                    UpdateControl(control, members[control], dataSources[component]);
                }
            }
            Loading = false;
        }

        /// <summary>
        /// Refreshes every bound control. A call from another thread is passed to InvokeControl and
        /// waits for it, and it is dropped when that control is already disposed. Bindings whose
        /// parent has no data object are skipped.
        /// </summary>
        public static void UpdateAll()
        {
            if (InvokeControl != null && InvokeControl.InvokeRequired)
            {
                var update = new EmptyDelegate(UpdateAll);
                if (!InvokeControl.IsDisposed)
                {
                    InvokeControl.Invoke(update);
                }
            }
            else
            {
                var timings = new Dictionary<Type, double>();
                Loading = true;
                var list = new List<Component>();
                // ToArray takes a snapshot, so the loop is not disturbed if the registry changes
                // while controls are updated.
                foreach (Component control in members.Keys.ToArray())
                {
                    Component parent = parents[control];
                    if (parent == null || !dataSources.ContainsKey(parent))
                    {
                        continue;
                    }

                    DateTime previous = DateTime.Now;
                    // Each parent is suspended once, on its first binding. Its layout is
                    // recalculated once in the ResumeLayout loop below instead of after every
                    // control.
                    if (!list.Contains(parent))
                    {
                        list.Add(parent);
                        var parentControl = parent as Control;
                        parentControl?.SuspendLayout();
                    }
                    UpdateControl(control, members[control], dataSources[parent]);
                    TimeSpan diff = DateTime.Now - previous;
                    // Elapsed times are summed per wrapped component type. For example, two
                    // TextEdits taking 3 ms and 5 ms give one console line, "TextEdit took 8 ms".
                    if (!timings.ContainsKey(((ComponentBinding)control).Component.GetType()))
                    {
                        timings[((ComponentBinding)control).Component.GetType()] = 0;
                    }
                    timings[((ComponentBinding)control).Component.GetType()] += diff.TotalMilliseconds;
                }

                foreach (Component control in list)
                {
                    var settings = control as Control;
                    settings?.ResumeLayout();
                }
                // Pending messages are pumped while Loading is still raised, so value-changed
                // events caused by the refresh reach CheckedUpdate and BindSupport_ValueChanged
                // and are ignored there.
                System.Windows.Forms.Application.DoEvents();
                Loading = false;
                foreach (Type t in timings.Keys)
                {
                    Console.WriteLine("UpdateControls: " + t.Name + " took " + timings[t].ToString() + " ms");
                }
            }
        }

        /// <summary>
        /// Walks up from the control to the nearest user control or form outside the
        /// Quarovan.Standard namespaces; returns null when the chain runs out.
        /// </summary>
        public static Control GetOwner(Component control)
        {
            Control result = null;
            if (control is Control curControl)
            {
                result = curControl;
                // Containers from the Quarovan.Standard namespaces are skipped, so the owner is
                // always a user's own form or control.
                while (!(result is UserControl) && !(result is Form) || result.GetType().Namespace.StartsWith("Quarovan.Standard"))
                {
                    // A grid control steps two levels up at once, skipping its immediate parent.
                    if (result is DevExpress.XtraGrid.GridControl)
                    {
                        result = result.Parent.Parent;
                    }
                    else
                    {
                        result = result.Parent;
                    }
                    if (result == null)
                    {
                        return null;
                    }
                }
            }
            else if (control is GridColumn col)
            {
                // Column, tool-strip, bar and bar-manager objects are not controls, so the search
                // restarts from the control or form that owns them. Any other non-control
                // component yields null.
                return GetOwner(col.View.GridControl);
            }
            else if (control is TreeListColumn column)
            {
                return GetOwner(column.TreeList);
            } 
            else if (control is ToolStripItem stripItem)
            {
                return GetOwner(stripItem.Owner);
            } 
            else if (control is BarSubItem barSubItem)
            {
                return GetOwner(barSubItem.Manager);
            } 
            else if (control is BarItem barItem)
            {
                return GetOwner(barItem.Manager);
            } 
            else if (control is BarManager barManager)
            {
                return GetOwner(barManager.Form);
            }
            return result;
        }

        public static void BindText(Component parent, Component textControl, string resourceId)
        {
            // Sets the caption or Text once from the translation for resourceId. Nothing is
            // registered, so a culture change does not refresh it;
            // LocalizationManager_CultureChanged only reaches bound controls. A component that is
            // not a bar item and not a Control throws InvalidCastException.
            if (textControl is BarSubItem subItem)
            {
                subItem.Caption = LocalizationManager.GetTranslatedText(parent, resourceId);
            }
            else if (textControl is BarButtonItem buttonItem)
            {
                buttonItem.Caption = LocalizationManager.GetTranslatedText(parent, resourceId);
                // A new SuperToolTip replaces any earlier one. It has the caption as title and the
                // text translated from resourceId followed by "Description" as body.
                buttonItem.SuperTip = new SuperToolTip();
                buttonItem.SuperTip.MaxWidth = 500;
                buttonItem.SuperTip.Items.AddTitle(buttonItem.Caption);
                buttonItem.SuperTip.Items.Add(LocalizationManager.GetTranslatedText(parent, resourceId + "Description"));
            }
            else
            {
                ((Control)textControl).Text = LocalizationManager.GetTranslatedText(parent, resourceId);
            }
        }

        public static void BindTextAndValue(Component parent, Component textControl, Component valueControl,
                                          Type dataObjectType, string dataObjectPropertyName)
        {
            // Both controls are registered under one property, with different binding types. The
            // same control is rejected because the registry holds only one binding type per key,
            // so the second call would replace the first.
            ThrowWhenControlsAreSame(textControl, valueControl);
            Bind(parent, valueControl, dataObjectType, dataObjectPropertyName);
            Bind(parent, textControl, dataObjectType, dataObjectPropertyName, BindingType.Label);
        }

        /// <summary>
        /// The dataObjectType argument is ignored; typeof(T) supplies the type.
        /// </summary>
        [Obsolete("BindTextAndValue<T>(Component, Component, Component, Type, Expression<Func<T, object>>) is deprecated, " +
                  "please use BindTextAndValue<T>(Component, Component, Component, Expression<Func<T, object>>) instead.")]
        public static void BindTextAndValue<T>(Component parent, Component textControl, 
            Component valueControl, Type dataObjectType, 
            Expression<Func<T, object>> expression)
        {
            string property = StaticReflection.GetMemberName(expression);
            BindTextAndValue(parent, textControl, valueControl, typeof(T), property);
        }

        public static void BindTextAndValue<T>(Component parent, Component textControl, 
                                               Component valueControl,
                                               Expression<Func<T, object>> expression)
        {
            string property = StaticReflection.GetMemberName(expression);
            BindTextAndValue(parent, textControl, valueControl, typeof(T), property);
        }

        /// <summary>
        /// As in the other obsolete overload, dataObjectType is ignored and typeof(T) is used.
        /// </summary>
        [Obsolete("BindTextAndValue<T>(Component, Component, Component, Type, Expression<Action<T>>) is deprecated, " +
                  "please use BindTextAndValue<T>(Component, Component, Component, Expression<Action<T>>) instead.")]
        public static void BindTextAndValue<T>(Component parent, Component textControl, 
                                               Component valueControl, Type dataObjectType,
                                               Expression<Action<T>> expression)
        {
            string property = StaticReflection.GetMemberName(expression);
            BindTextAndValue(parent, textControl, valueControl, typeof(T), property);
        }

        /// <summary>
        /// The text control shows the label followed by the unit. The value control gets a plain
        /// Value binding.
        /// </summary>
        public static void BindTextValueAndUnit<T>(Component parent, Component textControl, Component valueControl,
                                                 Expression<Func<T, object>> expression)
        {
            string property = StaticReflection.GetMemberName(expression);
            BindTextValueAndUnit(parent, textControl, valueControl, typeof(T), property);
        }

        /// <summary>
        /// The sub-expressions become sub-properties of the value binding only; the text binding
        /// gets none.
        /// </summary>
        public static void BindTextValueAndUnit<T>(Component parent, Component textControl, Component valueControl,
                                                Expression<Func<T, object>> expression,
                                                params Expression<Func<T, object>>[] subExpression)
        {
            string property = StaticReflection.GetMemberName(expression);
            string[] subproperty = subExpression.Select(StaticReflection.GetMemberName).ToArray();
            BindTextValueAndUnit(parent, textControl, valueControl, typeof(T), property, subproperty);
        }

        public static void BindTextValueAndUnit<T>(Component parent, Component textControl, Component valueControl,
                                                 Expression<Action<T>> expression)
        {
            string property = StaticReflection.GetMemberName(expression);
            BindTextValueAndUnit(parent, textControl, valueControl, typeof(T), property);
        }

        /// <summary>
        /// A single control shows both label and value for the property.
        /// </summary>
        public static void BindTextValueAndUnit(Component parent, Component textControl,
                                              Type dataObjectType, string dataObjectPropertyName)
        {
            Bind(parent, textControl, dataObjectType, dataObjectPropertyName, BindingType.LabelAndValue);
        }

        /// <summary>
        /// With a unit string, DoUpdateControl sets the text control to the label, a space and the
        /// unit; for example, "Length" with unit "mm" gives "Length mm". Without a unit it shows
        /// the label alone.
        /// </summary>
        public static void BindTextValueAndUnit(Component parent, Component textControl, Component valueControl,
                                              Type dataObjectType, string dataObjectPropertyName)
        {
            ThrowWhenControlsAreSame(textControl, valueControl);
            Bind(parent, valueControl, dataObjectType, dataObjectPropertyName);
            Bind(parent, textControl, dataObjectType, dataObjectPropertyName, BindingType.LabelAndUnit);
        }

        public static void BindTextValueAndUnit(Component parent, Component textControl, Component valueControl,
                                              Type dataObjectType, string dataObjectPropertyName, params string[] subProperties)
        {
            ThrowWhenControlsAreSame(textControl, valueControl);
            Bind(parent, valueControl, dataObjectType, dataObjectPropertyName, BindingType.Value, null, null, subProperties);
            Bind(parent, textControl, dataObjectType, dataObjectPropertyName, BindingType.LabelAndUnit);
        }

        /// <summary>
        /// Default form: a Value binding, which shows the value and writes edits back.
        /// </summary>
        public static void Bind<T>(Component parent, Component control, Expression<Func<T, object>> expression)
        {
            Bind(parent, control, typeof (T), StaticReflection.GetMemberName(expression));
        }

        public static void Bind<T>(Component parent, Component control, Expression<Action<T>> expression)
        {
            Bind(parent, control, typeof(T), StaticReflection.GetMemberName(expression));
        }

        public static void Bind<T>(Component parent, Component control, Expression<Func<T, object>> expression,
                                  BindingType bindingType)
        {
            Bind(parent, control, typeof(T), StaticReflection.GetMemberName(expression), bindingType);
        }

        public static void Bind<T>(Component parent, Component control, Expression<Func<T, object>> expression,
                                   BindingType bindingType, params string[] subProperties)
        {
            Bind(parent, control, typeof(T), StaticReflection.GetMemberName(expression), bindingType, null, null, subProperties);
        }

        public static void Bind<T>(Component parent, Component control, Expression<Func<T, object>> expression, 
                                   params string[] subProperties)
        {
            Bind(parent, control, typeof(T), StaticReflection.GetMemberName(expression), BindingType.Value, null, null, subProperties);
        }

        /// <summary>
        /// The sub-property expressions are taken on T2, the type the main expression returns, and
        /// are reduced to member names.
        /// </summary>
        public static void Bind<T1, T2>(Component parent, Component control, Expression<Func<T1, T2>> expression,
                                      params Expression<Func<T2, object>>[] subpropertyExpressions)
        {
            Bind(parent, control, typeof(T1), StaticReflection.GetMemberName(expression), BindingType.Value, null, null,
                 subpropertyExpressions.Select(StaticReflection.GetMemberName).ToArray());
        }

        public static void Bind<T>(Component parent, Component control, Expression<Action<T>> expression,
                                  BindingType bindingType)
        {
            Bind(parent, control, typeof(T), StaticReflection.GetMemberName(expression), bindingType);
        }

        /// <summary>
        /// A trueMapping turns the binding into LabelAndValue. A checked control then writes
        /// trueMapping to the property and an unchecked one writes null (see ValidateValue).
        /// </summary>
        public static void Bind<T>(Component parent, Component control, Expression<Action<T>> expression,
                                   object trueMapping)
        {
            Bind(parent, control, typeof(T), StaticReflection.GetMemberName(expression), BindingType.LabelAndValue, trueMapping, null);
        }

        public static void Bind<T>(Component parent, Component control, Expression<Func<T, object>> expression,
                                   object trueMapping)
        {
            Bind(parent, control, typeof (T), StaticReflection.GetMemberName(expression), BindingType.LabelAndValue, trueMapping, null);
        }

        public static void Bind(Component parent, Component control, Type type, string property)
        {
            Bind(parent, control, type, property, BindingType.Value, null, null);
        }

        /// <summary>
        /// A rootObjectType selects the three-argument ComponentBinding.Initialize overload in the
        /// core Bind.
        /// </summary>
        public static void Bind(Component parent, Component control, Type type, string property, Type rootObjectType)
        {
            Bind(parent, control, type, property, BindingType.Value, null, rootObjectType);
        }

        public static void BindProperties(Component parent, Component control, Type type, string property,
                                          BindingType bindingType, params string[] subProperties)
        {
            Bind(parent, control, type, property, bindingType, null, null, subProperties);
        }

        public static void Bind(Component parent, Component control, Type type, string property, 
                                params string[] subProperties)
        {
            Bind(parent, control, type, property, BindingType.Value, null, null, subProperties);
        }

        /// <summary>
        /// Binds a collection property. The sub-properties name members of the element type U, for
        /// example the columns a list or grid should show.
        /// </summary>
        public static void Bind<T, U>(Component parent, Component control,
                                      Expression<Func<T, IEnumerable<U>>> property,
                                      params Expression<Func<U, object>>[] subProperties)
        {
            string theProperty = StaticReflection.GetMemberName(property);
            string[] theSubProperties = subProperties.Select(StaticReflection.GetMemberName).ToArray();

            Bind(parent, control, typeof(T), theProperty, theSubProperties);
        }
        
        /// <summary>
        /// Binds two controls as Value bindings to one property. Unlike BindTextAndValue, the two
        /// controls are not checked for being the same.
        /// </summary>
        public static void Bind2<T>(Component parent, Component control1, Component control2, Expression<Action<T>> expression)
        {
            var property = StaticReflection.GetMemberName(expression);
            Bind2(parent, control1, control2, typeof(T), property);
        }
        
        public static void Bind2(Component parent, Component control1, Component control2, Type type, string property, 
                                params string[] subProperties)
        {
            Bind(parent, control1, type, property, BindingType.Value, null, null, subProperties);
            Bind(parent, control2, type, property, BindingType.Value, null, null, subProperties);
        }

        public static void Bind(Component parent, Component control, Type type, string property, BindingType bindingType)
        {
            Bind(parent, control, type, property, bindingType, null, null);
        }

        public static void Bind(Component parent, Component control, BindPropertyInfo propertyInfo, BindingType bindingType)
        {
            Bind(parent, control, propertyInfo, bindingType, null, null);
        }

        public static void Bind(Component parent, Component control, Type type, string property, object trueMapping)
        {
            Bind(parent, control, type, property, BindingType.LabelAndValue, trueMapping, null);
        }

        /// <summary>
        /// For a binding, this unhooks its events and tooltip handlers, removes it from every
        /// per-binding registry and the dirty list, and disposes it. dataSources is keyed by parent
        /// and is left alone. For a plain control, its binding is found by wrapped-component
        /// reference and then its bindable children are unbound as well. A control with no binding
        /// is left as it is, children included.
        /// </summary>
        public static void Unbind(Component control)
        {
            if (control is ComponentBinding binding)
            {
                binding.ValueChanged -= BindSupport_ValueChanged;
                binding.Leave -= BindSupport_Leave;
                binding.ActionPerformed -= BindSupport_Click;
                TearDownToolTipNotification(binding);
                members.Remove(binding);
                parents.Remove(binding);
                bindingTypes.Remove(control);
                mappings.Remove(control);
                units.Remove(control);
                dataUnits.Remove(control);
                dirtyControls.Remove(binding);
                binding.Dispose();
            }
            else
            {
                ComponentBinding componentBinding = FindBindingForControl(control);
                if (componentBinding != null)
                {
                    Unbind(componentBinding);

                    foreach (var childComponent in GetBindableChildComponents(control))
                    {
                        Unbind(childComponent);
                    }
                }
            }
        }

        public static void BindSelection(Component sourceComponent, Component targetComponent)
        {
            // Each binding reached from the source registers the target for selection assignment.
            // What that does is up to ComponentBinding.RegisterSelectionAssignment.
            foreach (var componentBinding in GetBindingsForComponent(sourceComponent))
            {
                componentBinding.RegisterSelectionAssignment(targetComponent);
            }
        }

        /// <summary>
        /// True only for keys of members, which are ComponentBindings. A plain control bound
        /// through its wrapper returns false here.
        /// </summary>
        public static bool IsBound(Component component)
        {
            return members.ContainsKey(component);
        }

        /// <summary>
        /// Stores the object for the parent, then refreshes every binding under that parent while
        /// Loading is raised. The try/finally keeps the loading count balanced even when a refresh
        /// throws.
        /// </summary>
        public static void Assign(Component parent, object dataSource)
        {
            dataSources[parent] = dataSource;
            Loading = true;
            try
            {
                var settings = parent as Control;
                // A form is shown by Show or ShowDialog, not by assigning its data source.
                if (settings != null && !(settings is Form))
                {
                    settings.Visible = dataSource != null;
                }
                // ToArray snapshots the matching bindings before the loop runs.
                foreach (Component control in parents.Keys.Where(control => parents[control] == parent).ToArray())
                {
                    UpdateControl(control, members[control], dataSource);
                }
                FormsSupport.UpdateDirtyControls();
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Accepts a parent or a binding. A binding without its own entry is resolved to its
        /// parent's object through the parents map. Returns null when neither has one.
        /// </summary>
        public static object GetAssignedObject(Component component)
        {
            if (!dataSources.ContainsKey(component) && parents.ContainsKey(component))
            {
                component = parents[component];
            }

            if (!dataSources.ContainsKey(component))
            {
                return null;
            }

            return dataSources[component];
        }

        public static PropertyInfo[] GetPropertiesSortedByPropertyOrderAttribute(Type type)
        {
            // Ordered by CompareMembersByPropertyOrder: by context or attribute rank when both
            // properties have one, otherwise by name.
            var properties = new List<PropertyInfo>(GetProperties(type));
            properties.Sort(CompareMembersByPropertyOrder);
            return properties.ToArray();
        }

        /// <summary>
        /// Each true must be paired with a false, normally in a finally block. Setting false more
        /// often than true throws StateException, and the getter stays true until every nested
        /// raise is undone.
        /// </summary>
        internal static bool Loading
        {
            get { return loadingCount > 0; }
            set
            {
                if (value)
                {
                    loadingCount++;
                }
                else
                {
                    if (loadingCount == 0)
                    {
                        throw new StateException("cannot set loading to false without setting it to true first");
                    }
                    loadingCount--;
                }
            }
        }

        public static MethodInfo[] GetActionsSortedByPropertyOrderAttribute(Type type)
        {
            // Actions are public instance methods with no parameters that return void and are not
            // special names, so property accessors and event accessors are left out.
            var actions = new List<MethodInfo>(GetActions(type));
            actions.Sort(CompareMembersByPropertyOrder);
            return actions.ToArray();
        }

        /// <summary>
        /// Maps every public instance property of the type, not only container properties, to the
        /// sorted public properties of that property's own type.
        /// </summary>
        public static Dictionary<PropertyInfo, PropertyInfo[]> GetContainedProperties(Type type)
        {
            var result = new Dictionary<PropertyInfo, PropertyInfo[]>();
            foreach (PropertyInfo containerProperty in GetProperties(type))
            {
                PropertyInfo[] containedProperties = GetPropertiesSortedByPropertyOrderAttribute(containerProperty.PropertyType);
                result.Add(containerProperty, containedProperties);
            }

            return result;
        }

        public static void DisableAll()
        {
            enabledAll = false;
            UpdateAll();
        }

        public static void EnableAll()
        {
            enabledAll = true;
            UpdateAll();
        }

        public static PropertyInfo GetPropertyInfo<TSource>(Expression<Func<TSource, object>> propertyLambda)
        {
            // A lambda that returns a value type, such as x => x.Count, is wrapped in a Convert
            // node, so the member is looked for in the unary operand as well. Methods, fields and
            // properties from unrelated types throw ArgumentException.
            Type type = typeof(TSource);
            var member = propertyLambda.Body as MemberExpression;
            if (member == null)
            {
                var unary = propertyLambda.Body as UnaryExpression;
                if (unary != null)
                {
                    member = unary.Operand as MemberExpression;
                }
            }

            if (member == null)
            {
                throw new ArgumentException(string.Format(
                    "Expression '{0}' refers to a method, not a property.",
                    propertyLambda));
            }

            var propInfo = member.Member as PropertyInfo;
            if (propInfo == null)
            {
                throw new ArgumentException(string.Format(
                    "Expression '{0}' refers to a field, not a property.",
                    propertyLambda));
            }

            // The property must belong to TSource or to a base class of it, judged by the type it
            // was reflected from.
            if (type != propInfo.ReflectedType &&
                !type.IsSubclassOf(propInfo.ReflectedType))
            {
                throw new ArgumentException(string.Format(
                    "Expresion '{0}' refers to a property that is not from type {1}.",
                    propertyLambda,
                    type));
            }

            return propInfo;
        }

        public static UnitType UnitForProperty<T>(Expression<Func<T, object>> expression)
        {
            return UnitForProperty(GetPropertyInfo(expression));
        }

        public static UnitType UnitForProperty(Type type, string property)
        {
            // Only a public property matched by exact name is found; a missing one throws
            // ArgumentException.
            PropertyInfo propertyInfo = type.GetProperty(property);
            if (propertyInfo == null)
            {
                throw new ArgumentException(string.Format("property \"{0}\" not found in type \"{1}\"", property, type.FullName));
            }

            return UnitForProperty(propertyInfo);
        }

        public static UnitType UnitForProperty(PropertyInfo propertyInfo)
        {

            // Inherited attributes count; the first UnitAttribute found is used. A property
            // without one reports UnitType.None.
            var unitAttribute = Attribute.GetCustomAttributes(propertyInfo, true).OfType<UnitAttribute>().FirstOrDefault();

            if (unitAttribute != null)
            {
                return unitAttribute.UnitType;
            }
            return UnitType.None;

        }
        /// <summary>
        /// Scans the bindings for the first one wrapping this control or its parent. It returns the
        /// HelpAttribute location of that member, then that of the member's declaring type, and
        /// otherwise the declaring type's name. With no matching binding it returns null.
        /// </summary>
        public static string GetHelpLocation(Control control)
        {
            foreach (Component c in members.Keys)
            {
                Control matchingControl = null;
                if (c is IGetBoundControl getBoundControl)
                {
                    matchingControl = getBoundControl.BoundControl;
                }
                else if (c is ComponentBinding componentBinding)
                {
                    matchingControl = componentBinding.Component as Control;
                }

                // Matching the parent as well lets an inner part of a composite editor find the
                // binding of the editor that holds it.
                if (matchingControl != control && matchingControl != control.Parent)
                {
                    continue;
                }

                var propertyInfo = members[c];
                var attribute = (HelpAttribute)propertyInfo.GetCustomAttribute(typeof(HelpAttribute), true);
                if (attribute != null)
                {
                    return attribute.HelpFileLocation;
                }

                Type declaringType = propertyInfo.DeclaringType;
                attribute = declaringType.GetAttribute<HelpAttribute>();

                return attribute != null ? attribute.HelpFileLocation : declaringType.Name;
            }
            return null;
        }

        /// <summary>
        /// Disposes every binding and empties the registries. The parent-keyed data objects and
        /// popup controls are cleared too, so all bindings must be made again afterwards.
        /// </summary>
        public static void ClearCaches()
        {
            foreach (Component control in members.Keys)
            {
                control.Dispose();
            }
            members.Clear();
            units.Clear();
            dataUnits.Clear();
            bindingTypes.Clear();
            dataSources.Clear();
            mappings.Clear();
            isTrackChanges.Clear();
            parents.Clear();
            popupControls.Clear();

            // group
            groupControls.Clear();
            groupControlsIndex.Clear();
            groupControlsObjects.Clear();

            // delayed
            delayedObjects.Clear();

            // other
            dirtyControls.Clear();

            invalidControls.Clear();
        }

        internal static void UpdateControl(Component control, BindPropertyInfo memberInfo, object dataSource)
        {
            // For a late-binding control, only the dirty flag is set; the actual refresh is left
            // to BindSupportLateBinding.
            if (BindSupportLateBinding.IsLateBinding(control))
            {
                BindSupportLateBinding.SetDirty(control, true);
                return;
            }

            // A Visible binding also needs a value: for example, a bool member that is false hides
            // its control even when the member itself is visible.
            bool isVisible = memberInfo.IsVisible(dataSource) && (bindingTypes[control] != BindingType.Visible || HasValue(dataSource, memberInfo));
            bool visibilityBefore = isVisible;
            // note that we only check if the value is visible
            // when the visibility has been set to true trough 
            // the normal information.
            // this fixes backwards compatibility that is wanted 
            // when in debug mode in contrast to the appconfig setting: even hidden 
            // values get visible.

            isVisible = isVisible || Environment.GetCommandLineArgs().Any(a => a.ToLower().Equals("-debug"));
            SetVisible(control, isVisible);

            if (visibilityBefore)
            {
                DoUpdateControl(control, memberInfo, dataSource);
                bool shouldBeEnabled = ShouldBeEnabled(dataSource, memberInfo, control);
                SetEnabled(control, shouldBeEnabled);
                if (!SwitchesOnly(bindingTypes[control]))
                {
                    // Visibility, Visible and ReadOnly bindings only switch their control, so
                    // colours are skipped for them.
                    SetControlColors((ComponentBinding)control, dataSource, memberInfo);
                }
            }
        }

        /// <summary>
        /// Precedence: error first, then warning, then the colour for the control state. Validation
        /// is checked on the direct parent object and its property name, so a path binding is
        /// judged on the object that owns its last step.
        /// </summary>
        internal static Color GetForeColor(ComponentBinding component, object dataSource, BindPropertyInfo memberInfo)
        {
            if (!IsValid(memberInfo.GetDirectParent(dataSource), memberInfo.GetDirectParentPropertyName()))
            {
                return InvalidForeColor;
            }
            if (!HasNoWarning(memberInfo.GetDirectParent(dataSource), memberInfo.GetDirectParentPropertyName()))
            {
                return WarningForeColor;
            }

            switch (GetControlState(component, dataSource, memberInfo))
            {
                case ControlState.LinkEnabled:
                    return LinkForeColor;
                case ControlState.UnspecifiedEnabled:
                    return UnspecifiedForeColor;
                case ControlState.NormalDisabled:
                case ControlState.ButtonDisabled:
                    return DisabledForeColor;
                case ControlState.Unhandled:
                    // Labels and track bars keep their own fore colour. A component that is not a
                    // BaseControl gets transparent.
                    if (component.Component is BaseControl control)
                        return control.ForeColor;
                    return Color.Transparent;
                default:
                    return NormalForeColor;
            }

        }

        /// <summary>
        /// Transparent and Unhandled states return before anything else. Next comes a
        /// tracked-changes colour, used when DataSourceManager is active, the data type carries
        /// TrackChangesAttribute and GetColor returns a colour. Otherwise the colour follows from
        /// the control state.
        /// </summary>
        internal static Color GetBackColor(ComponentBinding component, object dataSource, BindPropertyInfo memberInfo)
        {

            var controlState = GetControlState(component, dataSource, memberInfo);
            
            switch (controlState)
            {
                case ControlState.Transparent:
                    return Color.Transparent;

                case ControlState.Unhandled:
                    if (component.Component is BaseControl baseControl)
                        return baseControl.BackColor;
                    return Color.Transparent;
            }

            if (DataSourceManager.Active)
            {

                // get changes, evaluate the changes against the memberinfo to decide wether 
                // we need to update the color, else continue to old code
                if (!isTrackChanges.ContainsKey(dataSource.GetType()))
                {
                    isTrackChanges[dataSource.GetType()] =
                        Attribute.IsDefined(dataSource.GetType(), typeof(TrackChangesAttribute));
                }

                if (isTrackChanges[dataSource.GetType()])
                {
                    var memberInfoBackColor = DataSourceManager.GetColor(dataSource, memberInfo.Name);

                    // if the member info is 'dirty' return member infos color:
                    if (memberInfoBackColor != null)
                        return (Color)memberInfoBackColor;
                }
            }

            switch (controlState)
            {
                case ControlState.NormalDisabled:
                case ControlState.UnspecifiedDisabled:
                case ControlState.LinkDisabled:
                case ControlState.ButtonDisabled:
                    return DisabledBackColor;
                case ControlState.UnspecifiedEnabled:
                    return UnspecifiedBackColor;
                default:
                    return NormalBackColor;
            }

        }

        /// <summary>
        /// Builds the list of allowed values for a domain control. value is passed by ref because a
        /// matching enum value is swapped for its DisplayItem, so the selection compares equal to
        /// an entry. A path binding asks the direct parent object rather than the root.
        /// </summary>
        internal static ICollection GetDomain(object dataSource, BindPropertyInfo propertyInfo, ref object value)
        {
            ICollection domain = null;
            if (propertyInfo is PathPropertyInfo)
            {
                dataSource = propertyInfo.GetDirectParent(dataSource);
            }
            // give a domain, possibly these because it is an enumeration
            bool isEnum = propertyInfo.PropertyType.IsSubclassOf(typeof (Enum)) ||
                          propertyInfo.PropertyType.FullName == "System.Enum";

            if (dataSource is IDomain)
            {
                // A domain from the current context takes precedence. The data object's own domain
                // is used only when the context has none.
                if (Context.CurrentContext != null)
                {
                    domain = ((IDomain) Context.CurrentContext).GetDomain(propertyInfo.Name);
                }

                domain = domain ?? ((IDomain) dataSource).GetDomain(propertyInfo.GetDirectParentPropertyName());

                // A member that allows null input gets a leading empty entry, unless the domain
                // already holds a null. Enums get a bare null and other types get
                // DisplayItem(null).
                if (domain != null && propertyInfo.AllowNullInput())
                {
                    bool allreadyHasNullObject = false;
                    foreach (object entry in domain)
                    {
                        if (entry == null)
                        {
                            allreadyHasNullObject = true;
                            break;
                        }

                    }

                    if (!allreadyHasNullObject)
                    {
                        ArrayList newDomain = new ArrayList();
                        if (isEnum)
                        {
                            // no nullObject (won't work because compobobox value type is null)
                            newDomain.Add(null);
                        }
                        else
                        {
                            newDomain.Add(new DisplayItem(null));
                        }

                        newDomain.AddRange(domain);
                        domain = newDomain;
                        
                    }
                }

                //wrap domain objects into displayitems
                if (domain != null && isEnum)
                {
                    var temp = new List<DisplayItem>();
                    foreach (object element in domain)
                    {
                        Enum enumeration = (Enum) element;
                        var displayItem = new DisplayItem(enumeration);
                        temp.Add(displayItem);

                        // if value equals to wrap it also into a displayitem
                        if (value != null && value.Equals(enumeration))
                        {
                            value = displayItem;
                        }

                    }

                    domain = temp;
                }
            }

            // With no domain at all, an enum member offers every value of its type, each wrapped
            // in a DisplayItem. This fallback adds no empty entry, even when null input is
            // allowed.
            if (domain == null && isEnum)
            {
                domain = new List<DisplayItem>();
                foreach (Enum element in Enum.GetValues(propertyInfo.PropertyType))
                {
                    DisplayItem displayItem = new DisplayItem(element);
                    ((List<DisplayItem>)domain).Add(displayItem);

                    // if value equals to wrap it also into a displayitem
                    if (value != null && value.Equals(element))
                    {
                        value = displayItem;
                    }

                }
            }
            return domain;
        }

        /// <summary>
        /// Returns null when no true-mapping was registered for the binding.
        /// </summary>
        internal static object GetMapping(Component control)
        {
            if (!mappings.ContainsKey(control))
            {
                return null;
            }
            return mappings[control];
        }

        /// <summary>
        /// These three pass a null data object to the member and throw KeyNotFoundException for a
        /// component that is not a registered binding.
        /// </summary>
        internal static bool IsEnabled(Component control)
        {
            return members[control].IsEnabled(null);
        }

        internal static string GetFormat(Component control)
        {
            return members[control].GetFormat(null);
        }

        internal static Impact GetImpact(Component control)
        {
            return members[control].GetImpact(null);
        }

        /// <summary>
        /// Writes a control's value to its property. Method bindings and read-only members are
        /// skipped, and late-binding controls are only marked dirty. Otherwise the value is read,
        /// normalised by ValidateValue and written inside an undo action with delay support. A
        /// change is published only when SetValue reports a write.
        /// </summary>
        internal static void UpdateSource(Component control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            if (IsMethod(control))
            {
                return;
            }

            BindPropertyInfo memberInfo = members[control];
            if (!memberInfo.CanWrite)
            {
                return;
            }

            if (BindSupportLateBinding.IsLateBinding(control))
            {
                BindSupportLateBinding.SetDirty(control, true);
                return;
            }

            var dataSource = dataSources[parents[control]];
            Type targetType = memberInfo.PropertyType;
            // A Nullable target is reduced to its underlying type. For a double? property, a
            // cleared field therefore reaches ValidateValue with target double and is written as
            // NaN, not null.
            if (targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // after this nullables should be converted correctly
                targetType = GetGenericType(targetType);
            }

            object value = GetValueFromControl(control, targetType);

            value = ValidateValue(control, memberInfo, targetType, dataSource, value);

            try
            {
                UndoRedoManager.Instance.BeginAction(ForceBeginAction);
                DelaySupport.BeginDelay();

                if (SetValue(memberInfo, dataSource, value))
                {
                    DataEventPublisher.Changed(dataSource, memberInfo.Name);
                }
            }
            finally
            {
                DelaySupport.EndDelay();
                UndoRedoManager.Instance.EndAction();
            }
        }

        internal static object TryConvert2Double(Component control, BindPropertyInfo propertyInfo, object source, 
                                                 object value)
        {
            double tmp;
            if (value is string)
            {
                double? parseToDouble = TryParseDouble((string)value);
                if (!parseToDouble.HasValue)
                {
                    return value;
                }

                // Typed text is in the property's display unit, as numbers from the control are.
                tmp = UnitsManager.GetBaseValue(propertyInfo.GetUnit(source), parseToDouble.Value);
            }
            else
            {
                // try casting it to double
                try
                {
                    double userValue = Convert.ToDouble(value);
                    tmp = UnitsManager.GetBaseValue(propertyInfo.GetUnit(source), userValue);
                }
                catch (FormatException)
                {
                    return value;
                }
            }
            // check if there is a dataunit: do the conversion
            if (dataUnits.ContainsKey(control))
            {
                return UnitsManager.GetUserValue(units[control], dataUnits[control], tmp);
            }
            return tmp;
        }

        /// <summary>
        /// Checks a snapshot copy of the current results. With no results at all, the property
        /// counts as valid.
        /// </summary>
        internal static bool IsValid(object source, string property)
        {
            return new List<IValidationResult>(RealTimeBackgroundValidator.ValidationResults).All(
                t => IsValid(source, property, t));
        }

        internal static bool HasNoWarning(object source, string property)
        {
            return new List<IValidationResult>(RealTimeBackgroundValidator.ValidationResults).All(
                t => HasNoWarning(source, property, t));
        }

        /// <summary>
        /// A culture change refreshes every bound control, so labels, units and descriptions are
        /// fetched again in the new language.
        /// </summary>
        private static void LocalizationManager_CultureChanged(object sender, EventArgs e)
        {
            UpdateAll();
        }

        private static void DataEventPublisher_OnRefreshView(object sender, PublishEventArgs e)
        {
            UpdateAll();
        }

        /// <summary>
        /// Parses with the current thread culture: "1,5" is one and a half under a comma-decimal
        /// culture but not under an invariant one. Only a format error yields null.
        /// </summary>
        private static double? TryParseDouble(string text)
        {
            double tmp;
            try
            {
                tmp = Double.Parse(text, Thread.CurrentThread.CurrentCulture);
            }
            catch (FormatException)
            {
                return null;
            }
            return tmp;
        }

        /// <summary>
        /// Marshals to InvokeControl's thread when needed, and drops the notice when that control
        /// is disposed. While Delayed is set, senders are queued and the timer is restarted.
        /// handlingDelayedObjects lets the drain, which calls back into this handler, process its
        /// senders instead of queueing them again.
        /// </summary>
        private static void DataEventPublisher_OnChanged(object sender, PublishEventArgs e)
        {
            if (InvokeControl != null && InvokeControl.InvokeRequired)
            {
                var update = new DataEventPublisherEventDelegate(DataEventPublisher_OnChanged);
                if (!InvokeControl.IsDisposed)
                {
                    InvokeControl.Invoke(update, new[] {sender, e});
                }
            }
            else
            {
                if (Delayed && !handlingDelayedObjects)
                {
                    delayedObjects.Add(sender);
                    timer.Stop();
                    timer.Start();
                }
                else
                {
                    // Loading keeps values written into controls during the refresh from being
                    // sent back to the data object.
                    Loading = true;
                    try
                    {
                        HandleChangeForObject(sender);
                    } finally
                    {
                        Loading = false;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the bindings whose member path on their parent's object involves the changed
        /// object (BindPropertyInfo.Contains). It suspends each affected parent's layout once,
        /// refreshes those bindings, and then resumes layout.
        /// </summary>
        private static void HandleChangeForObject(object source)
        {
            var changedControls = new List<Component>();
            foreach (Component control in members.Keys.ToArray())
            {
                Component parent = parents[control];
                BindPropertyInfo memberInfo = members[control];
                if (parent != null && dataSources.ContainsKey(parent) && memberInfo.Contains(dataSources[parent], source))
                {
                    if (!changedControls.Contains(control))
                    {
                        changedControls.Add(control);
                    }
                }
            }

            // Distinct, so a parent that holds several affected bindings is suspended and resumed
            // only once.
            var changedParents = changedControls.Select(uc => parents[uc]).Distinct().ToList();

            foreach (var p in changedParents.OfType<Control>())
            {
                p.SuspendLayout();
            }

            foreach (Component control in changedControls)
            {
                UpdateControl(control, members[control], dataSources[parents[control]]);
            }

            foreach (var p in changedParents.OfType<Control>())
            {
                p.ResumeLayout();
            }
        }

        private static void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (InvokeControl != null && InvokeControl.InvokeRequired)
            {
                var update = new DataEventPublisherEventDelegate(DataEventPublisher_OnDataListModified);
                if (!InvokeControl.IsDisposed)
                {
                    InvokeControl.Invoke(update, new[] { sender, e });
                }
            }
            else
            {
                var list = sender as IList;
                // Only a list whose element type, found through its generic arguments or its base
                // classes, is a validation result triggers a recolouring. Other list changes are
                // ignored here.
                if (list != null && typeof(IValidationResult).IsAssignableFrom(GetGenericType(sender.GetType())))
                {
                    UpdateValidity();
                }
            }
        }

        private static void ThrowWhenControlsAreSame(Component textControl, Component valueControl)
        {
            if (textControl == valueControl)
            {
                throw new ArgumentException("Not allowed to bind the same control twice");
            }
        }

        /// <summary>
        /// Resolves the member by name and throws a plain Exception when the type has no such
        /// member, before anything is registered.
        /// </summary>
        private static void Bind(Component parent, Component control, Type type, string property, BindingType bindingType, object trueMapping, Type rootObjectType, params string[] subProperties)
        {
            BindPropertyInfo memberInfo = PropertyInfoSupport.GetPropertyInfo(type, property);
            if (memberInfo == null)
            {
                throw new Exception(string.Format("Property {0} does not exist in {1}", property, type.FullName));
            }

            Bind(parent, control, memberInfo, bindingType, trueMapping, rootObjectType, subProperties);
        }

        /// <summary>
        /// For a binding, this registers the member, parent, type, mapping and unit, initialises
        /// the binding and hooks its events. Any other component is wrapped by
        /// BindingRegistration.GetBinding and bound through that wrapper with tooltip tracking.
        /// Each of its bindable children is then bound to the same member.
        /// </summary>
        private static void Bind(Component parent, Component control, BindPropertyInfo memberInfo, BindingType bindingType,
                                 object trueMapping, Type rootObjectType, params string[] subProperties)
        {
            if (control is ComponentBinding component)
            {
                members[control] = memberInfo;
                // A null parent keeps any parent recorded earlier for this binding.
                if (parent != null)
                {
                    parents[control] = parent;
                }
                bindingTypes[control] = bindingType;
                if (trueMapping != null)
                {
                    mappings[control] = trueMapping;
                }
                units[control] = UnitType.None;

                // Every UnitAttribute is applied in turn, so with several the last one decides the
                // unit. Each unit type is also reported to UnitsManager.UseUnitType.
                foreach (var attribute in Attribute.GetCustomAttributes(memberInfo, true))
                {
                    if (attribute is UnitAttribute unitAttribute)
                    {
                        units[control] = unitAttribute.UnitType;
                        if (unitAttribute.DataUnitType != null)
                        {
                            dataUnits[control] = unitAttribute.DataUnitType;
                        }
                        UnitsManager.UseUnitType(unitAttribute.UnitType);
                    }
                }
                if (rootObjectType != null)
                {
                    component.Initialize(memberInfo, rootObjectType, subProperties);
                }
                else
                {
                    component.Initialize(memberInfo, subProperties);
                }
                component.SetTrueMapping(trueMapping);
                component.ValueChanged += BindSupport_ValueChanged;
                component.Leave += BindSupport_Leave;
                component.ActionPerformed += BindSupport_Click;
            }
            else
            {
                {
                    component = BindingRegistration.GetBinding(control);
                    Bind(parent, component, memberInfo, bindingType, trueMapping, rootObjectType, subProperties);
                    SetUpToolTipNotification(component);
                    foreach (var childComponent in GetBindableChildComponents(control))
                    {
                        Bind(parent, childComponent, memberInfo, bindingType, trueMapping, rootObjectType, subProperties);
                    }
                }
            }
        }

        /// <summary>
        /// A binding yields itself. A component with bindable children yields the bindings of those
        /// children. Anything else yields its registered binding or, failing that, one from
        /// BindingRegistration.GetBinding.
        /// </summary>
        private static IEnumerable<ComponentBinding> GetBindingsForComponent(Component sourceComponent)
        {
            if (!(sourceComponent is ComponentBinding sourceComponentBinding))
            {
                var childComponents = GetBindableChildComponents(sourceComponent);
                if (childComponents.Any())
                {
                    // A component with bindable children yields the bindings of its bound
                    // children; a child that is not bound yet is skipped.
                    return childComponents.Select(FindBindingForControl).Where(b => b != null);
                }

                sourceComponentBinding = FindBindingForControl(sourceComponent) 
                                      ?? BindingRegistration.GetBinding(sourceComponent);
            }

            return new[] {sourceComponentBinding};
        }

        /// <summary>
        /// The binding of a bound control: its property and binding type (null when unbound).
        /// </summary>
        internal static BindingInfo GetBindingInfo(Component control)
        {
            return members.TryGetValue(control, out var propertyInfo) && propertyInfo != null
                ? new BindingInfo { PropertyInfo = propertyInfo, BindingType = bindingTypes[control] }
                : null;
        }

        private static IEnumerable<Component> GetBindableChildComponents(Component control)
        {
            if (control is IHasBindableChildren hasBindableChildren)
            {
                return hasBindableChildren.GetChildComponents();
            }

            return Enumerable.Empty<Component>();
        }

        /// <summary>
        /// Linear scan of all bindings, comparing the wrapped component by reference, so the cost
        /// grows with the number of bound controls. Returns the first match or null.
        /// </summary>
        private static ComponentBinding FindBindingForControl(Component control)
        {
            return members.Keys.Cast<ComponentBinding>().FirstOrDefault(cb => cb.Component == control);
        }

        /// <summary>
        /// True for clickable components whose binding runs a method instead of storing a value:
        /// buttons, menu items, bar and nav bar items, and grid columns with a hyperlink editor.
        /// Sub-menus, bar check items held in groupControls, bar edit and static items, and
        /// check-style bar buttons count as value controls.
        /// </summary>
        private static bool IsMethod(Component control)
        {
            if (control is Button || control is ToolStripMenuItem
                || control is BarItem || control is DevExpress.XtraNavBar.NavBarItem
                || (control is GridColumn && ((GridColumn) control).ColumnEdit is RepositoryItemHyperLinkEdit)
                || control is SimpleButton)
            {
                if (!(control is BarSubItem) && !(control is BarCheckItem && groupControls.ContainsKey(control))
                    && !(control is BarEditItem) && !(control is BarStaticItem))
                {
                    if (!(control is BarButtonItem && ((BarButtonItem) control).ButtonStyle == BarButtonStyle.Check))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// When focus leaves a control with a pending edit, the edit is written at once. The
        /// control is removed from the dirty list first, so a later tick does not write it again.
        /// Late-binding controls are only marked dirty.
        /// </summary>
        private static void BindSupport_Leave(object sender, EventArgs e)
        {
            if (Loading || !dirtyControls.Contains((ComponentBinding)sender))
            {
                return;
            }
            dirtyControls.Remove((ComponentBinding)sender);

            if (!BindSupportLateBinding.SetDirtyIfUsingLateBinding((Component)sender, true))
            {
                UpdateSource((Component)sender);
            }
        }

        /// <summary>
        /// Immediate write-back unless controls are being filled or the control uses late binding.
        /// </summary>
        private static void CheckedUpdate(Component control)
        {
            if (Loading)
            {
                return;
            }

            if (BindSupportLateBinding.SetDirtyIfUsingLateBinding(control, true))
            {
                return;
            }

            UpdateSource(control);
        }

        /// <summary>
        /// Only Value and LabelAndValue bindings write back. A binding with HandleType.None writes
        /// on every change. Any other handling type is queued, and only the Timer type is flushed
        /// by the tick; the rest wait for Leave or for an action to run.
        /// </summary>
        private static void BindSupport_ValueChanged(object sender, EventArgs e)
        {
            var control = (ComponentBinding) sender;
            if (bindingTypes[control] == BindingType.LabelAndValue || bindingTypes[control] == BindingType.Value)
            {
                if (control.HandleDelayed == HandleType.None)
                {
                    CheckedUpdate(control);
                    return;
                }

                if (Loading)
                {
                    return;
                }

                if (BypassTimerForUnitTest)
                {
                    UpdateSource(control);
                }
                else
                {
                    AddDirtyControl(control);
                }
            }
        }

        /// <summary>
        /// Each edit restarts the timer. For example, keys typed 200 ms apart keep postponing the
        /// write, which happens 500 ms after the last key.
        /// </summary>
        private static void AddDirtyControl(ComponentBinding control)
        {
            if (!dirtyControls.Contains(control))
            {
                dirtyControls.Add(control);
            }

            timer.Stop();
            timer.Start();
        }
        
        /// <summary>
        /// The timer is not stopped here, so it keeps ticking. A tick with both queues empty
        /// returns at once from HandleControls.
        /// </summary>
        private static void timer_Tick(object sender, EventArgs e)
        {
            HandleControls(HandleTimerDirtyControls, dirtyControls);
            HandleControls(HandleDelayedObjects, delayedObjects);
        }

        /// <summary>
        /// Runs a drain through InvokeControl when one is available. Without it, the drain runs
        /// directly when there are no dirty controls. Otherwise it is invoked on the parent of the
        /// first dirty binding, which must then be a Control.
        /// </summary>
        private static void HandleControls(HandleControlsDelegate action, ICollection objects)
        {
            if (objects.Count <= 0)
            {
                return;
            }

            if (InvokeControl != null && !InvokeControl.IsDisposed)
            {
                InvokeControl.Invoke(action);
            }
            else if (dirtyControls.Count == 0)
            {
                // The Forms timer ticks on the UI thread, so with no dirty control to invoke on
                // (only delayed notices queued) the action runs straight away.
                action();
            }
            else
            {
                var control = parents[ dirtyControls[0] ];
                ((Control)control).Invoke(action);
            }
        }

        /// <summary>
        /// Flushes every pending edit whatever its handling type, so a method about to run sees the
        /// latest values. Each binding is removed before it is written, which prevents a second
        /// write from a Leave raised meanwhile.
        /// </summary>
        private static void HandleDirtyControls()
        {
            foreach (ComponentBinding componentBinding in dirtyControls.ToArray())
            {
                dirtyControls.Remove(componentBinding);
                UpdateSource(componentBinding);
            }
        }

        /// <summary>
        /// Flushes only timer-handled bindings; bindings with other handling types stay dirty.
        /// </summary>
        private static void HandleTimerDirtyControls()
        {
            foreach (ComponentBinding componentBinding in dirtyControls.ToArray()) 
            {
                if (componentBinding.HandleDelayed == HandleType.Timer)
                {
                    dirtyControls.Remove(componentBinding);
                    UpdateSource(componentBinding);
                }
            }
        }

        /// <summary>
        /// The queue is copied and cleared first, so senders added during the drain wait for the
        /// next tick. A sender queued twice is refreshed twice.
        /// </summary>
        private static void HandleDelayedObjects()
        {
            object[] objects = delayedObjects.ToArray();
            delayedObjects.Clear();
            handlingDelayedObjects = true;
            foreach (object o in objects)
            {
                DataEventPublisher_OnChanged(o, null);
            }
            handlingDelayedObjects = false;
        }

        /// <summary>
        /// Only Value and LabelAndValue bindings run their member when clicked.
        /// </summary>
        private static void BindSupport_Click(object sender, EventArgs e)
        {
            var control = sender as ComponentBinding;
            if (bindingTypes[control] == BindingType.LabelAndValue || bindingTypes[control] == BindingType.Value)
            {
                ExecuteSource((Component)sender);
            }
        }

        /// <summary>
        /// Visibility is applied to the binding, to its wrapped control, and to the component
        /// itself when it is a Control.
        /// </summary>
        private static void SetVisible(Component component, bool visible)
        {
            var control = component as Control;
            if (component is ComponentBinding cb)
            {
                cb.SetVisible(visible);

                if (cb.Component is Control componentControl)
                {
                    FormsSupport.SetVisible(componentControl, visible);
                }
            }
            if (control != null)
            {
                FormsSupport.SetVisible(control, visible);
            }
        }

        /// <summary>
        /// Components that are not bindings are ignored by this helper and by SetText and
        /// SetDescription.
        /// </summary>
        private static void SetEnabled(Component component, bool enabled)
        {
            if (component is ComponentBinding cb)
            {
                cb.SetEnabled(enabled);
            }
        }

        private static void SetText(Component component, string text)
        {
            if (component is ComponentBinding)
            {
                ((ComponentBinding)component).SetLabel(text);
            }
        }

        private static void SetDescription(Component component, string text)
        {
            if (component is ComponentBinding)
            {
                ((ComponentBinding) component).SetDescription(text);
            }
        }

        /// <summary>
        /// For a binding, the wrapped control is coloured, not the binding. A component with no
        /// underlying Control is left as it is.
        /// </summary>
        private static void SetBackgroundColor(Component component, Color color)
        {
            var compBinding = component as ComponentBinding;
            Control control = component as Control;
            if (compBinding != null)
            {
                control = compBinding.Component as Control;
            }
            if (control != null)
            {
                control.BackColor = color;
            }
        }

        /// <summary>
        /// Enabled needs the member to be enabled and not blocked by DisableAll with a ReadOnly
        /// impact. A ReadOnly binding also needs a value: for example, a bool member that is false
        /// disables its control and true enables it.
        /// </summary>
        private static bool ShouldBeEnabled(object dataSource, BindPropertyInfo memberInfo, Component control)
        {
            bool propertyInfoIsEnabled = memberInfo.IsEnabled(dataSource);
            // when disabled all disable all is not enabled

            bool dataSourceDisabled = !enabledAll && memberInfo.GetImpact(dataSource) == Impact.ReadOnly;
            bool result = propertyInfoIsEnabled && !dataSourceDisabled && (bindingTypes[control] != BindingType.ReadOnly || HasValue(dataSource, memberInfo));
            return result;
        }

        /// <summary>
        /// What Visible and ReadOnly bindings follow besides the member: a value that is null or
        /// false hides the control or makes it read-only.
        /// </summary>
        private static bool HasValue(object dataSource, BindPropertyInfo memberInfo)
        {
            // Only null and boolean false count as no value, so 0 and an empty string both count
            // as having one.
            object value = memberInfo.GetValue(dataSource, null);
            return value != null && !false.Equals(value);
        }

        /// <summary>
        /// Visibility, Visible and ReadOnly bindings only switch their control: they set no content
        /// and no colours.
        /// </summary>
        private static bool SwitchesOnly(BindingType type)
        {
            return type == BindingType.Visibility || type == BindingType.Visible || type == BindingType.ReadOnly;
        }

        /// <summary>
        /// Pushes content into one binding according to its type. An Assign binding assigns the
        /// member's value as the data object of its wrapped component, which then acts as a parent
        /// for its own bindings. Label and unit types set text, and value types set label, domain
        /// and value. The description is set at the end.
        /// </summary>
        private static void DoUpdateControl(Component control, BindPropertyInfo memberInfo, object dataSource)
        {
            BindingType type = bindingTypes[control];
            if (type == BindingType.Assign)
            {
                Assign(((ComponentBinding) control).Component, memberInfo.GetValue(dataSource, null));
                return;
            }
            if (type == BindingType.LabelAndValue || type == BindingType.Value)
            {
                SetBackgroundColor(control, GetBackColor((ComponentBinding) control, dataSource, memberInfo));
            }
            // A method member, unless bound for Visibility, is shown through its label and is
            // never read as a value.
            if (memberInfo.MemberType == MemberTypes.Method && type != BindingType.Visibility)
            {
                type = BindingType.Label;
            }

            if (SwitchesOnly(type))
            {
                return;
            }


            string label = memberInfo.GetLabel(dataSource);
            if (type == BindingType.Label || type == BindingType.LabelAndUnit || type == BindingType.Unit)
            {
                string unit = memberInfo.GetUnitString(dataSource);
                var hasUnit = !string.IsNullOrWhiteSpace(unit);

                switch (type)
                {
                    case BindingType.Label:
                        SetText(control, label);
                        break;
                    case BindingType.Unit:
                        SetText(control, unit);
                        break;
                    case BindingType.LabelAndUnit:
                        
                        // For example, label "Width" with unit "m" gives "Width m"; a blank unit
                        // leaves the label alone.
                        string newLabel = hasUnit ? label + " " + unit : label;

                        SetText(control, newLabel);

                        break;
                }
            }
            else
            {
                if (memberInfo.MemberType == MemberTypes.Method)
                {
                    return;
                }
                // When the member belongs to an object held in a container property, the value is
                // read from that object. If none is found, the update stops here and the
                // description is not set either.
                object source = ValidateSourceForContainerProperties(memberInfo, dataSource);
                if (source == null)
                {
                    return;
                }

                // while not validateable
                var componentBinding = control as ComponentBinding;
                var checkBox = control as CheckBoxBinding;
                if (checkBox != null && type != BindingType.Value)
                {
                    checkBox.SetLabel(label);
                }
                object value = memberInfo.GetUserValue(dataSource);
                if (componentBinding != null)
                {
                    // none binding:
                    if (type != BindingType.Value)
                    {
                        componentBinding.SetLabel(label);
                    }
                 
                    // The domain is set before the value, so a value replaced by its DisplayItem
                    // in GetDomain can be matched against the list.
                    if (componentBinding.HasDomain)
                    {
                        // note that value might be modified inside!!!!
                        ICollection domain = GetDomain(dataSource, memberInfo, ref value);
                        // domain always before setvalue
                        componentBinding.SetDomain(domain);
                    }
                    componentBinding.SetValue(value, source);
                }
            }

            string description = memberInfo.GetDescription(dataSource);
            // A description ending in the member's translation ID followed by "Description" is
            // cleared, so no key-like text is shown.
            if (description.EndsWith(memberInfo.GetTranslationID + "Description"))
            {
                description = "";
            }
            SetDescription(control, description);
        }

        /// <summary>
        /// Validates that the source object is of the type of the declaring class of the member info
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <param name="source"></param>
        private static object ValidateSourceForContainerProperties(PropertyInfo propertyInfo, object source)
        {

            Type memberDeclaringType = propertyInfo.DeclaringType;

            // give the original source if the declaring type is an instance of...
            if (memberDeclaringType != null && memberDeclaringType.IsInstanceOfType(source))
            {
                return source;
            }

            // The first public container property whose type is exactly the member's declaring
            // type supplies the object. For example, with a member declared on Address and a
            // source that has an Address container, the source's Address value is returned.
            PropertyInfo containerProperty = source.GetType().GetProperties().FirstOrDefault(pi =>
                                                                                              pi.IsContainer() && 
                                                                                              pi.PropertyType == memberDeclaringType);
            if (containerProperty == null)
            {
                return null;
            }
            return containerProperty.GetValue(source, null);
        }

        /// <summary>
        /// Ordered decision: labels and track bars are Unhandled. Check edits, radio groups and
        /// transparent bindings are Transparent when specified. Linkable members are link states,
        /// and buttons follow their own Enabled flag. Unspecified members of an ISpecified object
        /// come next, and everything else is a normal state.
        /// </summary>
        private static ControlState GetControlState(Component component, object dataSource, BindPropertyInfo propertyInfo)
        {
            // when the component is a binding get the actual bound controle 
            var componentBinding = component as ComponentBinding;
            if(componentBinding != null) 
            {
                component = componentBinding.Component;
            }

            #region simple cases
            // some classtypes that need unhandled behavior:
            if (component != null)
            {
                var type = component.GetType();
                // LabelControl must match exactly, while TrackBarControl includes derived types.
                if (type == typeof(LabelControl) || typeof(TrackBarControl).IsAssignableFrom(type))
                {
                    return ControlState.Unhandled;

                }
            }

            bool isTransparant = component is CheckEdit || component is RadioGroup || (componentBinding != null && componentBinding.IsTransparant);
            #endregion

            var specifiedProperty = dataSource as ISpecified;
            var link = component as HyperLinkEdit;

            var control = component as BaseButton;
            var isButton = control != null;

            bool isSpecifiedObject = specifiedProperty != null;
            // An object that does not implement ISpecified counts every property as specified.
            bool isSpecified = !isSpecifiedObject || (propertyInfo != null && specifiedProperty.IsSpecified(propertyInfo.Name));
            bool isLinkable = propertyInfo.IsLinkable();
            bool enabled = propertyInfo.IsEnabled(dataSource);
            // A linkable member counts as an enabled link only inside a HyperLinkEdit. In any
            // other editor it gets LinkDisabled.
            bool isLink = link != null && enabled;

            #region transparant case
            //gray state transaparant items
            if (isSpecified && isTransparant)
            {
                return ControlState.Transparent;
            }
            #endregion
            //escape for the hyperlinkedit fields that need to be configured nicely
            #region hyperlink
            if (isLinkable)
            {
                if (!isLink)
                {
                    return ControlState.LinkDisabled;
                }
                return ControlState.LinkEnabled;
            }
            #endregion
            #region button
            if (isButton)
            {
                if (!control.Enabled)
                {
                    return ControlState.ButtonDisabled;
                }
                return ControlState.ButtonEnabled;

            }
            #endregion

            #region normal cases
            if (isSpecifiedObject && !isSpecified)
            {
                if (!enabled)
                {
                    return ControlState.UnspecifiedDisabled;
                }
                return ControlState.UnspecifiedEnabled;
            }
            
            if (!enabled)
            {
                return ControlState.NormalDisabled;
            }
            
            return ControlState.NormalEnabled;
            #endregion
        }

        /// <summary>
        /// Editors receive both colours through their binding, and buttons have both set directly.
        /// Labels get only the back colour and keep their own fore colour.
        /// </summary>
        private static void SetControlColors(ComponentBinding control, object dataSource, BindPropertyInfo memberInfo)
        {
            Color fore = GetForeColor(control, dataSource, memberInfo);
            Color back = GetBackColor(control, dataSource, memberInfo);

            var textControl = control.Component as LabelControl;
            var button = control.Component as BaseButton;
            if (control.Component is BaseEdit)
            {
                control.SetControlColors(fore, back);
            }
            if (button != null)
            {
                button.ForeColor = fore;
                button.BackColor = back;
            }
            else if (textControl != null)
            {
                textControl.BackColor = back;
            }
        }

        private static object GetValueFromControl(Component control, Type targetType)
        {
            if (control is ComponentBinding)
            {
                return ((ComponentBinding)control).GetValue();
            }
            // A component that is not a binding gives null, which ValidateValue then turns into
            // NaN or null.
            return null;
        }

        /// <summary>
        /// Turns a raw control value into the property's type. Display items are unwrapped and
        /// numbers go through the unit conversion. Bools with a mapping become the mapping or null,
        /// and empty text becomes null for numeric targets. Strings become file or directory
        /// objects. Remaining type mismatches are converted, and any conversion failure yields
        /// null.
        /// </summary>
        private static object ValidateValue(Component control, BindPropertyInfo propertyInfo, Type targetType, object source, object value)
        {
            value = TreeViewControl.GetInnerDataObject(value);
            if (value is DisplayItem)
            {
                value = ((DisplayItem) value).Value;
            }
            else if (value is double || value is decimal || value is float || value is int || value is string) // either the value is a string or double (with the current control)
            {
                if (targetType == typeof(double) || targetType == typeof(decimal) || targetType == typeof(float) || targetType == typeof(int))
                {
                    value = TryConvert2Double(control, propertyInfo, source, value);
                }
            }
            else if (value is bool && mappings.ContainsKey(control))
            {
                // Checked gives the registered mapping; unchecked gives null.
                value = value.Equals(true) ? mappings[control] : null;
            }
            if (value is string && string.IsNullOrEmpty(value.ToString()))
            {
                if (targetType == typeof(double) || targetType == typeof(double?) || targetType == typeof(int) || targetType == typeof(int?) ||
                    targetType == typeof(float) || targetType == typeof(float?))
                {
                    value = null;
                }
            }
            // A missing value for a double property is stored as NaN, because a non-nullable
            // double cannot hold null.
            if (value == null && targetType == typeof(double))
            {
                return double.NaN;
            }

            if (value == null)
            {
                return null;
            }

            if (value is string && targetType == typeof(FileInfo))
            {
                string stringValue = (string)value;
                // Characters that are invalid in paths are removed. Text left empty becomes the
                // placeholder "empty", which the FileInfo-to-string branch below turns back into
                // "".
                string invalidPathChars = new string(Path.GetInvalidPathChars());
                
                Regex rgx = new Regex(string.Format("[{0}]",
                    Regex.Escape(invalidPathChars)));

                stringValue = rgx.Replace(stringValue, "");
                if (string.IsNullOrEmpty(stringValue))
                {
                    stringValue = "empty";
                }

                value = new FileInfo(stringValue);
            }
            if (value is string && targetType == typeof(DirectoryInfo))
            {
                string stringValue = (string)value;
                string invalidPathChars = new string(Path.GetInvalidPathChars());

                Regex rgx = new Regex(string.Format("[{0}]",
                    Regex.Escape(invalidPathChars)));

                stringValue = rgx.Replace(stringValue, "");
                if (string.IsNullOrEmpty(stringValue))
                {
                    stringValue = "empty";
                }

                value = new DirectoryInfo(stringValue);
            }
            if (value is FileInfo && targetType == typeof(string))
            {
                value = ((FileInfo)value).FullName;
                if ((string)value == "empty")
                {
                    value = "";
                }
            }
            var valueType = value.GetType();
            if (valueType != targetType && !valueType.IsSubclassOf(targetType) && !targetType.IsInstanceOfType(value))
            {
                try
                {
                    // A double headed for an integer or float type is converted with Convert,
                    // which rounds to nearest even: for example, "12.5" typed into an int field
                    // gives 12.5 and then 12.
                    if (valueType == typeof(double))
                    {
                        var doubleValue = (double)value;
                        if (targetType == typeof(short) || targetType == typeof(short?))
                        {
                            value = Convert.ToInt16(doubleValue);
                        }
                        else if (targetType == typeof(int) || targetType == typeof(int?))
                        {
                            value = Convert.ToInt32(doubleValue);
                        }
                        else if (targetType == typeof(long) || targetType == typeof(long?))
                        {
                            value = Convert.ToInt64(doubleValue);
                        }
                        else if (targetType == typeof(float) || targetType == typeof(float?))
                        {
                            value = Convert.ToSingle(doubleValue);
                        }
                    }
                    else
                        value = Convert.ChangeType(value, targetType);
                }
                catch (Exception)
                {
                    value = null;
                }
            }
            return value;
        }

        /// <summary>
        /// The property is looked up again when the object's actual type differs from the declaring
        /// type. File-system types are always written, null included. On an ISpecified object that
        /// allows null, the specified flag follows the value, except while loading. Null is stored
        /// as the type's default, so a cleared int becomes 0 and unspecified. Returns false, so
        /// nothing is published, when null is not allowed.
        /// </summary>
        private static bool SetValue(BindPropertyInfo propertyInfo, object source, object value)
        {
            Type actualType = source.GetType();
            if (actualType != propertyInfo.DeclaringType)
            {
                // FIX for propertyinfo wrapper:
                string memberName = propertyInfo.Name;
                propertyInfo = PropertyInfoSupport.GetPropertyInfo(actualType, memberName);
                if (propertyInfo == null)
                {
                    throw new ArgumentException("source type is "+actualType.Name+", but this does not contain a property "+ memberName);
                }
            }
            if (propertyInfo.PropertyType == typeof(FileInfo) || 
                propertyInfo.PropertyType == typeof(DirectoryInfo) || 
                propertyInfo.PropertyType == typeof(FileSystemInfo))
            {
                propertyInfo.SetValue(source, value, null);
                return true;
            }
            bool allowNullInput = propertyInfo.AllowNullInput();
            var specified = source as ISpecified;
            if (allowNullInput && specified != null)
            {
                if (!Loading)
                {
                    specified.SetSpecified(propertyInfo.Name, value != null);
                }
                if (value == null)
                {
                    value = GetDefaultValue(propertyInfo.PropertyType);
                }
                propertyInfo.SetValue(source, value, null);
                return true;
            }
            
            if (value != null)
            {
                propertyInfo.SetValue(source, value, null);
                return true;
            }

            if (allowNullInput && value == null)
            {
                // can set to null
                propertyInfo.SetValue(source, null, null);
                return true;
            }
            
            return false;
        }

        private static string GetInnerExceptionMessage(Exception e)
        {
            // Joins the messages from the outer exception inward, each followed by a newline.
            string result = e.Message + Environment.NewLine;
            if (e.InnerException != null)
            {
                result += GetInnerExceptionMessage(e.InnerException);
            } 
            return result;
        }

        /// <summary>
        /// Flushes all pending edits so the method sees current values, then invokes the member on
        /// the parent's data object. Members of UndoRedoManager run outside any undo action. Any
        /// other member runs inside one, and afterwards a change of the whole data object is
        /// published.
        /// </summary>
        private static void ExecuteSource(Component control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            
            HandleDirtyControls();
            BindPropertyInfo memberInfo = members[control];
            Component parent = parents[control];
            object dataSource = dataSources[parent];
            // no transaction, since this will have to be saved anyway!
            if (memberInfo.DeclaringType == typeof(UndoRedoManager))
            {
                memberInfo.Invoke(dataSource, null);
            }
            else
            {

                try
                {
                    UndoRedoManager.Instance.BeginAction(ForceBeginAction);
                    DelaySupport.BeginDelay();
                    try
                    {
                        memberInfo.Invoke(dataSource, null);
                        DataEventPublisher.Changed(dataSource);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                finally
                {
                    DelaySupport.EndDelay();
                    UndoRedoManager.Instance.EndAction();
                }
            }
        }

        private static bool ImplementsISpecified(Type t)
        {
            return t != null && typeof(ISpecified).IsAssignableFrom(t);
        }

        /// <summary>
        /// Null for reference types, and a zero-initialised instance for value types, for example 0
        /// for int and false for bool.
        /// </summary>
        private static object GetDefaultValue(Type t)
        {
            if (!t.IsValueType)
            {
                return null;
            }
            return Activator.CreateInstance(t);
        }

        private static IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            // Public instance members, inherited ones included.
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
        }

        private static IEnumerable<MethodInfo> GetMethods(Type type)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public);
        }

        private static IEnumerable<MethodInfo> GetActions(Type type)
        {
            return GetMethods(type).Where(mi => mi.GetParameters().Length == 0 &&
                                                ! mi.IsSpecialName &&
                                                mi.ReturnType == typeof (void));
        }

        /// <summary>
        /// Ranks come from the context first and then from PropertyOrderAttribute, as primary and
        /// then secondary. For example, [1,2] sorts before [1,5]. If either member has no rank, the
        /// two are ordered by name.
        /// </summary>
        private static int CompareMembersByPropertyOrder(MemberInfo prop1, MemberInfo prop2)
        {
            int[] or1 = Context.GetPropertyOrder(prop1.DeclaringType, prop1.Name);
            if (or1 == null && Attribute.IsDefined(prop1, typeof(PropertyOrderAttribute)))
            {
                var attribute = (PropertyOrderAttribute) Attribute.GetCustomAttribute(prop1, typeof (PropertyOrderAttribute));
                or1 = new[] {attribute.PrimaryRank, attribute.SecondaryRank};
            }

            int[] or2 = Context.GetPropertyOrder(prop2.DeclaringType, prop2.Name);
            if (or2 == null && Attribute.IsDefined(prop2, typeof(PropertyOrderAttribute)))
            {
                var attribute = (PropertyOrderAttribute)Attribute.GetCustomAttribute(prop2, typeof(PropertyOrderAttribute));
                or2 = new[] { attribute.PrimaryRank, attribute.SecondaryRank };
            }

            if (or1 != null && or2 != null)
            {
                return or1[0] != or2[0] ? or1[0].CompareTo(or2[0]) : or1[1].CompareTo(or2[1]);
            }

            return prop1.Name.CompareTo(prop2.Name);
        }

        /// <summary>
        /// A result fails the check only when it is an error for the same object, by reference, and
        /// lists this property name.
        /// </summary>
        private static bool IsValid(object source, string property, IValidationResult result)
        {
            return result.Subject != source ||
                   result.MessageType != ValidationResultType.Error ||
                   result.InvalidProperties.All(t => !t.Equals(property));
        }

        private static bool HasNoWarning(object source, string property, IValidationResult result)
        {
            return result.Subject != source ||
                   result.MessageType != ValidationResultType.Warning ||
                   result.InvalidProperties.All(t => !t.Equals(property));
        }

        /// <summary>
        /// Rebuilds the error and warning lists from all current results by matching bindings on
        /// property name and on reference-equal data objects. Matching editors are recoloured and
        /// repainted. Controls marked before but no longer flagged are reset to black.
        /// </summary>
        private static void UpdateValidity()
        {
            var previouslyMarkedControls = new List<Component>();
            previouslyMarkedControls.AddRange(invalidControls);
            previouslyMarkedControls.AddRange(warningControls);
            invalidControls.Clear();
            warningControls.Clear();

            foreach (IValidationResult item in RealTimeBackgroundValidator.ValidationResults)
            {
                foreach (string property in item.InvalidProperties)
                {
                    foreach (Component control in members.Keys)
                    {
                        if (control != null && dataSources.ContainsKey(parents[control]) && members[control].Name.Equals(property) &&
                            dataSources[parents[control]] == item.Subject)
                        {
                            if (item.MessageType == ValidationResultType.Error)
                            {
                                invalidControls.Add(control);
                                warningControls.RemoveAll(c => c.Equals(control));
                            }
                            else if (item.MessageType == ValidationResultType.Warning &&
                                     !invalidControls.Contains(control))
                            {
                                warningControls.Add(control);
                            }
                            // A control matched again is removed from the list of controls to
                            // reset.
                            previouslyMarkedControls.RemoveAll(c => c.Equals(control));
                        }
                    }
                }
            }

            foreach (Component control in invalidControls)
            {
                if (bindingTypes[control] == BindingType.LabelAndValue || bindingTypes[control] == BindingType.Value)
                {
                    if (control is ComponentBinding)
                    {
                        ((ComponentBinding) control).SetForegroundColor(InvalidForeColor);
                        ((ComponentBinding)control).Invalidate();
                    }
                }
            }

            foreach (Component control in warningControls)
            {
                if (bindingTypes[control] == BindingType.LabelAndValue || bindingTypes[control] == BindingType.Value)
                {
                    if (control is ComponentBinding)
                    {
                        ((ComponentBinding)control).SetForegroundColor(WarningForeColor);
                        ((ComponentBinding) control).Invalidate();
                    }
                }
            }

            foreach (Component control in previouslyMarkedControls)
            {
                if (control is ComponentBinding)
                {
                    ((ComponentBinding) control).SetForegroundColor(Color.Black);
                    ((ComponentBinding) control).Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns the first generic argument of the type or of its nearest generic base class, or
        /// null when there is none. For example, List&lt;Foo&gt; gives Foo, and a class deriving
        /// from List&lt;Bar&gt; gives Bar.
        /// </summary>
        private static Type GetGenericType(Type type)
        {
            Type[] actualType = type.GetGenericArguments();
            if (actualType.Length > 0)
            {
                return actualType[0];
            }

            Type baseType = type.BaseType;
            if (baseType == null)
                return null;

            return GetGenericType(baseType);
        }

        #region Obsolete functionality, moved to BindSupportLateBinding

        /// <summary>
        /// These obsolete members forward unchanged to BindSupportLateBinding.
        /// </summary>
        [Obsolete("Use BindSupportLateBinding.SetLateBinding() instead")]
        public static void SetLateBinding(Control parent)
        {
            BindSupportLateBinding.SetLateBinding(parent);
        }

        [Obsolete("Use BindSupportLateBinding.SetLateBinding() instead")]
        public static void SetLateBinding(Component parent, Component control)
        {
            BindSupportLateBinding.SetLateBinding(parent, control);
        }

        [Obsolete("Use BindSupportLateBinding.IsLateBinding() instead")]
        public static bool UseLateBinding(Component parent)
        {
            return BindSupportLateBinding.IsLateBinding(parent);
        }

        #endregion

        /// <summary>
        /// The control whose tooltip is showing, tracked through the tooltip events of
        /// ControlBinding instances.
        /// </summary>
        public static Control ControlWithOpenToolTip { get; private set; }

        /// <summary>
        /// Only ControlBinding raises tooltip events; other bindings are left unhooked.
        /// </summary>
        private static void SetUpToolTipNotification(ComponentBinding componentBinding)
        {
            if (componentBinding is ControlBinding controlBinding)
            {
                controlBinding.ToolTipHidden += OnToolTipHidden;
                controlBinding.ToolTipShown += OnToolTipShown;
            }
        }

        private static void TearDownToolTipNotification(ComponentBinding componentBinding)
        {
            if (componentBinding is ControlBinding controlBinding)
            {
                controlBinding.ToolTipHidden -= OnToolTipHidden;
                controlBinding.ToolTipShown -= OnToolTipShown;
            }
        }

        private static void OnToolTipShown(object sender, ToolTipVisibilityEventArgs e)
        {
            ControlWithOpenToolTip = e.Control;
        }

        private static void OnToolTipHidden(object sender, ToolTipVisibilityEventArgs e)
        {
            // Cleared only when the hidden tooltip belongs to the current control, so a late hide
            // from an earlier tooltip does not clear a newer one.
            if (ControlWithOpenToolTip == e.Control)
            {
                ControlWithOpenToolTip = null;
            }
        }

        /// <summary>
        /// Computed by GetControlState and mapped to colours by GetForeColor and GetBackColor.
        /// </summary>
        private enum ControlState
        {
            NormalEnabled,
            NormalDisabled,
            UnspecifiedEnabled,
            UnspecifiedDisabled,
            LinkEnabled,
            LinkDisabled,
            ButtonEnabled,
            ButtonDisabled,
            Transparent,
            Unhandled
        }

        /// <summary>
        /// Binding to the parent component whose data object it reads. Internal, so other classes
        /// in the assembly can read it.
        /// </summary>
        internal static readonly Dictionary<Component, Component> parents = new Dictionary<Component, Component>();

        /// <summary>
        /// Raised while HandleDelayedObjects replays queued notices, so
        /// DataEventPublisher_OnChanged handles them at once instead of queueing them again.
        /// </summary>
        private static bool handlingDelayedObjects;
    }
}
