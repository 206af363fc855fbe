/*
 * Binds a DevExpress TreeList in unbound mode to an object graph, one column per bindable property
 * and one node per child object. Initialize builds the columns from the root type or the named
 * properties and stores each column's BindPropertyInfo in its Tag. SetValue and Refresh then
 * rebuild the nodes by recursively walking properties marked with ChildAttribute. The node maps
 * and the list of watched sub-lists are shared with the DataEventPublisher handlers, which
 * re-display a changed object or schedule a full reload when a watched list changes. Cell edits
 * are written back through the column's BindPropertyInfo inside an undo action and a delay scope,
 * and mouse-up handling opens combo, check, link, popup and button editors by hand; Initialize
 * must run before any load, because every handler reads the column tags.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    #region TreeListBinding 

    public class TreeListBinding : ControlBinding
    {
        private const bool hideRootNodes = false;
        /// <summary>
        /// Root ChildObject of the last load, set by DoLoadTree and cleared by
        /// InitializeTreeControl; Refresh reloads from it, or from the first key of treeListNodes
        /// when it is null.
        /// </summary>
        private ChildObject hiddenFirstNodes;

        /// <summary>
        /// Maps each displayed data object to its node so a publisher event for that object can
        /// find the row. Only shown nodes are added, and if the same object appears twice the later
        /// node replaces the earlier one.
        /// </summary>
        private readonly Dictionary<object, TreeListNode> dataNodes = new Dictionary<object, TreeListNode>();
        /// <summary>
        /// Every IList read from a child property during the current load; a list-modified event
        /// from one of these triggers a full reload.
        /// </summary>
        private readonly List<IList> subLists = new List<IList>();
        private readonly TreeList treeList;
        /// <summary>
        /// Maps each node's ChildObject wrapper (the node Tag) to its node; cleared and refilled on
        /// every load.
        /// </summary>
        private readonly Dictionary<ChildObject, TreeListNode> treeListNodes = new Dictionary<ChildObject, TreeListNode>();


        #region construction

        /// <summary>
        /// The constructor with the databound component as a parameter.
        /// </summary>
        /// <param name="component">The component.</param>
        public TreeListBinding(Component component)
            : base(component)
        {
            // Throws InvalidCastException if the bound component is not a TreeList.
            treeList = (TreeList)component;
            // The static publisher keeps this binding reachable while these handlers are attached,
            // until the tree list is disposed.
            // OnChanged and OnAfterChange both re-display the changed object.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged += DataEventPublisher_OnAfterChange;
            // The Disposed handler is the only place these subscriptions are removed.
            treeList.Disposed += TreeList_Disposed;
        }

        /// <summary>
        /// Detaches exactly the four handlers attached by the constructor, including itself, so
        /// publisher events no longer reach this binding.
        /// </summary>
        private void TreeList_Disposed(object sender, EventArgs e)
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged -= DataEventPublisher_OnAfterChange;
            treeList.Disposed -= TreeList_Disposed;
        }

        #endregion

        #region IBindingControl Implementation (very minimal)      

        /// <summary>
        /// Rebuilds the whole tree from the stored root. If there is neither a stored root nor any
        /// node, nothing is loaded and the cleared maps stay empty, so later publisher events are
        /// ignored until SetValue runs.
        /// </summary>
        public override void Refresh()
        {
            Dictionary<ChildObject, TreeListNode> itr = treeListNodes;
            ChildObject firstNode = hiddenFirstNodes ?? itr.Keys.FirstOrDefault();

            // clean up
            subLists.Clear();
            dataNodes.Clear();

            if (firstNode != null)
            {
                // Layout is suspended around the rebuild and resumed after it.
                treeList.SuspendLayout();
                LoadTree(firstNode);
                treeList.ResumeLayout();
            }
        }

        /// <summary>
        /// Intentionally empty; editability is decided per cell in treeList_CustomNodeCellEdit
        /// instead.
        /// </summary>
        public override void SetEnabled(bool enabled)
        {
        }

        /// <summary>
        /// For a list-typed property the columns come from the element type returned by
        /// GetGenericType, so a List&lt;T&gt; property yields columns for T's properties rather
        /// than List's.
        /// </summary>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            Type type = propertyInfo.PropertyType;

            if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
            {
                type = GetGenericType(propertyInfo.PropertyType);
            }

            // Columns are built before base.Initialize runs.
            InitializeTreeControl(type, properties);

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// An explicit rootObjectType takes precedence over both the property type and a list's
        /// element type.
        /// </summary>
        public override void Initialize(BindPropertyInfo propertyInfo, Type rootObjectType, params string[] properties)
        {
            Type type = propertyInfo.PropertyType;

            if (rootObjectType != null)
            {
                type = rootObjectType;
            }
            else if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
            {
                type = GetGenericType(propertyInfo.PropertyType);
            }

            InitializeTreeControl(type, properties);

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// Reloads only when the tree is empty or the first node's inner data object is a different
        /// instance (object != compares references). Passing the same instance again does nothing;
        /// changes inside it reach the tree through the publisher handlers.
        /// </summary>
        public override void SetValue(object value)
        {
            TreeListNodes nodes = treeList.Nodes;

            if (nodes.Count == 0 || TreeViewControl.GetInnerDataObject(nodes[0].Tag) != value)
            {
                LoadTree(value);
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Attached to both OnAfterChange and OnChanged. Membership is checked by reference, and
        /// the node is then fetched with the dictionary's own key equality; UpdateNode also
        /// refreshes every ancestor row.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // refresh nodes related to sender, so its value will be re-displayed.
            if (dataNodes.Keys.Any(dn => ReferenceEquals(dn, sender)))
            {
                UpdateNode(dataNodes[sender]);
            }
        }

        /// <summary>
        /// Only lists collected during the last load are watched; the reload is handed to
        /// Delayed.Invoke as ThreadSafeRefresh instead of running inline here.
        /// </summary>
        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (subLists.Contains((IList) sender))
            {
                Delayed.Invoke(new EmptyDelegate(ThreadSafeRefresh));
            }
        }

        #endregion

        #region misc functions

        /// <summary>
        /// Adds one node for child and recurses into its children. A null DataObject is skipped
        /// together with its whole subtree. When show is false no node is created and node stays
        /// null, so the children are appended at top level; only the root can be hidden, since
        /// every recursive call passes true.
        /// </summary>
        private void AppendNode(TreeList treeList, TreeListNode parent, ChildObject child, bool show)
        {
            if (child.DataObject == null)
            {
                return;
            }

            TreeListNode node = null;

            if (show)
            {
                // The ChildObject is passed as the node Tag; other methods unwrap it with
                // TreeViewControl.GetInnerDataObject.
                node = treeList.AppendNode(null, parent, child);
                treeListNodes[child] = node;

                dataNodes[child.DataObject] = node;
                // The node is added to both maps before its values are written, and UpdateNode
                // then also refreshes the rows above it.
                UpdateNode(node);
            }

            // GetChildren also records every child list in subLists as a side effect, which is
            // what lets list modifications trigger a reload.
            IEnumerable<ChildObject> children = GetChildren(child.DataObject);
            foreach (ChildObject c in children)
            {
                AppendNode(treeList, node, c, true);
            }
        }

        /// <summary>
        /// A property counts as a child only if it carries ChildAttribute. It is then included when
        /// the parent does not implement IVisibleEnabled, when the attribute sets AlwaysVisible, or
        /// when the parent reports the property visible; completeSelection comes from the attribute
        /// whether or not the property is included.
        /// </summary>
        private bool IsChild(object parent, PropertyInfo property, out bool completeSelection)
        {
            var childAttribute = property.GetAttribute<ChildAttribute>();

            if (childAttribute == null)
            {
                completeSelection = false;
                return false;
            }

            completeSelection = childAttribute.CompleteSelection;
            var visibleEnabled = parent as IVisibleEnabled;
            return visibleEnabled == null || childAttribute.AlwaysVisible || visibleEnabled.IsVisible(property.Name);
        }


        /// <summary>
        /// Returns the child objects of parent in GetProperties order. Each item of a list-valued
        /// child property becomes its own ChildObject with that property's CompleteSelection flag,
        /// and the list itself is recorded in subLists. A non-list value, including null, is
        /// wrapped as one child; AppendNode later drops the null ones.
        /// </summary>
        private IEnumerable<ChildObject> GetChildren(object parent)
        {
            var children = new List<ChildObject>();
            foreach (var property in parent.GetType().GetProperties())
            {
                bool completeSelection;
                if (IsChild(parent, property, out completeSelection))
                {
                    object child = property.GetValue(parent, null);

                    var list = child as IList; // don't need complete selection for a list
                    if (list != null)
                    {
                        var items = list.Cast<object>().Select(item => new ChildObject(item, completeSelection));
                        children.AddRange(items);

                        subLists.Add(list);
                    }
                    else
                    {
                        var item = new ChildObject(child, completeSelection);
                        children.Add(item);
                    }
                }
            }

            return children;
        }

        /// <summary>
        /// Writes every column's current value into the unbound node, then invalidates it and
        /// repeats for each ancestor up to the root.
        /// </summary>
        private void UpdateNode(TreeListNode node)
        {
            // update unbound columns!
            foreach (TreeListColumn column in node.TreeList.Columns)
            {
                var bindPropertyInfo = column.Tag as BindPropertyInfo;
                var data = TreeViewControl.GetInnerDataObject(node.Tag);

                // Enum, string and primitive data have no properties to show, so only the column
                // with AbsoluteIndex 0 gets text and the other columns keep their values; an enum
                // is shown through DisplayItem's text.
                if (data is Enum || data is string || data.GetType().IsPrimitive)
                {
                    // use first column for primitive values
                    if (column.AbsoluteIndex == 0)
                    {
                        if (data is Enum)
                        {
                            data = new DisplayItem((Enum) data);
                        }

                        node.SetValue(column.FieldName, data.ToString());
                    }
                }
                else
                {
                    // When the column's property is declared on a type the data is not an instance
                    // of, the same-named property is looked up on the data's runtime type. For
                    // example, a column built for Name on one type still shows Name of an
                    // unrelated type that has such a property; if none exists, the cell is left
                    // unchanged.
                    if (!bindPropertyInfo.DeclaringType.IsInstanceOfType(data))
                    {
                        bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(data.GetType(), bindPropertyInfo.Name);
                    }

                    if (bindPropertyInfo != null)
                    {
                        object value = bindPropertyInfo.GetUserValue(data);

                        // set enum value as DisplayItem
                        if (value is Enum)
                        {
                            value = new DisplayItem((Enum) value);
                        }

                        // replace NaN value.
                        if (value is double && double.IsNaN((double) value))
                        {
                            // NaN is stored as -1 rather than NaN.
                            node.SetValue(column.FieldName, -1);
                        }
                        else
                        {
                            node.SetValue(column.FieldName, value);
                        }
                    }
                }
            }

            node.TreeList.InvalidateNode(node);
            // Parent rows are refreshed as well, so any parent value that depends on this child is
            // re-displayed.
            if (node.ParentNode != null)
            {
                UpdateNode(node.ParentNode);
            }
        }

        /// <summary>
        /// Rebuilds all nodes from data inside DataEventPublisher.InvokeWithoutPublishingEvents.
        /// The focused and selected node Ids are captured before the nodes are cleared and
        /// reapplied afterwards by Id, matching whatever node carries the same Id in the new tree.
        /// </summary>
        private void LoadTree(object data)
        {
            int focusedNodeId = -1;
            int[] selectedNodeIds = new int[0];

            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                try
                {
                    treeList.BeginUnboundLoad();

                    focusedNodeId = GetFocusedNodeId(treeList);
                    selectedNodeIds = GetSelectedNodeId(treeList);

                    treeList.ClearNodes(); // clear nodes it will remove also hidden nodes
                    DoLoadTree(data);
                }
                finally
                {
                    // Running in finally keeps EndUnboundLoad paired with BeginUnboundLoad even if
                    // DoLoadTree throws; after every load the columns are best-fitted and all
                    // nodes are expanded.
                    treeList.EndUnboundLoad();
                    treeList.BestFitColumns();

                    treeList.ExpandAll();

                    RestoreSelectedNode(treeList, selectedNodeIds);
                    RestoreFocusedNode(treeList, focusedNodeId);
                }
            });

            return;
        }

        /// <summary>
        /// Copies the Ids of the selected nodes, or returns an empty array when nothing is
        /// selected.
        /// </summary>
        private static int[] GetSelectedNodeId(TreeList treeList)
        {
            if (treeList.Selection != null && treeList.Selection.Count > 0)
            {
                var selectedIds = new int[treeList.Selection.Count];
                for (int i = 0; i < treeList.Selection.Count; i++)
                {
                    selectedIds[i] = treeList.Selection[i].Id;
                }

                return selectedIds;
            }

            return new int[0];
        }

        private static int GetFocusedNodeId(TreeList treeList)
        {
            // -1 means no focused node; FindNodeByID(-1) finds nothing, so RestoreFocusedNode then
            // does nothing.
            int focusedNodeId = -1;
            if (treeList.FocusedNode != null)
            {
                focusedNodeId = treeList.FocusedNode.Id;
            }
            return focusedNodeId;
        }

        private void RestoreFocusedNode(TreeList treeList, int focusedNodeId)
        {
            TreeListNode focusedNode = treeList.FindNodeByID(focusedNodeId);
            if (focusedNode != null)
            {
                treeList.SetFocusedNode(focusedNode);
            }
        }


        /// <summary>
        /// Clears the current selection first, then re-adds only the Ids that still resolve to a
        /// node; missing Ids are skipped silently.
        /// </summary>
        private void RestoreSelectedNode(TreeList treeList, int[] selectedNodeIds)
        {
            treeList.Selection.Clear();
            for (int i = 0; i < selectedNodeIds.Length; i++)
            {
                TreeListNode node = treeList.FindNodeByID(selectedNodeIds[i]);
                if (node != null)
                {
                    treeList.Selection.Add(node);
                }
            }
        }

        /// <summary>
        /// Resets all three maps so nodes and lists from the previous load cannot receive events.
        /// </summary>
        private void DoLoadTree(object data)
        {
            treeListNodes.Clear();
            dataNodes.Clear();
            subLists.Clear();

            // Data that is already a ChildObject is used as is. Otherwise it is wrapped and takes
            // its complete-selection flag from its type. Null data is wrapped without the flag.
            ChildObject childObject = data as ChildObject ?? new ChildObject(data, data != null && data.GetType().IsCompleteSelection());
            // Stored so Refresh can reload from the same root later.
            hiddenFirstNodes = childObject;

            // OptionsView.ShowRoot decides whether the root itself gets a node or its children
            // become the top-level nodes.
            AppendNode(treeList, null, childObject, treeList.OptionsView.ShowRoot);
        }

        /// <summary>
        /// Rebuilds every column for type: either the named properties in the given order, or all
        /// properties from PropertyInfoSupport.GetProperties when no names are given. Properties
        /// are filtered, and only kept ones advance j, so columns are named Column0, Column1 and so
        /// on without gaps. The Panel c is a scratch container passed to BindSupport.Bind for each
        /// column and assigned a fresh object at the end.
        /// </summary>
        private void InitializeTreeControl(Type type, string[] columns)
        {
            treeList.Columns.Clear();

            hiddenFirstNodes = null;

            // init
            var shownProperties = new BindPropertyInfo[columns.Length];

            if (columns.Length > 0)
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    shownProperties[i] = PropertyInfoSupport.GetPropertyInfo(type, columns[i]);
                }
            }
            else
            {
                shownProperties = PropertyInfoSupport.GetProperties(type).ToArray();
            }

            // Header rows are 40 high if any shown property has a unit, otherwise 20.
            SetTreeListColumnsPanelHeight(shownProperties);

            var c = new Panel();
            int j = 0;

            foreach (var propertyInfo in shownProperties)
            {
                // Skips members that are not properties, collection-typed properties, indexers
                // named Item, properties marked [Browsable(false)] and properties without a public
                // getter.
                if (propertyInfo.MemberType != MemberTypes.Property)
                {
                    continue;
                }

                // Ignore properties that implement ICollection.
                if (propertyInfo.PropertyType.GetInterface(typeof (ICollection).Name) != null)
                {
                    continue;
                }

                // ignore 'Item' property(Indexers). 
                if (propertyInfo.Name.Equals("Item"))
                {
                    continue;
                }

                // evaluate [Browsable(false)] attribute.
                if (Attribute.IsDefined(propertyInfo, typeof (BrowsableAttribute), true))
                {
                    var attr = Attribute.GetCustomAttribute(propertyInfo, typeof (BrowsableAttribute));
                    if (attr.Equals(BrowsableAttribute.No))
                    {
                        continue;
                    }
                }

                // only get and public
                if (!propertyInfo.CanRead || !propertyInfo.GetGetMethod().IsPublic)
                {
                    continue;
                }

                treeList.Columns.Add();

                // Columns were cleared above and j counts only added columns, so index j is always
                // the column just added.
                TreeListColumn c0 = treeList.Columns[j];

                // set value, fixed.
                if (Attribute.IsDefined(propertyInfo, typeof (PropertyOrderAttribute)))
                {
                    // A property whose PropertyOrderAttribute has PrimaryRank 0 is pinned to the
                    // left edge.
                    if (((PropertyOrderAttribute) Attribute.GetCustomAttribute(propertyInfo, typeof (PropertyOrderAttribute))).PrimaryRank == 0)
                    {
                        c0.Fixed = FixedStyle.Left;
                    }
                }

                // bind texts
                if (propertyInfo.PropertyType == typeof (string) || propertyInfo.PropertyType == typeof (bool) || propertyInfo.PropertyType == typeof(bool?))
                {
                    BindSupport.Bind(c, c0, type, propertyInfo.Name, BindingType.Label);
                }
                else
                {
                    // need to also bind unit here
                    BindSupport.Bind(c, c0, type, propertyInfo.Name, BindingType.LabelAndUnit);
                }

                // set column name, caption.
                SetColumnCaptionAndName(c0, propertyInfo, j);

                // set type
                if (propertyInfo.PropertyType == typeof(bool) || propertyInfo.PropertyType == typeof(bool?))
                {
                    c0.UnboundType = UnboundColumnType.Boolean;

                    c0.ColumnEdit = new RepositoryItemCheckEdit();
                    ((RepositoryItemCheckEdit)c0.ColumnEdit).NullStyle = StyleIndeterminate.Unchecked;
                    ((RepositoryItemCheckEdit)c0.ColumnEdit).AllowGrayed = false;
                    ((RepositoryItemCheckEdit)c0.ColumnEdit).CheckStateChanged += TreeListRepositoryItemChanged;
                }
                else if (propertyInfo.PropertyType == typeof(int))
                {
                    c0.UnboundType = UnboundColumnType.Integer;
                }
                else if (propertyInfo.PropertyType == typeof(double))
                {
                    c0.UnboundType = UnboundColumnType.Decimal;
                    // A double whose format starts with E (in any case) gets a plain text editor;
                    // otherwise a spin editor with its buttons removed, the property's null-input
                    // rule and the property's format as a custom edit format.
                    if (!propertyInfo.GetFormat(null).ToUpper().StartsWith("E"))
                    {
                        c0.ColumnEdit = new RepositoryItemSpinEdit();

                        ((RepositoryItemSpinEdit)c0.ColumnEdit).Buttons.Clear(); // remove spin button
                        ((RepositoryItemSpinEdit)c0.ColumnEdit).AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;

                        c0.ColumnEdit.EditFormat.FormatType = FormatType.Custom;
                        c0.ColumnEdit.EditFormat.FormatString = propertyInfo.GetFormat(null);
                    }
                    else
                    {
                        c0.ColumnEdit = new RepositoryItemTextEdit();
                    }
                }
                else if (propertyInfo.PropertyType == typeof(DateTime))
                {
                    c0.UnboundType = UnboundColumnType.DateTime;
                }
                else if (propertyInfo.PropertyType == typeof(string))
                {
                    c0.UnboundType = UnboundColumnType.String;
                }
                else if (propertyInfo.PropertyType == typeof(System.Drawing.Image))
                {
                    // Image columns use a picture editor with Boolean as the unbound type; every
                    // other type also gets Boolean and no editor.
                    c0.UnboundType = UnboundColumnType.Boolean;
                    var repositoryItemPictureEdit = new RepositoryItemPictureEdit();
                    c0.ColumnEdit = repositoryItemPictureEdit;
                }
                else
                {
                    // not convertible set to read only
                    c0.UnboundType = UnboundColumnType.Boolean;
                }

                // Integer and decimal columns also display with the property's format as a numeric
                // format.
                if (c0.UnboundType == UnboundColumnType.Integer || c0.UnboundType == UnboundColumnType.Decimal)
                {
                    c0.Format.FormatType = FormatType.Numeric;
                    c0.Format.FormatString = propertyInfo.GetFormat(null);
                }

                // common settings
                c0.Visible = true;
                c0.Caption = "";
                c0.OptionsColumn.AllowSort = false;
                c0.OptionsColumn.AllowMove = false;
                // Type-level editability only; it is narrowed per cell in
                // treeList_CustomNodeCellEdit.
                c0.OptionsColumn.AllowEdit = propertyInfo.IsEnabled(null);
                c0.AppearanceHeader.TextOptions.WordWrap = WordWrap.Default;
                c0.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                c0.AppearanceHeader.TextOptions.VAlignment = VertAlignment.Center;
                c0.AppearanceHeader.Options.UseTextOptions = true;

                // Every handler below casts column.Tag to BindPropertyInfo, so each column must
                // carry one.
                c0.Tag = propertyInfo;

                j++;
            }

            // bind events!
            treeList.CellValueChanged -= treeList_CellValueChanged;
            treeList.CellValueChanged += treeList_CellValueChanged;
            treeList.CustomNodeCellEdit -= treeList_CustomNodeCellEdit;
            treeList.CustomNodeCellEdit += treeList_CustomNodeCellEdit;

            // custom draw
            treeList.CustomDrawNodeCell -= treeList_CustomDrawNodeCell;
            treeList.CustomDrawNodeCell += treeList_CustomDrawNodeCell;

            // buton click in editing mode
            treeList.MouseUp -= treeList_MouseUp;
            treeList.MouseUp += treeList_MouseUp;

            BindSupport.Assign(c, new object());
        }

        /// <summary>
        /// Ignores negative indexes. FieldName is the key UpdateNode uses in node.SetValue, so it
        /// must match Name.
        /// </summary>
        private void SetColumnName(TreeListColumn column, int index)
        {
            if (index < 0)
            {
                return;
            }

            column.Name = "Column" + index;
            column.FieldName = "Column" + index;
        }

        private void SetColumnCaptionAndName(TreeListColumn column, BindPropertyInfo memberInfo, int index)
        {
            SetColumnName(column, index);
            column.Caption = GetColumnName(memberInfo);
        }

        /// <summary>
        /// Returns the translated caption, adding the unit only for double properties; for example,
        /// text "Flow" with unit "m3/h" gives "Flow m3/h", while an int property gives "Flow".
        /// </summary>
        private string GetColumnName(BindPropertyInfo propertyInfo)
        {
            Type sourceType = propertyInfo.ReflectedType;
            string propertyName = propertyInfo.Name;
            string text = LocalizationManager.GetTranslatedText(sourceType, propertyName);
            string unit = propertyInfo.GetUnitString();

            if (propertyInfo.PropertyType != typeof(double))
            {
                return text;
            }

            return text + " " + unit;
        }

        /// <summary>
        /// The sender is the in-place check editor hosted by the tree list; PostEditor commits its
        /// value so CellValueChanged fires on every toggle.
        /// </summary>
        private void TreeListRepositoryItemChanged(object sender, EventArgs e)
        {
            ((TreeList)((Control)sender).Parent).PostEditor();
        }

        /// <summary>
        /// Writes an edited cell back to the data object. Edits are ignored while
        /// BindSupport.Loading is set and for read-only properties. Otherwise the value is
        /// converted and set inside an undo action and a delay scope, and the finally block ends
        /// both and publishes Changed(data), including when the write is skipped for a null value.
        /// </summary>
        private void treeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (BindSupport.Loading)
            {
                return;
            }

            var bindPropertyInfo = (BindPropertyInfo)e.Column.Tag;
            object data = TreeViewControl.GetInnerDataObject(e.Node.Tag);

            if (!bindPropertyInfo.CanWrite)
            {
                return;
            }

            try
            {
                UndoRedoManager.Instance.BeginAction();

                Delayed.BeginDelay();

                object value = e.Value;

                // Automatic type convertions
                if (value is double || value is decimal || value is float || value is int)
                {
                    value = BindSupport.TryConvert2Double(e.Column, bindPropertyInfo, data, value);
                }
                else if (value is bool && BindSupport.GetMapping(e.Column) != null)
                {
                    value = value.Equals(true) ? BindSupport.GetMapping(e.Column) : null;
                }
                else if (value is DisplayItem)
                {
                    value = ((DisplayItem) value).Value;
                }

                // Only bool? accepts null here. For any other property null (an unchecked box on a
                // mapped column) writes nothing, and the finally block still runs. Values of another
                // type are converted with Convert.ChangeType, so an unconvertible value throws.
                if (!(bindPropertyInfo.PropertyType == typeof (bool?)))
                {
                    if (value == null) return;

                    if (value.GetType() != bindPropertyInfo.PropertyType)
                    {
                        // Example: a string value "5" for an int property becomes the int 5; a
                        // value of the property's exact type is stored unchanged.
                        value = Convert.ChangeType(value, bindPropertyInfo.PropertyType);
                    }
                }

                bindPropertyInfo.SetValue(data, value, null);
            }
            finally
            {
                // The delay ends before the undo action, so changes propagated there are still
                // recorded in the same action.
                Delayed.EndDelay(); // end delay is called, change is propagated here
                UndoRedoManager.Instance.EndAction();
                DataEventPublisher.Changed(data);
            }
        }

        /// <summary>
        /// Decides per cell whether the editor is read-only. A cell is editable only if the column
        /// allows edits, the data (when it implements IVisibleEnabled) enables that property, and
        /// the property is not CoreOnly impact unless BindSupport.enabledAll is set.
        /// </summary>
        private void treeList_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            var bindPropertyInfo = (BindPropertyInfo)e.Column.Tag;
            object data = TreeViewControl.GetInnerDataObject(e.Node.Tag);

            bool allowedge = e.Column.OptionsColumn.AllowEdit;
            var enabled = data as IVisibleEnabled;
            if (enabled != null)
            {
                allowedge = allowedge && enabled.IsEnabled(bindPropertyInfo.Name);
            }

            if (!BindSupport.enabledAll && bindPropertyInfo.GetImpact(null) == Impact.CoreOnly)
            {
                allowedge = false;
            }

            e.RepositoryItem.ReadOnly = !allowedge;

            var repositoryItemCheckEdit = e.RepositoryItem as RepositoryItemCheckEdit;
            if (repositoryItemCheckEdit != null)
            {
                // Gray is allowed only while the current value is null, so a null bool? shows as
                // indeterminate while a set value toggles between two states.
                repositoryItemCheckEdit.AllowGrayed = bindPropertyInfo.GetValue(data, null) == null;
            }
        }


        /// <summary>
        /// Resolves the property on the data's runtime type as UpdateNode does. A missing or
        /// invisible property paints the cell light gray and marks it handled, which skips the
        /// default drawing and hides the value.
        /// </summary>
        private void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var bindPropertyInfo = (BindPropertyInfo)e.Column.Tag;
            object data = TreeViewControl.GetInnerDataObject(e.Node.Tag);

            if (!bindPropertyInfo.DeclaringType.IsInstanceOfType(data))
            {
                bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(data.GetType(), bindPropertyInfo.Name);
            }

            bool visible = bindPropertyInfo != null && bindPropertyInfo.IsVisible(data);
            
            if (!visible)
            {
                e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                e.Handled = true;
                return;
            }

            // Selected rows keep the selection appearance; other rows get BindSupport colors, and
            // an empty back color leaves the default background.
            if (!e.Node.Selected)
            {
                Color foreColor = BindSupport.GetForeColor(null, data, bindPropertyInfo);
                Color backColor = BindSupport.GetBackColor(null, data, bindPropertyInfo);

                if (!backColor.Equals(Color.Empty))
                {
                    e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
                }

                e.Appearance.ForeColor = foreColor;
            }
        }

        private void SetTreeListColumnsPanelHeight(BindPropertyInfo[] shownProperties)
        {
            bool hasUnitsToShow = false;
            if (shownProperties != null && shownProperties.Length > 0)
            {
                hasUnitsToShow = shownProperties.Any(p => p.HasNotNoneUnit());
            }

            treeList.ColumnPanelRowHeight = hasUnitsToShow ? 40 : 20;
        }

        /// <summary>
        /// Drives in-place editors from a single click, based on the column's editor type. Clicks
        /// with Ctrl held are left to multi-selection, and clicks outside any cell are ignored. The
        /// clicked node and column are focused first so ShowEditor opens the editor in that cell.
        /// </summary>
        private void treeList_MouseUp(object sender, MouseEventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                return; // multiselect
            }

            var treeList = (TreeList) sender;
            TreeListHitInfo hitInfo = treeList.CalcHitInfo(e.Location);

            if (hitInfo.Node == null || hitInfo.Column == null)
            {
                return; // empty space was clicked
            }

            var columnInfo = (BindPropertyInfo) hitInfo.Column.Tag;
            object data = TreeViewControl.GetInnerDataObject(hitInfo.Node.Tag);

            treeList.FocusedNode = hitInfo.Node;
            treeList.FocusedColumn = hitInfo.Column;

            // combobox
            if (hitInfo.Column.ColumnEdit is RepositoryItemComboBox)
            {
                treeList.ShowEditor();
                RaiseLeave();

                // possible update of domain
                object domainContext = null;
                // The combo items are replaced with the current domain for this data object; a
                // null domain keeps the existing items.
                System.Collections.ICollection domain = BindSupport.GetDomain(data, columnInfo, ref domainContext);
                if (domain != null)
                {
                    ((RepositoryItemComboBox) hitInfo.Column.ColumnEdit).Items.Clear();
                    ((RepositoryItemComboBox) hitInfo.Column.ColumnEdit).Items.AddRange(domain);
                }

                var editor = treeList.ActiveEditor as ComboBoxEdit;
                if (editor != null)
                {
                    var bei = editor.GetViewInfo() as ButtonEditViewInfo;

                    // The drop-down button is taken to be the right-most part of the cell, as wide
                    // as the editor's right buttons. For example, a cell at X 100 and width 80
                    // with 16-pixel buttons gives a hit area from 164 to 180; a click elsewhere
                    // closes the editor.
                    Rectangle buttonEditIconRect = new Rectangle(hitInfo.Bounds.X + hitInfo.Bounds.Width - bei.RightButtons.Width, hitInfo.Bounds.Y,
                                                                 bei.RightButtons.Width, hitInfo.Bounds.Height);

                    if (buttonEditIconRect.Contains(e.Location))
                    {
                        ((treeList.ActiveEditor as ComboBoxEdit)).ShowPopup();
                    }
                    else
                    {
                        treeList.CloseEditor();
                    }
                }
            }
            else
                // flag
                if (hitInfo.Column.ColumnEdit is RepositoryItemCheckEdit)
                {
                    treeList.ShowEditor();
                    var editor = treeList.ActiveEditor as CheckEdit;
                    if (editor != null)
                    {
                        var cei = (CheckEditViewInfo) editor.GetViewInfo();

                        Rectangle checkBoxRect = cei.CheckInfo.GlyphRect;

                        Rectangle checkBoxHitRect = new Rectangle(hitInfo.Bounds.X + checkBoxRect.X, hitInfo.Bounds.Y + checkBoxRect.Y, checkBoxRect.Width, checkBoxRect.Height);

                        // The glyph rectangle is relative to the editor, so it is offset by the
                        // cell bounds before the hit test; clicks beside the box close the editor
                        // without changing the value.
                        if (!checkBoxHitRect.Contains(e.Location))
                        {
                            treeList.CloseEditor();
                        }
                        else
                        {
                            // With gray allowed the state cycles Checked, Unchecked,
                            // Indeterminate, then Checked again; otherwise it simply flips.
                            // CloseEditor then commits the new state.
                            if (editor.Properties.AllowGrayed)
                            {
                                switch (editor.CheckState)
                                {
                                    case CheckState.Checked:
                                        editor.CheckState = CheckState.Unchecked;
                                        break;
                                    case CheckState.Unchecked:
                                        editor.CheckState = CheckState.Indeterminate;
                                        break;
                                    case CheckState.Indeterminate:
                                        editor.CheckState = CheckState.Checked;
                                        break;
                                }
                            }
                            else
                            {
                                editor.Checked = !editor.Checked;
                            }

                            treeList.CloseEditor();
                        }
                    }
                }
                else
                    // link
                    if (hitInfo.Column.ColumnEdit is RepositoryItemHyperLinkEdit)
                    {
                        RaiseLeave();
                        var bpi = (BindPropertyInfo) hitInfo.Column.Tag;
                        try
                        {
                            // A link column invokes its member on the data object instead of
                            // editing a value, inside an undo action opened with ForceBeginAction
                            // and a delay scope.
                            UndoRedoManager.Instance.BeginAction(BindSupport.ForceBeginAction);
                            Delayed.BeginDelay();
                            // invoke  corresponding method on  data
                            bpi.Invoke(data, null);
                        }
                        finally
                        {
                            Delayed.EndDelay(); // end delay is called, change is propagated here
                            UndoRedoManager.Instance.EndAction();
                        }
                    }
                    else
                        // popup container edit
                        if (hitInfo.Column.ColumnEdit is RepositoryItemPopupContainerEdit)
                        {
                            treeList.ShowEditor();
                            var editor = treeList.ActiveEditor as PopupContainerEdit;
                            if (editor == null)
                            {
                                RaiseLeave();
                                return;
                            }

                            object value = columnInfo.GetValue(data, null);

                            // init popup
                            if (editor.Properties.PopupControl.Controls.Count == 0)
                            {
                                var control = BindSupport.GetPopupControl(columnInfo.PropertyType);
                                control.Dock = DockStyle.Fill;
                                editor.Properties.PopupControl.Size = control.Size;
                                editor.Properties.PopupControl.Controls.Add(control);
                            }

                            // assign data
                            var controlHost = editor.Properties.PopupControl.Controls[0];
                            // The current property value is assigned to the popup content on every
                            // click, so it always shows fresh data.
                            BindSupport.Assign(controlHost, value);

                            editor.ShowPopup();
                        }
                        else
                            // file editor
                            if (hitInfo.Column.ColumnEdit is RepositoryItemButtonEdit)
                            {
                                RaiseLeave();
                                treeList.ShowEditor();

                                // EditFileInfo runs only when the click hits the button area at
                                // the cell's right edge; either way the editor is closed.
                                if (ButtonPressedInEditor(treeList, e.Location))
                                {
                                    EditFileInfo(data, columnInfo);
                                    treeList.CloseEditor();
                                }
                                else
                                {
                                    treeList.CloseEditor();
                                }
                            }
            RaiseLeave();
        }

        /// <summary>
        /// Returns true if editor is a ButtonEdit and the location is in button range.
        /// </summary>
        private static bool ButtonPressedInEditor(TreeList view, Point location)
        {
            // Computes the same right-edge button rectangle as the combo branch of
            // treeList_MouseUp; any other active editor type yields false.
            var be = view.ActiveEditor as ButtonEdit;
            if (be != null)
            {
                TreeListHitInfo info = view.CalcHitInfo(location);
                var vi = be.GetViewInfo() as ButtonEditViewInfo;
                Rectangle buttonEditIconRect = new Rectangle(info.Bounds.X + info.Bounds.Width - vi.RightButtons.Width, info.Bounds.Y,
                                                             vi.RightButtons.Width, info.Bounds.Height);
                return buttonEditIconRect.Contains(location);
            }
            return false;
        }

        #endregion // misc functions

    }

    #endregion // TreeListBinding  
}
