/*
 * Binds a DevExpress TreeList to an object graph: the bound value becomes the root, and every
 * property marked with ChildAttribute adds child nodes, recursively, with list-valued children
 * expanded item by item. InitializeTreeControl builds the columns from the properties of the
 * element or root type, and each column carries its BindPropertyInfo in Tag. Cell filling,
 * editing, click handling and custom drawing all read that Tag, and most of them look the property
 * up again by name when a node's object is of another type. SetValue and Refresh rebuild the whole
 * tree through LoadTree, which keeps focus and selection by node Id. DataEventPublisher change
 * events rewrite single nodes and their ancestors, while a modification of any collected child
 * list schedules a full refresh. Cell edits are written back to the data inside an undo action and
 * a Delayed bracket, and mouse clicks drive the combo, check, link, popup and button editors by
 * hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

using Panel = System.Windows.Forms.Panel;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// TreeListBinding is a <see cref="ControlBinding"/> specialized for
    /// handling a <see cref="DevExpress.XtraTreeList.TreeList"/> control.
    /// </summary>
    public partial class TreeListBinding : ControlBinding
    {
        private const bool hideRootNodes = false;
        private readonly TreeList treeList;
        /// <summary>
        /// Maps each displayed data object to its node, so DataEventPublisher change events can
        /// find the node to update; a data object that occurs twice keeps only the node appended
        /// last.
        /// </summary>
        private readonly Dictionary<object, TreeListNode> dataNodes = new Dictionary<object, TreeListNode>();
        /// <summary>
        /// Every IList read from a child property during the current load; a DataListModified event
        /// from one of these lists triggers a delayed full refresh.
        /// </summary>
        private readonly List<IList> subLists = new List<IList>();
        /// <summary>
        /// Node per ChildObject wrapper. Keys compare by reference because ChildObject does not
        /// override Equals. Refresh falls back to the first key when no root is remembered.
        /// </summary>
        private readonly Dictionary<ChildObject, TreeListNode> treeListNodes = new Dictionary<ChildObject, TreeListNode>();
        /// <summary>
        /// Root wrapper of the last load, set by DoLoadTree even when the root node is hidden.
        /// InitializeTreeControl resets it to null, so a re-initialized binding does not rebuild
        /// from it.
        /// </summary>
        private ChildObject hiddenFirstNodes;

        /// <summary>
        /// Construct a <see cref="TreeListBinding"/>.
        /// </summary>
        /// <param name="component">The <see cref="Component"/> to be wrapped by this <see cref="TreeListBinding"/> instance.</param>
        public TreeListBinding(Component component) : base(component) 
        {
            // The cast throws InvalidCastException when the wrapped component is not a TreeList.
            treeList = (TreeList)component;

            // The handlers are subscribed here and removed when the tree list is disposed.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            // OnAfterChange and OnChanged are routed to the same handler, so either event rewrites
            // the node of the sender.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged += DataEventPublisher_OnAfterChange;
            treeList.Disposed += TreeList_Disposed;
        }

        private void TreeList_Disposed(object sender, EventArgs e)
        {
            // Removes exactly the four subscriptions made in the constructor, so the publisher no
            // longer references this binding once the control is gone.
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged -= DataEventPublisher_OnAfterChange;
            treeList.Disposed -= TreeList_Disposed;
        }

        /// <summary>
        /// Refreshes the <see cref="TreeListBinding"/>.
        /// </summary>
        public override void Refresh()
        {
            // Rebuilds from the remembered root. When no load has happened since the last
            // InitializeTreeControl, the first wrapper in treeListNodes is used instead; with
            // neither, only the lookup tables are cleared and the nodes stay as they are.
            var first = hiddenFirstNodes ?? treeListNodes.Keys.FirstOrDefault();

            // DoLoadTree empties these tables again, together with treeListNodes, after the
            // fallback root has already been read from it.
            subLists.Clear();
            dataNodes.Clear();

            if (first != null)
            {
                // SuspendLayout and ResumeLayout bracket the rebuild, while LoadTree itself also
                // wraps node creation in BeginUnboundLoad and EndUnboundLoad.
                treeList.SuspendLayout();
                LoadTree(first);
                treeList.ResumeLayout();
            }
        }

        /// <summary>
        /// Sets the enabled state of this <see cref="TreeListBinding"/>.
        /// This method typically has an indirect effect and is called from the <see cref="Component"/> that is wrapped.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> this binding is enabled.</param>
        public override void SetEnabled(bool enabled) { }

        /// <summary>
        /// Initializes this <see cref="ControlBinding"/> for the specified <see cref="BindPropertyInfo">field</see>.
        /// </summary>
        /// <param name="propertyInfo">The <see cref="BindPropertyInfo"/> instance that must be linked to this <see cref="ControlBinding"/>.</param>
        /// <param name="properties">Names of the properties that will be shown in the <see cref="TreeListBinding"/>.</param>
        /// <exception cref="ArgumentNullException">When <see paramref="field"/> is <see langword="null"/>.</exception>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // For a list-typed property the columns describe the type GetGenericType returns for
            // it, not the list type itself; any other property uses its own type.
            var controlType = propertyInfo.PropertyType;
            if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
                controlType = GetGenericType(propertyInfo.PropertyType);

            // Columns are created before base.Initialize runs, so they already carry their
            // BindPropertyInfo tags when the base binding is set up.
            InitializeTreeControl(controlType, properties);

            base.Initialize(propertyInfo, properties);
        }
        
        /// <summary>
        /// Initializes this <see cref="ControlBinding"/> for the specified <see cref="BindPropertyInfo">field</see>.
        /// </summary>
        /// <param name="propertyInfo">The <see cref="BindPropertyInfo">field</see> that must be linked to this <see cref="ControlBinding"/>.</param>
        /// <param name="rootObjectType">Alternative object type forced as root of the tree.</param>
        /// <param name="properties">Names of the properties that will be shown in the <see cref="TreeListBinding"/>.</param>
        /// <exception cref="ArgumentNullException">When <see paramref="field"/> is <see langword="null"/>.</exception>
        public override void Initialize(BindPropertyInfo propertyInfo, Type rootObjectType, params string[] properties)
        {
            var controlType = propertyInfo.PropertyType;

            // An explicit rootObjectType takes precedence over both the list element type and the
            // property type. For example, a list property given a rootObjectType builds its
            // columns from rootObjectType.
            if (rootObjectType != null)
                controlType = rootObjectType;
            else if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
                controlType = GetGenericType(propertyInfo.PropertyType);

            InitializeTreeControl(controlType, properties);

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// Sets the value of this <see cref="TreeListBinding"/>.
        /// This method typically has an indirect effect and is called from the <see cref="Component"/> that is wrapped.
        /// </summary>
        /// <param name="value">The value to be set.</param>
        public override void SetValue(object value)
        {
            // Reloads only when the tree is empty or its first node wraps another object. The !=
            // compares object references, so passing the same instance again keeps the current
            // nodes, focus and selection.
            if (treeList.Nodes.Count == 0 || (TreeViewControl.GetInnerDataObject(treeList.Nodes[0].Tag) != value)) 
                LoadTree(value);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // The sender is matched by reference against the displayed data objects. Only that
            // object's node is rewritten, and UpdateNode then climbs through its ancestors.
            if (dataNodes.Keys.Any(dn => dn == sender)) 
                UpdateNode(dataNodes[sender]);
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // A change to a collected child list can add or remove nodes, so the whole tree is
            // rebuilt. The rebuild is deferred through Delayed.Invoke instead of running inside
            // the event.
            if (subLists.Contains((IList) sender))
                Delayed.Invoke(ThreadSafeRefresh);
        }

        /// <summary>
        /// Adds the node for child under parent, then recurses into the child's ChildAttribute
        /// properties. When show is false no node is created and treeListNode stays null, so the
        /// children are appended at top level; this is how a hidden root is replaced by its
        /// children.
        /// </summary>
        private void AppendNode(TreeList treeList, TreeListNode parent, ChildObject child, bool show)
        {
            // A null data object, such as an unset single-valued child property, produces no node
            // and no subtree.
            if (child.DataObject != null)
            {
                TreeListNode treeListNode = null;
                if (show)
                {
                    // The ChildObject is passed as the node tag, which the cell handlers unwrap
                    // with GetInnerDataObject. The node data argument is null because UpdateNode
                    // fills the cells.
                    treeListNode = treeList.AppendNode(null, parent, child);
                    treeListNodes[child] = treeListNode;
                    dataNodes[child.DataObject] = treeListNode;
                    // Because UpdateNode climbs to the top, each appended node also re-reads its
                    // ancestors. Their unchanged cells are skipped by the equality check in
                    // SetNodeValue.
                    UpdateNode(treeListNode);
                }
                
                var children = GetChildren(child.DataObject);
                foreach (var childChild in children)
                    AppendNode(treeList, treeListNode, childChild, true);
            }
        }

        /// <summary>
        /// Returns true only for properties carrying ChildAttribute, and only when the parent does
        /// not implement IVisibleEnabled, the attribute is AlwaysVisible, or the parent reports the
        /// property visible. completeSelection is the attribute's flag, or false when there is no
        /// attribute.
        /// </summary>
        private bool IsChild(object parent, PropertyInfo property, out bool completeSelection)
        {
            var attribute = property.GetAttribute<ChildAttribute>();
            if (attribute == null)
            {
                completeSelection = false;
                return false;
            }
            completeSelection = attribute.CompleteSelection;
            
            var visibility = parent as IVisibleEnabled;
            return visibility == null || attribute.AlwaysVisible || visibility.IsVisible(property.Name);
        }

        /// <summary>
        /// Collects the child wrappers from every qualifying property of the parent's runtime type.
        /// </summary>
        private IEnumerable<ChildObject> GetChildren(object parent)
        {
            var result = new List<ChildObject>();

            var properties = parent.GetType().GetProperties();
            foreach (var property in properties)
            {
                if (IsChild(parent, property, out var completeSelection))
                {
                    var value = property.GetValue(parent, null);
                    // A list value adds one wrapper per item, all sharing the property's
                    // CompleteSelection flag; a list of three items yields three sibling nodes.
                    // The list is remembered in subLists so that a later modification of it
                    // triggers a refresh.
                    if (value is IList list)
                    {
                        var convertedChildren = list.Cast<object>().Select(item => new ChildObject(item, completeSelection));
                        result.AddRange(convertedChildren);
                        subLists.Add(list);
                    }
                    else
                    {
                        // Any other value, including null, becomes a single wrapper, which
                        // AppendNode skips when it is null.
                        var objValue = new ChildObject(value, completeSelection);
                        result.Add(objValue);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rewrites all cells of the node, asks the control to redraw it, and repeats for each
        /// ancestor up to the top level, so ancestors are re-read as well. For example, a node two
        /// levels below a top-level node updates three nodes.
        /// </summary>
        private void UpdateNode(TreeListNode node)
        {
            foreach (TreeListColumn column in node.TreeList.Columns)
                SetNodeValue(node, column);

            node.TreeList.InvalidateNode(node);

            // Do the parents
            if (node.ParentNode != null) UpdateNode(node.ParentNode);
        }

        /// <summary>
        /// Fills one cell from the node's data object. Enum, string and primitive data have no
        /// properties to show, so they appear as text in the first column only and leave other
        /// cells untouched; an int item 5 in a child list shows "5" in column 0.
        /// </summary>
        private static void SetNodeValue(TreeListNode node, TreeListColumn column)
        {
            var bindPropertyInfo = (BindPropertyInfo) column.Tag;
            var data = TreeViewControl.GetInnerDataObject(node.Tag);

            if (data is Enum || data is string || data.GetType().IsPrimitive)
            {
                if (column.AbsoluteIndex == 0)
                {
                    // Enums are wrapped in DisplayItem before ToString, so the text is whatever
                    // DisplayItem produces for the value.
                    if (data is Enum)
                        data = new DisplayItem((Enum) data);
                    node.SetValue(column.FieldName, data.ToString());
                }
            }
            else
            {
                // Columns are built from the root type, so for a node of another type the property
                // with the same name is looked up on the node's own type. When that lookup yields
                // null, the cell is left as it is.
                if (!bindPropertyInfo.DeclaringType.IsInstanceOfType(data))
                    bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(data.GetType(), bindPropertyInfo.Name);

                if (bindPropertyInfo != null)
                {
                    var nodeValue = bindPropertyInfo.GetUserValue(data);
                    // Doubles are stored as decimal to match the Decimal unbound type that
                    // InitializeTreeControl gives double columns; ConvertToDecimal clamps values
                    // out of range.
                    if (nodeValue is double)
                    {
                        var value = (double)nodeValue;
                        nodeValue = ConvertToDecimal(value);
                    }

                    var treeListValue = node.GetValue(column.FieldName);
                    // Equal or both-null values are not written again, so refreshing an unchanged
                    // node sets none of its cells.
                    if ((treeListValue != null && nodeValue != null && treeListValue.Equals(nodeValue)) ||
                        (treeListValue == null && nodeValue == null)) return;

                    // Enum values are stored as DisplayItem; treeList_CellValueChanged unwraps
                    // DisplayItem.Value again when such a cell is edited.
                    if (nodeValue is Enum)
                    {
                        node.SetValue(column.FieldName, new DisplayItem((Enum) nodeValue));
                    }
                    else
                        node.SetValue(column.FieldName, nodeValue);
                }
            }
        }

        /// <summary>
        /// Maps a double onto the decimal range without throwing. NaN becomes -1, positive infinity
        /// and anything at or above decimal.MaxValue (about 7.9e28) become decimal.MaxValue, and
        /// the negative counterparts become decimal.MinValue. For example, 1e30 gives
        /// decimal.MaxValue, while 2.5 passes through Convert.ToDecimal as 2.5.
        /// </summary>
        private static decimal ConvertToDecimal(double value)
        {
            if (double.IsNaN(value))
                return decimal.MinusOne;
            if (double.IsPositiveInfinity(value))
                return decimal.MaxValue;
            if (double.IsNegativeInfinity(value))
                return decimal.MinValue;
            if (value >= (double)decimal.MaxValue)
                return decimal.MaxValue;
            if (value <= (double)decimal.MinValue)
                return decimal.MinValue;
            return Convert.ToDecimal(value);
        }
        
        /// <summary>
        /// Rebuilds all nodes from data while keeping the user's focus and selection. Node Ids are
        /// read before ClearNodes and looked up again after the tree is rebuilt and expanded, so a
        /// node is reselected or refocused only if a node with the same Id exists in the new tree.
        /// </summary>
        private void LoadTree(object data)
        {
            var focusedNodeId = -1;
            var selectedNodeIds = new int[] { };

            // The whole rebuild, including restoring focus and selection, runs inside the callback
            // given to DataEventPublisher.InvokeWithoutPublishingEvents.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                try
                {
                    // BeginUnboundLoad is paired with EndUnboundLoad in the finally block, so an
                    // exception from DoLoadTree still ends the unbound load.
                    treeList.BeginUnboundLoad();
                    focusedNodeId = GetFocusedNodeId(treeList);
                    selectedNodeIds = GetSelectedNodeId(treeList);
                    treeList.ClearNodes();

                    DoLoadTree(data);
                }
                finally
                {
                    treeList.EndUnboundLoad();
                    // Columns are fitted and every node is expanded before selection and focus are
                    // restored.
                    treeList.BestFitColumns();
                    treeList.ExpandAll();

                    RestoreSelectedNode(treeList, selectedNodeIds);
                    RestoreFocusedNode(treeList, focusedNodeId);
                }
            });
        }

        /// <summary>
        /// Returns the Ids of all selected nodes, or an empty array when nothing is selected; in
        /// that case RestoreSelectedNode only clears the selection.
        /// </summary>
        private static int[] GetSelectedNodeId(TreeList treeList)
        {
            if (treeList.Selection != null && treeList.Selection.Count > 0)
            {
                var sNodeIds = new int[treeList.Selection.Count];
                for (int i = 0; i < treeList.Selection.Count; i++)
                {
                    sNodeIds[i] = treeList.Selection[i].Id;
                }
                return sNodeIds;
            }

            return new int[]{};
        }

        /// <summary>
        /// -1 stands for no focused node. RestoreFocusedNode changes focus only when FindNodeByID
        /// returns a node for the saved Id.
        /// </summary>
        private static int GetFocusedNodeId(TreeList treeList)
        {
            var focusedNodeId = -1;
            if (treeList.FocusedNode != null)
            {
                focusedNodeId = treeList.FocusedNode.Id;
            }
            return focusedNodeId;
        }

        private void RestoreFocusedNode(TreeList treeList, int focusedNodeId)
        {
            // set back the focus to the previous node
            var newFocusedNode = treeList.FindNodeByID(focusedNodeId);
            if (newFocusedNode != null)
            {
                treeList.SetFocusedNode(newFocusedNode);
            }
        }

        private void RestoreSelectedNode(TreeList treeList, int[] selectedNodeIds)
        {
            // reselect the nodes
            treeList.Selection.Clear();
            // After the selection is cleared, each saved Id that still maps to a node is added
            // back; Ids with no node in the rebuilt tree are skipped.
            for (var index = 0; index < selectedNodeIds.Length; index++)
            {
                var node = treeList.FindNodeByID(selectedNodeIds[index]);
                if (node != null)
                {
                    treeList.Selection.Add(node);
                }
            }
        }

        /// <summary>
        /// If <see cref="TreeList">TreeList.OptionView.ShowRoot</see> is <see langword="false"/>, the root is replaced with its direct child(ren).
        /// </summary>
        private void DoLoadTree(object data)
        {
            // All three lookup tables are emptied, so they describe only the nodes about to be
            // created.
            treeListNodes.Clear();
            dataNodes.Clear();
            subLists.Clear();
            // A wrapper passed in, as Refresh does, is reused as is. Any other value is wrapped
            // with its type's CompleteSelection flag, or false for null; a null root makes
            // AppendNode add nothing, so the tree stays empty.
            var root = data as ChildObject ?? new ChildObject(data, data?.GetType().IsCompleteSelection() ?? false);
            // Remembered even when the root node is hidden, so Refresh can rebuild from the same
            // root.
            hiddenFirstNodes = root;
            // With ShowRoot false the root is not displayed and its children become the top-level
            // nodes.
            AppendNode(treeList, null, root, treeList.OptionsView.ShowRoot);
        }

        /// <summary>
        /// Rebuilds the column set from type, using the named properties when columns is non-empty
        /// and otherwise all properties PropertyInfoSupport returns. Only readable, publicly
        /// gettable, non-collection properties that are not named Item and not Browsable(false) get
        /// a column. index counts added columns only, so properties Name, Parts (a collection) and
        /// Weight give Column0 for Name and Column1 for Weight.
        /// </summary>
        private void InitializeTreeControl(Type type, string[] columns)
        {
            treeList.Columns.Clear();
            hiddenFirstNodes = null;
            var shownProperties = new BindPropertyInfo[columns.Length];
            if (columns.Length > 0)
            {
                for (var i = 0; i < columns.Length; i++)
                    shownProperties[i] = PropertyInfoSupport.GetPropertyInfo(type, columns[i]);
            }
            else
                shownProperties = PropertyInfoSupport.GetProperties(type).ToArray();

            // The header height is decided from all shown properties, including those that the
            // loop below leaves without a column.
            SetTreeListColumnsPanelHeight(shownProperties);

            // A new Panel is the component the columns are bound through, and it receives
            // BindSupport.Assign after the loop.
            Component component = new Panel();
            var index = 0;
            foreach (var propertyInfo in shownProperties)
            {
                if (propertyInfo.MemberType == MemberTypes.Property &&
                    !(propertyInfo.PropertyType.GetInterface(typeof(ICollection).Name) != null) &&
                    !propertyInfo.Name.Equals("Item"))
                {
                    if (!Attribute.IsDefined(propertyInfo, typeof(BrowsableAttribute)) ||
                        !Attribute.GetCustomAttribute(propertyInfo, typeof(BrowsableAttribute)).Equals(BrowsableAttribute.No))
                    {
                        if (propertyInfo.CanRead && propertyInfo.GetGetMethod().IsPublic)
                        {
                            // The column just added sits at position index because index grows
                            // only when a column is added.
                            treeList.Columns.Add();
                            var treeColumn = treeList.Columns[index];

                            // A PropertyOrderAttribute with PrimaryRank 0 pins the column to the
                            // left edge of the tree list.
                            if (Attribute.IsDefined(propertyInfo, typeof(PropertyOrderAttribute)) &&
                                ((PropertyOrderAttribute) Attribute.GetCustomAttribute(
                                     propertyInfo, typeof(PropertyOrderAttribute))).PrimaryRank == 0)
                                treeColumn.Fixed = FixedStyle.Left;

                            // String and bool properties bind with BindingType.Label, all other
                            // types with BindingType.LabelAndUnit.
                            if (propertyInfo.PropertyType == typeof(string) ||
                                propertyInfo.PropertyType == typeof(bool) || propertyInfo.PropertyType == typeof(bool?))
                                BindSupport.Bind(component, treeColumn, type, propertyInfo.Name, BindingType.Label);
                            else
                                BindSupport.Bind(component, treeColumn, type, propertyInfo.Name, BindingType.LabelAndUnit);
                            
                            SetColumnCaptionAndName(treeColumn, propertyInfo, index);

                            // Bool and bool? columns use a check editor that draws null as grayed.
                            // AllowGrayed starts false and treeList_CustomNodeCellEdit switches it
                            // on per cell when the value is null. CheckStateChanged posts the
                            // editor so CellValueChanged fires at once.
                            if (propertyInfo.PropertyType == typeof(bool) || propertyInfo.PropertyType == typeof(bool?))
                            {
                                treeColumn.UnboundType = UnboundColumnType.Bound;
                                treeColumn.ColumnEdit = new RepositoryItemCheckEdit();
                                ((RepositoryItemCheckEdit) treeColumn.ColumnEdit).NullStyle = StyleIndeterminate.Grayed;
                                ((RepositoryItemCheckEdit) treeColumn.ColumnEdit).AllowGrayed = false;
                                ((RepositoryItemCheckEdit) treeColumn.ColumnEdit).CheckStateChanged += TreeListRepositoryItemChanged;
                            }
                            else if (propertyInfo.PropertyType == typeof(int))
                                treeColumn.UnboundType = UnboundColumnType.Integer;
                            else if (propertyInfo.PropertyType == typeof(double))
                            {
                                // Double columns hold decimals, which SetNodeValue produces
                                // through ConvertToDecimal.
                                treeColumn.UnboundType = UnboundColumnType.Decimal;
                                // A format starting with E in either case (scientific notation)
                                // gets a plain text editor. Any other format, such as "0.00", gets
                                // a spin editor with its buttons removed, null input allowed per
                                // property, and the property's format used for editing.
                                if (!propertyInfo.GetFormat(null).ToUpper().StartsWith("E"))
                                {
                                    treeColumn.ColumnEdit = new RepositoryItemSpinEdit();
                                    ((RepositoryItemSpinEdit) treeColumn.ColumnEdit).Buttons.Clear();
                                    ((RepositoryItemSpinEdit) treeColumn.ColumnEdit).AllowNullInput =
                                        propertyInfo.AllowNullInput()
                                            ? DefaultBoolean.True
                                            : DefaultBoolean.False;
                                    treeColumn.ColumnEdit.EditFormat.FormatType = FormatType.Custom;
                                    treeColumn.ColumnEdit.EditFormat.FormatString = propertyInfo.GetFormat(null);
                                }
                                else
                                {
                                    treeColumn.ColumnEdit = new RepositoryItemTextEdit();
                                }
                            }
                            else if (propertyInfo.PropertyType == typeof(DateTime))
                                treeColumn.UnboundType = UnboundColumnType.DateTime;
                            else if (propertyInfo.PropertyType == typeof(string))
                                treeColumn.UnboundType = UnboundColumnType.String;
                            else if (propertyInfo.PropertyType == typeof(Image))
                            {
                                treeColumn.UnboundType = UnboundColumnType.Bound;
                                treeColumn.ColumnEdit = new RepositoryItemPictureEdit();
                            }
                            else
                                treeColumn.UnboundType = UnboundColumnType.Bound;

                            // Integer and decimal columns display their values as numbers in the
                            // property's format.
                            if (treeColumn.UnboundType == UnboundColumnType.Integer ||
                                treeColumn.UnboundType == UnboundColumnType.Decimal)
                            {
                                treeColumn.Format.FormatType = FormatType.Numeric;
                                treeColumn.Format.FormatString = propertyInfo.GetFormat(null);
                            }

                            treeColumn.Visible = true;
                            treeColumn.Caption = "";
                            treeColumn.OptionsColumn.AllowSort = false;
                            treeColumn.OptionsColumn.AllowMove = false;
                            // Column-level editability comes from IsEnabled(null);
                            // treeList_CustomNodeCellEdit narrows it per cell.
                            treeColumn.OptionsColumn.AllowEdit = propertyInfo.IsEnabled(null);
                            treeColumn.AppearanceHeader.TextOptions.WordWrap = WordWrap.Default;
                            treeColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                            treeColumn.AppearanceHeader.TextOptions.VAlignment = VertAlignment.Center;
                            treeColumn.AppearanceHeader.Options.UseTextOptions = true;

                            // Every cell handler in this class reads this Tag back as a
                            // BindPropertyInfo, so each column must carry one.
                            treeColumn.Tag = propertyInfo;

                            index++;
                        }
                    }
                }
            }

            // Handlers from an earlier call are removed first, so initializing the same binding
            // twice does not make every event run twice.
            treeList.CellValueChanged -= treeList_CellValueChanged;
            treeList.CellValueChanged += treeList_CellValueChanged;
            treeList.CustomNodeCellEdit -= treeList_CustomNodeCellEdit;
            treeList.CustomNodeCellEdit += treeList_CustomNodeCellEdit;
            treeList.CustomDrawNodeCell -= treeList_CustomDrawNodeCell;
            treeList.CustomDrawNodeCell += treeList_CustomDrawNodeCell;

            // Catch events to be able to catch buttonclicks in the treeview 
            // (e.g. on timeseries to have a data editor available in the node)
            treeList.MouseUp -= treeList_MouseUp;
            treeList.MouseUp += treeList_MouseUp;
            BindSupport.Assign(component, new object());
        }

        /// <summary>
        /// FieldName is the key SetNodeValue uses with node.SetValue and node.GetValue, so it must
        /// be "Column" plus the index. A negative index leaves the column unnamed.
        /// </summary>
        private void SetColumnName(TreeListColumn column, int index)
        {
            if (index < 0)
                return;
            column.Name = "Column" + index;
            column.FieldName = "Column" + index;
        }

        private void SetColumnCaptionAndName(TreeListColumn column, BindPropertyInfo memberInfo, int index)
        {
            SetColumnName(column, index);
            column.Caption = GetColumnName(memberInfo);
        }

        /// <summary>
        /// Builds the header text from the localized member name; only double properties get the
        /// unit string appended after a space. For example, name Length with unit string [m]
        /// becomes "Length [m]", which TreeListColumnBinding.SetLabel splits over two lines at "
        /// [".
        /// </summary>
        private string GetColumnName(BindPropertyInfo propertyInfo)
        {
            var type = propertyInfo.ReflectedType;
            var memberName = propertyInfo.Name;
            var name = LocalizationManager.GetTranslatedText(type, memberName);
            var unit = propertyInfo.GetUnitString();

            if (!(propertyInfo.PropertyType == typeof(double))) return name;
            return name + " " + unit;
        }

        private void TreeListRepositoryItemChanged(object sender, EventArgs e) {
            ((TreeList)((Control)sender).Parent).PostEditor(); // Needed to make the cellvaluechanged event fire when selecting a checkbox.
        }

        /// <summary>
        /// TreeList cell value is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Nothing is written back while BindSupport.Loading is set.
            if (BindSupport.Loading) return;

            var bindPropertyInfo = (BindPropertyInfo)e.Column.Tag;
            var data = TreeViewControl.GetInnerDataObject(e.Node.Tag);
            // Columns are built from the root type: a child node of another type writes the
            // property of its own type (as CustomNodeCellEdit does).
            if (data != null && !bindPropertyInfo.DeclaringType.IsInstanceOfType(data))
            {
                bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(data.GetType(), bindPropertyInfo.Name);
            }

            // A read-only property is left unchanged, and the edited cell value is not written to
            // the data.
            if (!bindPropertyInfo.CanWrite) return;

            // The return inside this try still runs the finally block. The undo action and delay
            // are therefore always closed, and DataEventPublisher.Changed is raised for data even
            // when nothing was written.
            try
            {
                UndoRedoManager.Instance.BeginAction();
                Delayed.BeginDelay();
                var val = e.Value;

                // Numeric editor values go through TryConvert2Double with the column and property.
                // A check box on a column with a mapping writes the mapping value when checked and
                // null when unchecked. A DisplayItem, as stored for enum cells, is unwrapped to
                // its Value.
                if (val is double || val is decimal || val is float || val is int)
                    val = BindSupport.TryConvert2Double(e.Column, bindPropertyInfo, data, val);
                else if (val is bool && BindSupport.GetMapping(e.Column) != null)
                    val = val.Equals(true) ? BindSupport.GetMapping(e.Column) : null;
                else if (val is DisplayItem)
                    val = ((DisplayItem)val).Value;

                if (!(bindPropertyInfo.PropertyType == typeof(bool?)))
                {
                    // Only bool? properties accept null; for any other type null (an unchecked box
                    // on a mapped column) writes nothing.
                    if (val == null)
                        return;

                    // Remaining type mismatches are bridged with Convert.ChangeType, for example a
                    // decimal from the editor written to a double property.
                    if (val.GetType() != bindPropertyInfo.PropertyType)
                        val = Convert.ChangeType(val, bindPropertyInfo.PropertyType);
                }

                // The value is written into the node's own data object, using the property looked
                // up on its own type above.
                bindPropertyInfo.SetValue(data, val, null);
            }
            finally
            {
                Delayed.EndDelay();
                UndoRedoManager.Instance.EndAction();
                // Changed is published after the delay and undo action are closed; this binding's
                // own OnChanged handler then rewrites the edited node and its ancestors when data
                // is displayed.
                DataEventPublisher.Changed(data);
            }
        }

        /// <summary>
        /// Handles clicks by hand so that a single click acts on the cell's editor. With Ctrl held
        /// nothing happens, which leaves multi-selection to the control.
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

            // Focusing the clicked node and column first makes ShowEditor open the editor of that
            // cell.
            treeList.FocusedNode = hitInfo.Node;
            treeList.FocusedColumn = hitInfo.Column;

            // combobox
            if (hitInfo.Column.ColumnEdit is RepositoryItemComboBox)
            {
                treeList.ShowEditor();
                RaiseLeave();

                // possible update of domain
                object domainContext = null;
                // When BindSupport.GetDomain returns a domain, the combo items are replaced with
                // it; otherwise the existing items stay.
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

                    // The button area is the right end of the cell, as wide as the editor's right
                    // buttons. A cell at X 100 with width 80 and 18 pixels of buttons gives the
                    // range 162 to 180. A click there opens the list; anywhere else closes the
                    // editor again.
                    Rectangle buttonEditIconRect = new Rectangle(hitInfo.Bounds.X + hitInfo.Bounds.Width - bei.RightButtons.Width, hitInfo.Bounds.Y,
                                                                 bei.RightButtons.Width, hitInfo.Bounds.Height);

                    if (buttonEditIconRect.Contains(e.Location))
                    {
                        editor.ShowPopup();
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

                        // The glyph rectangle is relative to the editor, so it is shifted by the
                        // cell's top-left corner before the hit test. A click beside the box
                        // closes the editor without toggling.
                        Rectangle checkBoxHitRect = new Rectangle(hitInfo.Bounds.X + checkBoxRect.X, hitInfo.Bounds.Y + checkBoxRect.Y, checkBoxRect.Width, checkBoxRect.Height);

                        if (!checkBoxHitRect.Contains(e.Location))
                        {
                            treeList.CloseEditor();
                        }
                        else
                        {
                            // With AllowGrayed, which CustomNodeCellEdit sets only for a null
                            // value, a click cycles Checked, Unchecked, Indeterminate and back to
                            // Checked; otherwise it simply inverts Checked.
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

                            // Toggling raises the column's CheckStateChanged handler, which posts
                            // the value; the editor is closed afterwards.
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
                            // A link cell invokes the member behind the column on the node's data,
                            // inside its own undo action started with ForceBeginAction. The
                            // Delayed bracket is closed even if the invocation throws.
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
                            // Without an active popup editor, the click only raises Leave and
                            // stops here.
                            if (editor == null)
                            {
                                RaiseLeave();
                                return;
                            }

                            object value = columnInfo.GetValue(data, null);

                            // init popup
                            if (editor.Properties.PopupControl.Controls.Count == 0)
                            {
                                // The popup content control is created from the property type only
                                // on the first click. Later clicks reuse it and only assign the
                                // new value.
                                var control = BindSupport.GetPopupControl(columnInfo.PropertyType);
                                control.Dock = DockStyle.Fill;
                                editor.Properties.PopupControl.Size = control.Size;
                                editor.Properties.PopupControl.Controls.Add(control);
                            }

                            // assign data
                            var controlHost = editor.Properties.PopupControl.Controls[0];
                            // The value goes to the first child of the popup container, which is
                            // the control added above.
                            BindSupport.Assign(controlHost, value);

                            editor.ShowPopup();
                        }
                        else
                            // file editor
                            if (hitInfo.Column.ColumnEdit is RepositoryItemButtonEdit)
                            {
                                RaiseLeave();
                                treeList.ShowEditor();

                                // The file editor opens only when the click lands on the editor's
                                // button area; a click elsewhere in the cell just closes the
                                // editor.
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
            // RaiseLeave runs at the end of every path that gets past the two early returns, also
            // after branches that already raised it.
            RaiseLeave();
        }

        /// <summary>
        /// Uses the same right-edge geometry as the combo branch. Returns true when location lies
        /// in the strip of the cell as wide as the editor's right buttons, and false when the
        /// active editor is not a ButtonEdit.
        /// </summary>
        private static bool ButtonPressedInEditor(TreeList view, Point location)
        {
            if (view.ActiveEditor is ButtonEdit editor)
            {
                var hitInfo = view.CalcHitInfo(location);
                var viewInfo = (editor.GetViewInfo() as ButtonEditViewInfo);
                var rect = new Rectangle((hitInfo.Bounds.X + hitInfo.Bounds.Width - viewInfo.RightButtons.Width),
                    hitInfo.Bounds.Y, viewInfo.RightButtons.Width, hitInfo.Bounds.Height);
                return rect.Contains(location);
            }

            return false;
        }

        /// <summary>
        /// Decides per cell, before editing, whether the repository item is read-only. The column's
        /// AllowEdit is further restricted by IVisibleEnabled.IsEnabled for the property, and
        /// forced off for properties with ReadOnly impact unless BindSupport.enabledAll is set.
        /// </summary>
        private void treeList_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            var bindPropertyInfo = (BindPropertyInfo) e.Column.Tag;
            var data = TreeViewControl.GetInnerDataObject(e.Node.Tag);
            // Columns are built from the root type: a child node of another type looks the
            // property up on its own type (as CustomDrawNodeCell does).
            if (data != null && !bindPropertyInfo.DeclaringType.IsInstanceOfType(data))
            {
                bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(data.GetType(), bindPropertyInfo.Name);
            }

            var allowEdit = e.Column.OptionsColumn.AllowEdit;
            if (data is IVisibleEnabled)
                allowEdit &= ((IVisibleEnabled) data).IsEnabled(bindPropertyInfo.Name);
            if (!BindSupport.enabledAll && bindPropertyInfo.GetImpact(null) == Impact.ReadOnly) allowEdit = false;
            e.RepositoryItem.ReadOnly = !allowEdit;

            // A check box allows the grayed state only while the property value is null, which
            // enables the three-state cycle in treeList_MouseUp.
            if (e.RepositoryItem is RepositoryItemCheckEdit)
                ((RepositoryItemCheckEdit) e.RepositoryItem).AllowGrayed =
                        bindPropertyInfo.GetValue(data, null) == null;
        }

        void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var bindPropertyInfo = (BindPropertyInfo) e.Column.Tag;
            var data = TreeViewControl.GetInnerDataObject(e.Node.Tag);

            // This compares the data with the declaring type, as SetNodeValue does.
            if (!bindPropertyInfo.DeclaringType.IsInstanceOfType(data))
            {
                bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(data.GetType(),
                    bindPropertyInfo.Name);
            }

            // A cell whose property does not exist on the node's type, or is not visible for this
            // object, is painted light gray and marked handled, so no value is drawn.
            if (bindPropertyInfo == null || !bindPropertyInfo.IsVisible(data))
            {
                e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                e.Handled = true;
                return;
            }

            // Selected nodes keep the control's selection colors. Other cells get BindSupport's
            // back color when it is not Color.Empty, and always its fore color.
            if (!e.Node.Selected)
            {
                var foreColor = BindSupport.GetForeColor(null, data, bindPropertyInfo);
                var backColor = BindSupport.GetBackColor(null, data, bindPropertyInfo);
                if (!backColor.Equals(Color.Empty))
                {
                    e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
                }

                e.Appearance.ForeColor = foreColor;
            }
        }

        /// <summary>
        /// The column header row is 40 pixels when any shown property has a unit other than none,
        /// and 20 otherwise; an empty property array also gives 20. The taller row leaves room for
        /// the unit line that TreeListColumnBinding.SetLabel creates.
        /// </summary>
        private void SetTreeListColumnsPanelHeight(BindPropertyInfo[] shownProperties)
        {
            var setForNotNoneUnit = false;
            if (shownProperties != null && shownProperties.Length > 0)
            {
                setForNotNoneUnit = shownProperties.Any(p => p.HasNotNoneUnit());
            }

            treeList.ColumnPanelRowHeight = (setForNotNoneUnit ? 40 : 20);
        }
    }

    /// <summary>
    /// Wraps one data object of the tree with the CompleteSelection flag of the property or type it
    /// came from, and AppendNode stores it as the node tag. It compares by reference, so two
    /// wrappers of the same object are separate keys in treeListNodes.
    /// </summary>
    public class ChildObject
    {
        public ChildObject(object dataObject, bool completeSelection)
        {
            DataObject = dataObject;
            CompleteSelection = completeSelection;
        }

        public object DataObject { get; set; }

        public bool CompleteSelection { get; set; }

        /// <summary>
        /// Delegates to the wrapped object, so a wrapper prints like its data.
        /// </summary>
        public override string ToString()
        {
            return DataObject.ToString();
        }
    }
}
