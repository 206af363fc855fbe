/*
 * Shows one grid tab per registered list property and fills those grids from the object the
 * application selects. Registering a table creates or reuses one placeholder component per
 * container type. It then binds a new GridViewControl to the named property through BindSupport
 * and adds a tab page captioned with the property's label. When DataEventPublisher reports a
 * selection change, the sender is assigned to the placeholder of its exact runtime type, which
 * every grid registered for that type shares. Pages registered as selection-only are shown only
 * while that type is selected. Open requests whose sender is a Type bring the matching table into
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class DynamicTableControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        public XtraTabControl TabControl;
        /// <summary>
        /// One placeholder component per container type. Every table registered for that type is
        /// bound to the same one, so a single assignment reaches all of them.
        /// </summary>
        private readonly Dictionary<Type, System.ComponentModel.Component> boundComponents = new Dictionary<Type, System.ComponentModel.Component>();
        /// <summary>
        /// Pages created with onlyShowDuringSelection, each paired with the container type whose
        /// selection makes it visible.
        /// </summary>
        private readonly List<Tuple<Type, XtraTabPage>> potentiallyHiddenTabPages = new List<Tuple<Type, XtraTabPage>>();
        /// <summary>
        /// Reverse of tables, mapping a grid to the element type it was registered under; read by
        /// GetType(Control).
        /// </summary>
        private readonly Dictionary<Control, Type> tableControls = new Dictionary<Control, Type>();
        /// <summary>
        /// Keyed by element type. Registering a second table for the same element type replaces the
        /// earlier entry here, while both tab pages remain.
        /// </summary>
        private readonly Dictionary<Type, Control> tables = new Dictionary<Type, Control>();

        public DynamicTableControl()
        {
            InitializeComponent();
            DataEventPublisher.OnOpenRequest += DataEventPublisher_OnOpenRequest;
            DataEventPublisher.OnSelectionChanged += OnSelectionChanged;
        }

        public void AssignObject(object o)
        {
            // A null object is ignored and the previous binding stays; ClearAssignObjectOfType is
            // the way to empty a type's tables.
            if (o == null)
            {
                return;
            }
            Type type = o.GetType();
            AssignValueOfType(o, type);
        }

        public void ClearAssignObjectOfType(Type type)
        {
            // Assigns null to the placeholder of the given type, if that type was registered.
            AssignValueOfType(null, type);
        }

        /// <summary>
        /// Turns a lambda such as c =&gt; c.Items into the PropertyInfo of the list property and
        /// registers a grid for it under the placeholder of ContainerType.
        /// </summary>
        public GridViewControl RegisterTable<ContainerType, ObjectType>(System.Linq.Expressions.Expression<Func<ContainerType, IEnumerable<ObjectType>>> listProperty, bool onlyShowDuringSelection = false)
        {
            Type containerType = typeof(ContainerType);
            var dummy = GetDummyForType(containerType);
            var propertyInfo = listProperty.AsPropertyInfo();
            return DoRegisterTable(dummy, containerType, propertyInfo, onlyShowDuringSelection);
        }

        public IEnumerable<GridViewControl> RegisterTables<ContainerType>(bool onlyShowDuringSelection = false, params System.Linq.Expressions.Expression<Func<ContainerType, IEnumerable<object>>>[] listProperties)
        {
            Type containerType = typeof(ContainerType);
            var dummy = GetDummyForType(containerType);
            // Grids are returned in the order the expressions are given. An empty array registers
            // nothing but still creates the placeholder.
            var gridViewControls = new List<GridViewControl>(listProperties.Count());
            foreach (var listProperty in listProperties)
            {
                var propertyExpression = listProperty.AsPropertyInfo();
                var grid = DoRegisterTable(dummy, containerType, propertyExpression, onlyShowDuringSelection);
                gridViewControls.Add(grid);
            }
            return gridViewControls;
        }

        public Control GetTable(Type type)
        {
            return tables.ContainsKey(type) ? tables[type] : null;
        }

        public Type GetType(Control control)
        {
            // Linear search over the reverse map; returns null when the control was never
            // registered.
            return tableControls.Where(c => c.Key.Equals(control)).Select(c => c.Value).FirstOrDefault();
        }

        public void AttractAttention(Type type)
        {
            var control = GetTable(type);
            if (control != null)
            {
                FormsSupport.AttractAttention(control);
            }
        }

        public System.ComponentModel.Component GetComponent()
        {
            return this;
        }

        public XtraTabPage RegisterTable(Type type, Control table, string caption)
        {
            tables[type] = table;
            tableControls[table] = type;
            table.Dock = DockStyle.Fill;
            var tabPage = new XtraTabPage { Text = caption };
            tabPage.Controls.Add(table);
            LocalizationSupport.RegisterAndTranslate(type, tabPage);
            TabControl.TabPages.Add(tabPage);
            return tabPage;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnSelectionChanged(object sender, PublishEventArgs publishEventArgs)
        {
            AssignObject(sender);
            // Visibility is set after the assignment, from the sender's runtime type. A null
            // sender hides every selection-only page.
            SetVisiblityOfTabPages(sender == null ? (Type)null : sender.GetType());
        }

        private void SetVisiblityOfTabPages(Type selectedType)
        {
            foreach (var potentiallyHiddenTabPage in potentiallyHiddenTabPages)
            {
                // Only DoRegisterTable adds entries here, and it puts a GridViewControl on each
                // page, so the first control is that grid.
                var gridControl = potentiallyHiddenTabPage.Item2.Controls.Cast<GridViewControl>().FirstOrDefault();
                // A page whose grid is itself changing selection keeps its current visibility
                // while the change is in progress.
                if (gridControl == null || !gridControl.IsSelectionChanging)
                {
                    // Exact type equality: pages registered for a base type stay hidden when an
                    // object of a derived type is selected.
                    potentiallyHiddenTabPage.Item2.PageVisible = (potentiallyHiddenTabPage.Item1 == selectedType);
                }
            }
        }

        private void AssignValueOfType(object o, Type type)
        {
            // The lookup uses the exact type passed in; a type that was never registered finds no
            // placeholder and nothing happens.
            var dummy = boundComponents.ContainsKey(type) ? boundComponents[type] : null;
            if (dummy == null)
            {
                return;
            }
            BindSupport.Assign(dummy, o);
        }

        private GridViewControl DoRegisterTable(System.ComponentModel.Component dummy, Type containerType, System.Reflection.PropertyInfo propertyInfo, bool onlyShowDuringSelection)
        {
            // The element type is the first generic argument of the property type's first generic
            // superclass, e.g. List<Order> gives Order. The tab is keyed by that type, while the
            // binding uses the container type.
            var objectType = propertyInfo.PropertyType.GetGenericArgumentsFromFirstGenericSuperClass()[0];
            var grid = new GridViewControl();
            // Falls back to the property name when the property has no label.
            var caption = propertyInfo.GetLabel() ?? propertyInfo.Name;
            BindSupport.Bind(dummy, grid, containerType, propertyInfo.Name);
            var tabPage = RegisterTable(objectType, grid, caption);
            if (onlyShowDuringSelection)
            {
                potentiallyHiddenTabPages.Add(new Tuple<Type, XtraTabPage>(containerType, tabPage));
                // Hidden until a selection of the container type arrives through
                // SetVisiblityOfTabPages.
                tabPage.PageVisible = false;
            }
            return grid;
        }

        private System.ComponentModel.Component GetDummyForType(Type type)
        {
            if (!boundComponents.ContainsKey(type))
            {
                // Created lazily and never removed, so repeated registrations for a type share it.
                var dummy = new System.ComponentModel.Component();
                boundComponents.Add(type, dummy);
            }
            return boundComponents[type];
        }

        private void DataEventPublisher_OnOpenRequest(object sender, PublishEventArgs e)
        {
            // Only senders that are Type objects are handled; any other sender is ignored.
            var type = sender as Type;
            if (type != null)
            {
                AttractAttention(type);
            }
        }

        /// <summary>
        /// Builds the tab control that fills this control; it starts with no pages, and
        /// RegisterTable adds them later.
        /// </summary>
        private void InitializeComponent()
        {
            TabControl = new XtraTabControl();
            ((System.ComponentModel.ISupportInitialize)TabControl).BeginInit();
            SuspendLayout();
            TabControl.Dock = DockStyle.Fill;
            TabControl.Location = new System.Drawing.Point(0, 0);
            TabControl.Name = "TabControl";
            TabControl.Size = new System.Drawing.Size(150, 150);
            TabControl.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(TabControl);
            Name = "DynamicTableControl";
            ((System.ComponentModel.ISupportInitialize)TabControl).EndInit();
            ResumeLayout(false);
        }
    }
}
