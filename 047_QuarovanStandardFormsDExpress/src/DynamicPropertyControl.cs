/*
 * Shows the object currently selected through the data event publisher as a set of tabs, choosing
 * the tabs by the object's exact runtime type. Registration fills several lookups.
 * propertyControls holds the tabs for a type, and properties binds a tab's control to one property
 * of that type. associations, with the parallel associatedTabs, holds extra tabs fed from property
 * values and followed recursively, and definitions holds factories whose tabs are built only when
 * a matching object is first shown. A selection event sets SelectedObject, which defers
 * DisplaySelectedObject: it builds pending tabs, switches page visibility for the new type, pushes
 * data sources into each tab and then refreshes associations. Change events refresh the pages in
 * place, and a type without registered tabs falls back to the default property grid.
 */
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Reflection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class DynamicPropertyControl : UserControl
    {
        public DynamicPropertyControl()
        {
            // IsUsed becomes true only when a tab is built through
            // BuildAndRegisterPropertyControlTab, so association registrations alone never set it.
            IsUsed = false;
            InitializeComponent();
            titleLabel.Visible = false;

            // The default page hosts DefaultPropertyGrid and is the fallback for any selected type
            // with no registered tabs; it starts hidden.
            defaultTabPage = new XtraTabPage();
            defaultTabPage.Controls.Add((Control)DefaultPropertyGrid);
            ((Control)DefaultPropertyGrid).Dock = DockStyle.Fill;
            defaultTabPage.Text = DefaultPropertyGrid.Name;
            defaultTabPage.PageVisible = false;

            tabControl.TabPages.Add(defaultTabPage);

            // Both subscriptions are removed again in Dispose, so the publisher stops calling into
            // this control once it is disposed.
            DataEventPublisher.OnSelectionChanged += OnSelectionChanged;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnChanged;
        }

        public IPropertyControl DefaultPropertyGrid { get; } = new GeoPropertyGrid();

        public XtraTabPage SelectedTabPage { set => tabControl.SelectedTabPage = value; }

        public void DisplaySelectedObject()
        {
            try
            {
                // While this flag is set, tabControl_SelectedPageChanged ignores page switches, so
                // pages selected by the refresh itself are not stored as the user's preferred
                // page.
                updatingTabControl = true;

                DisplayCurrentlySelectedObject();
                // Only the ActivateAndShowInTree reaction recorded by the last selection event
                // triggers the attention call, here with an empty page text.
                if (requestedReactionType == PropertyEditorReactionType.ActivateAndShowInTree)
                {
                    FormsSupport.AttractUserAttention(this, "", false);
                }
            }
            finally
            {
                updatingTabControl = false;
            }
        }

        /// <summary>
        /// Lookup is by exact type, so an object of a subclass does not pick up associations
        /// registered for its base type.
        /// </summary>
        public bool HasAssociations(Type type) => associations.ContainsKey(type);

        public bool HasAssociationsForCurrentObject() => selectedObject != null && HasAssociations(selectedObject.GetType());

        /// <summary>
        /// Only the association tabs of the selected object's own type are checked, not tabs
        /// reached by following associations further; a tab with no control or no object never
        /// matches.
        /// </summary>
        public bool IsShowingAssociationTabForType(Type type)
        {
            if (selectedObject == null || !HasAssociationsForCurrentObject())
            {
                return false;
            }

            return associatedTabs[selectedObject.GetType()]
                .Select(GetPropertyControlFromTab)
                .Any(pc => pc is {SelectedObject: { }} && pc.SelectedObject.GetType() == type);
        }

        /// <summary>
        /// Removes the association properties for the type and any delayed definitions not yet
        /// built; ToArray makes a copy so the list can be edited inside the loop.
        /// </summary>
        public void ClearRegistrationsForType(Type type)
        {
            ClearAssociationsForType(type);

            foreach (var definition in definitions.ToArray().Where(d => d.Type == type))
            {
                definitions.Remove(definition);
            }
        }

        protected override void Dispose(bool disposing)
        {
            DataEventPublisher.OnSelectionChanged -= OnSelectionChanged;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnChanged;

            // The default grid is created by this control's initializer and is disposed on every
            // call, whether or not disposing is true.
            DefaultPropertyGrid.Dispose();

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The sender is the newly selected object, and the arguments must be SelectionEventArgs or
        /// the cast throws. DisplayNothing leaves both the selection and the last reaction
        /// untouched.
        /// </summary>
        private void OnSelectionChanged(object sender, PublishEventArgs e)
        {
            var reactionType = ((SelectionEventArgs)e).PropertyEditorReactionType;

            if (reactionType != PropertyEditorReactionType.DisplayNothing)
            {
                requestedReactionType = reactionType;
                SelectedObject = sender;
            }
        }

        /// <summary>
        /// Pending tabs are built first so that UpdateSelectedObjectType finds them in
        /// propertyControls when it decides which pages to show; data sources are assigned next,
        /// and associations last.
        /// </summary>
        private void DisplayCurrentlySelectedObject()
        {
            // A null selection hides every page, the default one included, and forgets the current
            // type, so the next object runs the type switch again.
            if (SelectedObject == null)
            {
                ClearSelectedObject();
                return;
            }

            AddDelayedPropertyControls();
            UpdateSelectedObjectType();
            UpdateSelectedObject();
            UpdateAssociations();
        }

        private void AddDelayedPropertyControls()
        {
            // The loop runs over a copy because matching definitions are removed inside it. Each
            // factory therefore runs once, on the first display of an object of exactly that type,
            // and its tab is then registered like any other.
            foreach (var definition in definitions.ToArray())
            {
                if (definition.Type == SelectedObject.GetType())
                {
                    BuildPropertyControlTabsForProperty(definition.Type, definition.Property, new[] { definition.CreateMethod() });
                    definitions.Remove(definition);
                }
            }
        }

        private void UpdateAssociations()
        {
            DoUpdateAssociationsRecursively(selectedObject);
        }

        /// <summary>
        /// Walks associations depth first. For a source of type A with association properties P1
        /// and P2, the P1 tab gets source.P1, then associations registered for the type of
        /// source.P1 are updated, and then P2 is handled the same way.
        /// </summary>
        private void DoUpdateAssociationsRecursively(object source)
        {
            if (source == null)
            {
                return;
            }

            var sourceType = source.GetType();

            if (!HasAssociations(sourceType))
            {
                return;
            }

            var associationsForType = associations[sourceType];
            var associatedTabsForType = associatedTabs[sourceType];

            for (var i = 0; i < associationsForType.Count; i++)
            {
                var property = associationsForType[i];
                var associatedTab = associatedTabsForType[i];

                // A null PropertyInfo comes from AddAdditionalPropertyControlForType and means the
                // tab shows the source object itself.
                var associationObject = property == null ? source : property.GetValue(source, null);

                UpdateTab(associatedTab, associationObject);

                // Skipping the recursion when the value is the source itself keeps a null-property
                // entry from recursing on the same object forever.
                if (source != associationObject)
                {
                    DoUpdateAssociationsRecursively(associationObject);
                }
            }
        }

        /// <summary>
        /// Reassigns the control's object only when the reference differs. The page is then visible
        /// only if there is an object and the control reports IsVisible.
        /// </summary>
        private void UpdateTab(XtraTabPage tab, object dataSource)
        {
            var control = GetPropertyControlFromTab(tab);

            if (control == null)
            {
                return;
            }

            if (control.SelectedObject != dataSource)
            {
                control.SelectedObject = dataSource;
            }

            var isVisible = dataSource != null && control.IsVisible;

            // A tab bound to a property of the selected object can also be hidden by a selected
            // object that implements IVisibleEnabled, keyed by the property name. For example, if
            // IsVisible("Foo") returns false, the Foo tab stays hidden even when its control is
            // visible.
            if (!ReferenceEquals(selectedObject, dataSource) && properties.ContainsKey(control))
            {
                var property = properties[control];

                isVisible &= selectedObject is not IVisibleEnabled visibleEnabled || visibleEnabled.IsVisible(property.Name);
            }

            tab.PageVisible = isVisible;
        }

        /// <summary>
        /// A page hosts its property control at index 0; the result is null when the page is empty
        /// or its first control is not an IPropertyControl.
        /// </summary>
        private static IPropertyControl GetPropertyControlFromTab(XtraTabPage tab) => tab.Controls.Count == 0 ? null : tab.Controls[0] as IPropertyControl;

        /// <summary>
        /// For a tab bound to a property, and only when the selected object is an instance of the
        /// property's declaring type, returns that property's value and reports the property's
        /// declared type through propertyObjectType. Otherwise it returns the selected object and
        /// leaves propertyObjectType as the caller set it.
        /// </summary>
        private object GetDataSourceForTab(XtraTabPage tab, ref Type propertyObjectType)
        {
            var control = GetPropertyControlFromTab(tab);

            if (properties.ContainsKey(control))
            {
                var propertyInfo = properties[control];

                if (propertyInfo.DeclaringType.IsInstanceOfType(selectedObject))
                {
                    var value = propertyInfo.GetValue(selectedObject, null);

                    propertyObjectType = propertyInfo.PropertyType;
                    return value;
                }
            }

            return selectedObject;
        }

        private void UpdateSelectedObject()
        {
            // A type without registered tabs shows its object in the default grid only.
            if (!propertyControls.ContainsKey(objectType))
            {
                DefaultPropertyGrid.SelectedObject = selectedObject;
                return;
            }

            // BeginUpdate and EndUpdate bracket the per-page changes, and the finally block keeps
            // them paired even if a tab update throws.
            tabControl.BeginUpdate();
            try
            {
                foreach (var tab in propertyControls[objectType])
                {
                    // Pages without a control are skipped and keep the visibility that
                    // UpdateSelectedObjectType gave them.
                    if (tab.Controls.Count > 0)
                    {
                        var propertyObjectType = objectType;
                        var dataSource = GetDataSourceForTab(tab, ref propertyObjectType);
                        UpdateTab(tab, dataSource);
                    }
                }
            }
            finally
            {
                tabControl.EndUpdate();
            }
        }

        private void UpdateSelectedObjectType()
        {
            var type = selectedObject.GetType();
            // Runs only when the type changes, so a new object of the same type keeps the pages
            // already shown, and UpdateSelectedObject refreshes them.
            if (objectType == type)
            {
                return;
            }

            objectType = type;
            var hasPropertyControlForThisType = propertyControls.ContainsKey(objectType);
            var tabs = hasPropertyControlForThisType ? propertyControls[objectType] : null;

            tabControl.BeginUpdate();
            try
            {
                // Every page is hidden unless it is registered for the new type, and this includes
                // association pages and the default page.
                foreach (XtraTabPage tabPage in tabControl.TabPages)
                {
                    // While this control has an active child, focus moves to each currently
                    // visible page before its visibility is changed.
                    if (tabPage.PageVisible && ActiveControl != null)
                    {
                        tabPage.Focus();
                    }

                    tabPage.PageVisible = tabs != null && tabs.Contains(tabPage);
                }

                // Undoes the loop's hiding of the default page, which is never in any type's list,
                // whenever the new type has no tabs of its own.
                defaultTabPage.PageVisible = !hasPropertyControlForThisType;

                // Restores the page the user last selected for this type, as recorded by
                // tabControl_SelectedPageChanged.
                if (hasPropertyControlForThisType && (preferredTabPage.ContainsKey(objectType)))
                {
                    tabControl.SelectedTabPage = preferredTabPage[objectType];
                }
            }
            finally
            {
                tabControl.EndUpdate();
            }
        }

        private void ClearSelectedObject()
        {
            objectType = null;

            foreach (XtraTabPage page in tabControl.TabPages)
            {
                page.PageVisible = false;
            }
        }

        /// <summary>
        /// The handler re-invokes itself on the control's thread whenever it is called from another
        /// thread, before touching any page.
        /// </summary>
        private void DataEventPublisher_OnChanged(object sender, PublishEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new DataEventPublisherEventDelegate(DataEventPublisher_OnChanged), sender, e);
                return;
            }

            // A change to any other object matters only when an association tab of the selected
            // type shows an object of the changed object's type; in that case every association is
            // walked again.
            if (sender != SelectedObject)
            {
                if (sender != null && IsShowingAssociationTabForType(sender.GetType()))
                {
                    UpdateAssociations();
                }

                return;
            }

            if (objectType == null || !propertyControls.ContainsKey(objectType))
            {
                return;
            }

            foreach (var page in propertyControls[objectType])
            {
                if (page.Controls.Count > 0)
                {
                    // Visibility is first taken from the control alone, and UpdateTab runs only
                    // when the data source fits the expected type. A property that now returns
                    // null therefore keeps its old object, and its page stays as visible as its
                    // control reports.
                    page.PageVisible = ((IPropertyControl)page.Controls[0]).IsVisible;
                    var propertyObjectType = objectType;
                    var dataSource = GetDataSourceForTab(page, ref propertyObjectType);
                    if (propertyObjectType.IsInstanceOfType(dataSource))
                    {
                        UpdateTab(page, dataSource);
                    }
                }
            }
        }

        /// <summary>
        /// Records the user's choice of page for each type, except during flagged refreshes or
        /// registrations and while nothing is selected.
        /// </summary>
        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (!updatingTabControl && objectType != null && e.Page != null)
            {
                preferredTabPage[objectType] = e.Page.TabControl.SelectedTabPage;
            }
        }

        /// <summary>
        /// The control must also be a WinForms Control, or an exception is thrown. The page is
        /// added hidden, is titled by nameOverride when that is non-empty or else by the control's
        /// Name, and is registered for localization against the given type.
        /// </summary>
        private XtraTabPage BuildTabPageForControl(IPropertyControl control, Type type, string nameOverride = null)
        {
            var ctrl = control as Control;
            if (ctrl == null)
            {
                throw new Exception("control is not of type Control");
            }

            var userControl = control as UserControl;
            if (userControl != null)
            {
                // With AutoScroll on, a UserControl whose content is larger than the page can be
                // scrolled.
                userControl.AutoScroll = true;
            }

            var page = new XtraTabPage();
            page.Controls.Add(ctrl);
            ctrl.Dock = DockStyle.Fill;
            page.Text = string.IsNullOrEmpty(nameOverride) ? control.Name : nameOverride;
            page.PageVisible = false;
            tabControl.TabPages.Add(page);

            LocalizationSupport.RegisterAndTranslate(type, page);

            return page;
        }

        private void ClearAssociationsForType(Type type)
        {
            if (HasAssociations(type))
            {
                associations.Remove(type);
            }
        }

        public bool IsUsed { get; private set; }

        /// <summary>
        /// Assigning the same reference again only repeats the attention call for
        /// ActivateAndShowInTree and stops there, unless the object implements
        /// IHasSelectedSubObject, in which case it is displayed again.
        /// </summary>
        public object SelectedObject
        {
            get => selectedObject;
            set
            {
                if (ReferenceEquals(selectedObject, value))
                {
                    if (requestedReactionType == PropertyEditorReactionType.ActivateAndShowInTree)
                    {
                        FormsSupport.AttractUserAttention(this, tabControl.SelectedTabPage!.Text, FormsSupport.IsTreeVisible(this));
                    }

                    if (!(selectedObject is IHasSelectedSubObject))
                    {
                        return;
                    }
                }

                selectedObject = value;
                // delayed execution: delayed until ui finished rendering
                Delayed.Invoke(DisplaySelectedObject);
            }
        }

        /// <summary>
        /// The property name is taken from the expression and is resolved on T when each tab is
        /// registered.
        /// </summary>
        public void BuildPropertyControlTabsForProperty<T>(Expression<Func<T, object>> property, params IPropertyControl[] controls)
        {
            BuildPropertyControlTabsForProperty(typeof(T), StaticReflection.GetMemberName(property), controls);
        }

        /// <summary>
        /// A single page is shared by all the given types; it is localized against the first type
        /// and has no property binding.
        /// </summary>
        public void BuildPropertyControlTabForTypes(IPropertyControl control, params Type[] types)
        {
            BuildAndRegisterPropertyControlTab(control, null, types);
        }

        public void BuildPropertyControlTabsForType(Type type, params IPropertyControl[] controls)
        {
            BuildPropertyControlTabsForProperty(type, null, controls);
        }

        private void BuildPropertyControlTabsForProperty(Type type, string property, params IPropertyControl[] controls)
        {
            foreach (var control in controls)
            {
                BuildAndRegisterPropertyControlTab(control, property, type);
            }
        }

        private void BuildAndRegisterPropertyControlTab(IPropertyControl control, string property, params Type[] types)
        {
            // A control already placed in a page has a Parent, so registering it a second time
            // throws instead of moving it between pages.
            if (((Control)control).Parent != null)
            {
                throw new Exception("Cannot register the same property control more than once: " + control);
            }

            try
            {
                // The flag keeps page additions from overwriting the preferred page. IsUsed is set
                // in the finally block, so it becomes true even when building throws.
                updatingTabControl = true;

                // At least one type is needed: with an empty array, types[0] throws
                // IndexOutOfRangeException.
                var page = BuildTabPageForControl(control, types[0]);
                foreach (var type in types)
                {
                    RegisterTabPageForProperty(control, property, type, page);
                }
            }
            finally
            {
                updatingTabControl = false;
                IsUsed = true;
            }
        }

        private void RegisterTabPageForProperty(IPropertyControl control, string property, Type type, XtraTabPage page)
        {
            // The binding is keyed by control, so when one control is registered for several types
            // with a property, the lookup keeps the last type's PropertyInfo.
            if (!string.IsNullOrEmpty(property))
            {
                properties[control] = type.GetProperty(property);
            }

            if (!propertyControls.ContainsKey(type))
            {
                propertyControls.Add(type, new List<XtraTabPage> { page });
            }
            else
            {
                propertyControls[type].Add(page);
            }
        }

        /// <summary>
        /// Delayed registration only stores a factory; nothing is built until
        /// DisplayCurrentlySelectedObject meets an object of exactly this type.
        /// </summary>
        public void BuildDelayedPropertyControlsForType(Type type, params CreatePropertyControlDelegate[] controls)
        {
            BuildDelayedPropertyControlsForProperty(type, null, controls);
        }

        public void BuildDelayedPropertyControlsForProperty<T>(Expression<Func<T, object>> property, params CreatePropertyControlDelegate[] controls)
        {
            BuildDelayedPropertyControlsForProperty(typeof(T), StaticReflection.GetMemberName(property), controls);
        }

        /// <summary>
        /// The same factory is stored once per type, so each type later gets its own control and
        /// page.
        /// </summary>
        public void BuildDelayedPropertyControlForTypes(CreatePropertyControlDelegate control, params Type[] types)
        {
            foreach (var type in types)
            {
                AddPropertyDefinition(type, null, control);
            }
        }

        private void BuildDelayedPropertyControlsForProperty(Type type, string property, params CreatePropertyControlDelegate[] controls)
        {
            foreach (var control in controls)
            {
                AddPropertyDefinition(type, property, control);
            }
        }

        private void AddPropertyDefinition(Type type, string property, CreatePropertyControlDelegate control)
        {
            var definition = new DynamicPropertyControlDefinition { Type = type, Property = property, CreateMethod = control };
            definitions.Add(definition);
        }

        /// <summary>
        /// Each property gets its own tab, filled by UpdateAssociations with that property's value
        /// on the selected object and shown by a control the factory makes for the property's
        /// declared type.
        /// </summary>
        public void AddAssociationsForType<T>(params Expression<Func<T, object>>[] associatedProperties)
        {
            foreach (var associatedProperty in associatedProperties)
            {
                AddAssociationForType(associatedProperty);
            }
        }

        public void AddAdditionalPropertyControlForType<T>(Expression<Func<T, object>> associatedProperty)
        {
            AddAdditionalPropertyControlForType(associatedProperty, null);
        }

        private void AddAssociationForType<T>(Expression<Func<T, object>> associatedProperty)
        {
            AddAssociationForType(associatedProperty, null);
        }

        private void AddAssociationForType<T>(Expression<Func<T, object>> associatedProperty, IPropertyControl control)
        {
            var propertyInfo = StaticReflection.GetPropertyInfo(associatedProperty);
            var propertyType = propertyInfo.PropertyType;

            var propertyControl = control ?? PropertyControlFactory<object>.GetPropertyControlForType(propertyType);
            // The control's Name becomes the tab text, because no name override is passed below.
            propertyControl.Name = propertyInfo.Name;

            AddAssociationForType(typeof(T), propertyInfo, propertyControl);
        }

        private void AddAssociationForType(Type type, PropertyInfo propertyInfo, IPropertyControl control, string nameOverride = null)
        {
            // Both lookups are created together and appended to together, so the property and page
            // lists for a type stay index-aligned.
            if (!HasAssociations(type))
            {
                associations[type] = new List<PropertyInfo>();
                associatedTabs[type] = new List<XtraTabPage>();
            }

            var properties = associations[type];
            var pages = associatedTabs[type];

            properties.Add(propertyInfo);

            var page = BuildTabPageForControl(control, type, nameOverride);
            pages.Add(page);
        }

        private void AddAdditionalPropertyControlForType<T>(Expression<Func<T, object>> associatedProperty, IPropertyControl control)
        {
            // With no PropertyInfo, the association tab is fed the source object itself, and the
            // expression's member name serves only as the tab text.
            var propertyControl = control ?? PropertyControlFactory<T>.GetPropertyControl(associatedProperty);
            var name = StaticReflection.GetMemberName(associatedProperty);

            AddAssociationForType(typeof(T), null, propertyControl, name);
        }

        private void InitializeComponent()
        {
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.titleLabel = new System.Windows.Forms.Label();
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.SuspendLayout();
            //
            // toolBar
            //
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(363, 31);
            this.toolBar.TabIndex = 0;
            this.toolBar.Text = "toolStrip1";
            this.toolBar.Visible = false;
            //
            // titleLabel
            //
            this.titleLabel.AutoSize = true;
            this.titleLabel.BackColor = System.Drawing.Color.Transparent;
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.Location = new System.Drawing.Point(0, 0);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(0, 17);
            this.titleLabel.TabIndex = 2;
            //
            // tabControl
            //
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.True;
            this.tabControl.Location = new System.Drawing.Point(0, 17);
            this.tabControl.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.False;
            this.tabControl.Name = "tabControl";
            this.tabControl.Size = new System.Drawing.Size(363, 435);
            this.tabControl.TabIndex = 3;
            this.tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControl_SelectedPageChanged);
            //
            // DynamicPropertyControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.toolBar);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DynamicPropertyControl";
            this.Size = new System.Drawing.Size(363, 452);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private readonly XtraTabPage defaultTabPage;
        /// <summary>
        /// Exact type of the object whose tabs are shown; it is null when nothing is shown, which
        /// also stops preference tracking.
        /// </summary>
        private Type objectType;
        /// <summary>
        /// The last reaction other than DisplayNothing that arrived with a selection.
        /// </summary>
        private PropertyEditorReactionType requestedReactionType;
        private object selectedObject;
        /// <summary>
        /// True while code changes the pages, so page switches made then are not stored as user
        /// preferences.
        /// </summary>
        private bool updatingTabControl;
        private IContainer components;
        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.Label titleLabel;
        private DevExpress.XtraTab.XtraTabControl tabControl;
        /// <summary>
        /// For each type, the association pages in the same order as that type's properties in
        /// associations.
        /// </summary>
        private readonly Dictionary<Type, List<XtraTabPage>> associatedTabs = new();
        /// <summary>
        /// For each type, the properties whose values feed association tabs; a null entry stands
        /// for the source object itself.
        /// </summary>
        private readonly Dictionary<Type, List<PropertyInfo>> associations = new();
        /// <summary>
        /// Factories waiting for the first object of their type; each is removed once its tab is
        /// built.
        /// </summary>
        private readonly List<DynamicPropertyControlDefinition> definitions = new();
        /// <summary>
        /// For each type, the page the user last selected.
        /// </summary>
        private readonly Dictionary<Type, XtraTabPage> preferredTabPage = new();
        /// <summary>
        /// The property each bound control shows from the selected object; controls missing from
        /// this lookup show the selected object itself.
        /// </summary>
        private readonly Dictionary<IPropertyControl, PropertyInfo> properties = new();
        /// <summary>
        /// For each type, the pages registered directly for objects of that type.
        /// </summary>
        private readonly Dictionary<Type, List<XtraTabPage>> propertyControls = new();
    }
}
