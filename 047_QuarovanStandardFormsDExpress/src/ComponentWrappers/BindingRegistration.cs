/*
 * Maps component types to the binding classes that wrap them and fills this map lazily, one
 * assembly at a time. GetBinding walks from a component's runtime type up through its base types.
 * Before checking each type, it makes sure that type's assembly has been handled, so the first
 * request for a control from a given library runs that library's registration method. The walk
 * stops at the first type with an entry, so the most derived registered type wins and unregistered
 * subclasses fall back to their nearest registered ancestor. All maps are static and shared by
 * every caller.
 */
using Quarovan.Standard.Forms.DExpress.Interfaces;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Gauges.State;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraNavBar;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public static class BindingRegistration
    {
        /// <summary>
        /// Assemblies already handled, whether or not they have registrations. When the walk
        /// reaches a type whose assembly is not in this set, that assembly goes to LoadAssembly.
        /// </summary>
        private static readonly HashSet<Assembly> loadedAssemblies = new HashSet<Assembly>();
        /// <summary>
        /// Types implementing IHasBindableChildren whose children's assemblies have already been
        /// loaded.
        /// </summary>
        private static readonly HashSet<Type> bindableTypes = new HashSet<Type>();
        /// <summary>
        /// Component type to binding type. A later assignment for the same key replaces the earlier
        /// one.
        /// </summary>
        private static readonly Dictionary<Type, Type> components = new Dictionary<Type, Type>();

        public static ComponentBinding GetBinding(Component component)
        {
            // Example: a SpinEdit loads the editor registrations on the first pass and matches
            // itself. A TextEdit subclass from an application assembly marks that assembly as
            // loaded with no entries, matches nothing, and the next pass finds TextEdit.
            var type = component.GetType();
            while (true)
            {
                if (!IsAssemblyLoaded(type))
                {
                    LoadAssembly(type);
                }

                // Recorded per type before its children are read, so later instances of the same
                // type skip the child scan, even if they hold different children.
                if (component is IHasBindableChildren && !IsBindableComponentLoaded(type))
                {
                    // For components implementing IHasBindableChildren, consider these childs as well.
                    // The child components may not have been yet registered for binding.
                    bindableTypes.Add(type);
                    foreach (var child in ((IHasBindableChildren)component).GetChildComponents())
                    {
                        if (!IsAssemblyLoaded(child.GetType()))
                        {
                            LoadAssembly(child.GetType());
                        }
                    }
                }

                // Reaching Component means nothing more specific matched. The Windows Forms
                // registrations provide the Component fallback, so they are loaded here if no
                // Control type has triggered them yet.
                if (type == typeof(Component) && !IsAssemblyLoaded(typeof(Control)))
                {
                    InitializeWindowsFormsBindings();
                }

                if (components.ContainsKey(type))
                {
                    // The binding is created through its constructor that takes the component. A
                    // binding type without such a constructor fails here at run time.
                    return (ComponentBinding)Activator.CreateInstance(components[type], component);
                }
                type = type.BaseType;
            }
        }

        private static bool IsAssemblyLoaded(Type type)
        {
            return loadedAssemblies.Contains(type.Assembly);
        }

        private static void LoadAssembly(Type type)
        {
            // Picks a registration method by the assembly's simple name and looks it up by name
            // among this class's static methods, public or not.
            var assembly = type.Assembly;
            string name = assembly.GetName().Name;
            MethodInfo method = null;
            BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

            switch (name)
            {
                case "System.Windows.Forms":
                    method = typeof(BindingRegistration).GetMethod("InitializeWindowsFormsBindings", flags);
                    break;
                case "Quarovan.Standard.Forms.DExpress":
                case "DevExpress.Utils.Menu":
                    method = typeof(BindingRegistration).GetMethod("InitializeQuarovanFormsDExpressBindings", flags);
                    break;
                case "DevExpress.XtraEditors.v24.2":
                    method = typeof(BindingRegistration).GetMethod("InitializeXtraEditorsBindings", flags);
                    break;
                case "DevExpress.XtraGauges.v24.2":
                    method = typeof(BindingRegistration).GetMethod("InitializeGaugesBindings", flags);
                    break;
                case "DevExpress.XtraBars.v24.2":
                    method = typeof(BindingRegistration).GetMethod("InitializeXtraBarsBindings", flags);
                    break;
                case "DevExpress.XtraNavBar.v24.2":
                    method = typeof(BindingRegistration).GetMethod("InitializeXtraNavBarBindings", flags);
                    break;
                case "DevExpress.XtraGrid.v24.2":
                    method = typeof(BindingRegistration).GetMethod("InitializeXtraGridBindings", flags);
                    break;
                case "DevExpress.XtraTreeList.v24.2":
                    method = typeof(BindingRegistration).GetMethod("InitializeXtraTreelistBindings", flags);
                    break;
                case "DevExpress.XtraCharts.v24.2.Core":
                case "DevExpress.XtraCharts.v24.2":
                case "DevExpress.XtraCharts.v24.2.UI":
                    method = typeof(BindingRegistration).GetMethod("InitializeXtraChartsBindings", flags);
                    break;
                case "DevExpress.XtraReports.v24.2":
                    method = typeof(BindingRegistration).GetMethod("InitializeXtraReportsBindings", flags);
                    break;
                case "DevExpress":
                    // The stand-in for the DevExpress libraries is one assembly holding them all.
                    foreach (var initialize in new[] { "InitializeQuarovanFormsDExpressBindings", "InitializeXtraEditorsBindings", "InitializeGaugesBindings",
                                                       "InitializeXtraBarsBindings", "InitializeXtraNavBarBindings", "InitializeXtraGridBindings",
                                                       "InitializeXtraTreelistBindings", "InitializeXtraChartsBindings", "InitializeXtraReportsBindings" })
                    {
                        // Runs each DevExpress-related registration in turn; the Windows Forms
                        // registration is not in this list. The assembly itself is then marked as
                        // loaded so this branch does not repeat.
                        typeof(BindingRegistration).GetMethod(initialize, flags).Invoke(null, new object[] { });
                    }
                    loadedAssemblies.Add(assembly);
                    break;
                default:
                    // Assemblies with no known registrations are still marked as loaded, so later
                    // walks through their types skip LoadAssembly.
                    loadedAssemblies.Add(assembly);
                    break;
            }

            // Null in the combined and default cases, which have already finished their work
            // above.
            method?.Invoke(null, new object[] { });
        }

        /// <summary>
        /// Registers report controls and the detail report band by exact type. Derived report
        /// controls reach the nearest of these through the base-type walk.
        /// </summary>
        private static void InitializeXtraReportsBindings()
        {
            components[typeof(XRControl)] = typeof(XRControlBinding);
            components[typeof(XRLabel)] = typeof(XRLabelBinding);
            components[typeof(XRShape)] = typeof(XRShapeBinding);
            components[typeof(XRPictureBox)] = typeof(XRPictureBoxBinding);
            components[typeof(XRCheckBox)] = typeof(XRCheckBoxBinding);
            components[typeof(XRSubreport)] = typeof(XRSubreportBinding);

            components[typeof(DetailReportBand)] = typeof(DetailReportBandBinding);

            loadedAssemblies.Add(typeof(XRControl).Assembly);
        }

        /// <summary>
        /// Only the chart control itself is registered, under any of the three chart assembly
        /// names.
        /// </summary>
        private static void InitializeXtraChartsBindings()
        {
            components[typeof(ChartControl)] = typeof(ChartControlBinding);

            loadedAssemblies.Add(typeof(ChartControl).Assembly);
        }

        private static void InitializeXtraTreelistBindings()
        {
            components[typeof(TreeListColumn)] = typeof(TreeListColumnBinding);
            components[typeof(TreeList)] = typeof(TreeListBinding);

            loadedAssemblies.Add(typeof(TreeList).Assembly);
        }

        private static void InitializeXtraGridBindings()
        {
            components[typeof(GridColumn)] = typeof(GridColumnBinding);
            components[typeof(GridControl)] = typeof(GridControlBinding);

            loadedAssemblies.Add(typeof(GridControl).Assembly);
        }

        private static void InitializeXtraNavBarBindings()
        {
            components[typeof(NavBarItem)] = typeof(NavBarItemBinding);

            loadedAssemblies.Add(typeof(NavBarItem).Assembly);
        }

        /// <summary>
        /// Covers the menu-item wrapper that BaseControlBinding creates for its edit-unit menu
        /// item.
        /// </summary>
        private static void InitializeQuarovanFormsDExpressBindings()
        {
            components[typeof(DXMenuItemComponent)] = typeof(DXMenuItemBinding);

            loadedAssemblies.Add(typeof(DXMenuItemComponent).Assembly);
        }

        /// <summary>
        /// BarItem is the fallback for bar items, while sub-items, edit items, buttons and static
        /// items get specific bindings. For example, a BarStaticItem resolves to
        /// BarStaticItemBinding before the walk reaches BarItem. DockPanel is registered in this
        /// group as well.
        /// </summary>
        private static void InitializeXtraBarsBindings()
        {
            components[typeof(BarItem)] = typeof(BarItemBinding);
            components[typeof(BarSubItem)] = typeof(BarSubItemBinding);
            components[typeof(BarEditItem)] = typeof(BarEditItemBinding);
            components[typeof(BarButtonItem)] = typeof(BarButtonItemBinding);
            components[typeof(BarStaticItem)] = typeof(BarStaticItemBinding);
            components[typeof(DockPanel)] = typeof(DockPanelBinding);

            loadedAssemblies.Add(typeof(Bar).Assembly);
        }

        private static void InitializeGaugesBindings()
        {
            components[typeof(GaugeControl)] = typeof(GaugeControlBinding);
            components[typeof(StateIndicatorGauge)] = typeof(StateIndicatorGaugeBinding);

            loadedAssemblies.Add(typeof(GaugeControl).Assembly);
        }

        /// <summary>
        /// BaseControl is the fallback for DevExpress editors. MemoEdit is mapped explicitly to the
        /// same binding as TextEdit.
        /// </summary>
        private static void InitializeXtraEditorsBindings()
        {
            components[typeof(BaseControl)] = typeof(BaseControlBinding);
            components[typeof(LabelControl)] = typeof(LabelControlBinding);
            components[typeof(TextEdit)] = typeof(TextEditBinding);
            components[typeof(MemoEdit)] = typeof(TextEditBinding);
            components[typeof(CheckEdit)] = typeof(CheckEditBinding);
            components[typeof(SpinEdit)] = typeof(SpinEditBinding);
            components[typeof(ComboBoxEdit)] = typeof(ComboBoxEditBinding);
            components[typeof(DateEdit)] = typeof(DateEditBinding);
            components[typeof(ColorEdit)] = typeof(ColorEditBinding);
            components[typeof(ButtonEdit)] = typeof(ButtonEditBinding);
            components[typeof(PopupContainerEdit)] = typeof(PopupContainerEditBinding);
            components[typeof(RadioGroup)] = typeof(RadioGroupBinding);
            components[typeof(TrackBarControl)] = typeof(TrackBarControlBinding);
            components[typeof(SplitGroupPanel)] = typeof(SplitGroupPanelBinding);
            components[typeof(SimpleButton)] = typeof(SimpleButtonBinding);
            components[typeof(HyperLinkEdit)] = typeof(HyperLinkEditBinding);
            components[typeof(ListBoxControl)] = typeof(ListBoxBinding);
            components[typeof(ImageListBoxControl)] = typeof(ImageListBoxBinding);
            components[typeof(XtraTabControl)] = typeof(XtraTabControlBinding);
            components[typeof(XtraTabPage)] = typeof(XtraTabPageBinding);

            loadedAssemblies.Add(typeof(BaseControl).Assembly);
        }

        /// <summary>
        /// Provides the Component and Control fallbacks used when a walk reaches those base types,
        /// plus common Windows Forms controls.
        /// </summary>
        private static void InitializeWindowsFormsBindings()
        {
            components[typeof(Component)] = typeof(ComponentBinding);
            components[typeof(Control)] = typeof(ControlBinding);
            components[typeof(ScrollableControl)] = typeof(ScrollableControlBinding);
            components[typeof(Label)] = typeof(LabelBinding);
            components[typeof(CheckBox)] = typeof(CheckBoxBinding);
            components[typeof(RadioButton)] = typeof(RadioButtonBinding);
            components[typeof(PictureBox)] = typeof(PictureBoxBinding);
            components[typeof(Button)] = typeof(ButtonBinding);
            components[typeof(ToolStripMenuItem)] = typeof(MenuItemBinding);
            components[typeof(ToolStripMenuItem)] = typeof(ToolStripMenuItemBinding);
            loadedAssemblies.Add(typeof(Control).Assembly);
        }

        private static bool IsBindableComponentLoaded(Type bindableType)
        {
            return bindableTypes.Contains(bindableType);
        }
    }
}
