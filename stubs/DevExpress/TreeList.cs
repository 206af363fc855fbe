// Stand-in for the DevExpress UI library: the tree list (nodes with cell values in columns,
// expand/collapse, focus, selection, in-place editing, export), drawn on a Windows Forms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A row of the tree: its cell values, children and state.</summary>
    public class TreeListNode
    {
        private readonly Dictionary<object, object> values = new Dictionary<object, object>();
        private bool expanded;
        internal object DataRow;

        internal TreeListNode(TreeList tree, TreeListNode parent, int id)
        {
            TreeList = tree; ParentNode = parent; Id = id;
            Nodes = new TreeListNodes(tree, this);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; }
        public int Id { get; }
        public object Tag { get; set; }
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren => Nodes.Count > 0;
        public bool Visible { get; set; } = true;
        public int ImageIndex { get; set; } = -1;
        public CheckState CheckState { get; set; }
        public bool Selected { get => TreeList.Selection.Contains(this); set { if (value) TreeList.Selection.Add(this); else TreeList.Selection.Remove(this); } }

        public bool Expanded
        {
            get => expanded;
            set { if (expanded == value) return; expanded = value; TreeList.OnExpandedChanged(this); }
        }


        /// <summary>A cell value: from the bound data row, else the value stored with SetValue.</summary>
        public object GetValue(TreeListColumn column)
        {
            if (column == null) return null;
            if (values.TryGetValue(column.FieldName ?? "", out var v)) return v;
            if (DataRow != null && column.Property != null) return column.Property.GetValue(DataRow);
            return null;
        }

        public object GetValue(string fieldName) => GetValue(TreeList.Columns[fieldName]) ?? (values.TryGetValue(fieldName ?? "", out var v) ? v : null);
        public object GetValue(int columnIndex) => GetValue(TreeList.Columns[columnIndex]);

        public void SetValue(TreeListColumn column, object value)
        {
            if (column == null) return;
            if (DataRow != null && column.Property != null && !column.Property.IsReadOnly) column.Property.SetValue(DataRow, value);
            else values[column.FieldName ?? ""] = value;
            TreeList.Invalidate();
        }

        public void SetValue(string fieldName, object value) { var c = TreeList.Columns[fieldName]; if (c != null) SetValue(c, value); else values[fieldName ?? ""] = value; TreeList.Invalidate(); }
        public void SetValue(int columnIndex, object value) => SetValue(TreeList.Columns[columnIndex], value);
        public object this[object columnId] { get => columnId is TreeListColumn c ? GetValue(c) : columnId is int i ? GetValue(i) : GetValue(Convert.ToString(columnId)); set { if (columnId is TreeListColumn c) SetValue(c, value); else if (columnId is int i) SetValue(i, value); else SetValue(Convert.ToString(columnId), value); } }
        public string GetDisplayText(TreeListColumn column) => TreeList.GetDisplayText(this, column);
        public string GetDisplayText(object columnId) => GetDisplayText(columnId as TreeListColumn ?? (columnId is int i ? TreeList.Columns[i] : TreeList.Columns[Convert.ToString(columnId)]));
        public bool HasAsParent(TreeListNode node) { for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true; return false; }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        internal TreeListNodes(TreeList tree, TreeListNode parent) { TreeList = tree; ParentNode = parent; }
        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public int Count => nodes.Count;
        public TreeListNode this[int index] => nodes[index];
        public TreeListNode FirstNode => nodes.FirstOrDefault();
        public TreeListNode Add(object[] values) => TreeList.AppendNode(values, ParentNode);
        public TreeListNode Add(object nodeData) => TreeList.AppendNode(nodeData, ParentNode);
        internal void AddNode(TreeListNode node) => nodes.Add(node);
        public void Remove(TreeListNode node) => TreeList.DeleteNode(node);
        internal void RemoveNode(TreeListNode node) => nodes.Remove(node);
        public void Clear() { foreach (var n in nodes.ToArray()) TreeList.DeleteNode(n); }
        internal void ClearNodes() => nodes.Clear();
        public IEnumerator<TreeListNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>An operation run on every node by TreeList.NodesIterator.</summary>
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool NeedsVisitChildren(TreeListNode node) => true;
        public virtual bool CanContinueIteration(TreeListNode node) => true;
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList tree;
        internal TreeListNodesIterator(TreeList tree) { this.tree = tree; }
        public void DoOperation(TreeListOperation operation) => DoOperation(operation, tree.Nodes);
        public void DoOperation(TreeListOperation operation, TreeListNodes nodes)
        {
            foreach (var node in nodes.ToArray())
            {
                if (!operation.CanContinueIteration(node)) return;
                operation.Execute(node);
                if (operation.NeedsVisitChildren(node)) DoOperation(operation, node.Nodes);
            }
        }
        public void DoOperation(Action<TreeListNode> operation) { foreach (var n in tree.AllNodes()) operation(n); }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public enum FixedStyle { None, Left, Right }

    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool AllowMove { get; set; } = true;
    }

    public class TreeListColumn : Component
    {
        private bool visible;
        private int width = 75;
        private string caption;
        internal int VisibleIndexValue = -1;
        public TreeList TreeList { get; internal set; }
        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public string Caption { get => caption ?? FieldName; set { caption = value; TreeList?.Invalidate(); } }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public UnboundColumnType UnboundType { get; set; }
        public FixedStyle Fixed { get; set; }
        public int MinWidth { get; set; } = 20;
        public int AbsoluteIndex => TreeList?.Columns.IndexOf(this) ?? -1;
        public int Width { get => width; set { width = Math.Max(MinWidth, value); TreeList?.Invalidate(); } }
        public bool Visible { get => visible; set { visible = value; if (value && VisibleIndexValue < 0) VisibleIndexValue = int.MaxValue; TreeList?.Invalidate(); } }
        public int VisibleIndex { get => visible ? TreeList?.VisibleColumns.IndexOf(this) ?? VisibleIndexValue : -1; set { VisibleIndexValue = value; visible = value >= 0; TreeList?.Invalidate(); } }
        internal PropertyDescriptor Property { get; set; }
        public void BestFit() => TreeList?.BestFitColumn(this);
        public override string ToString() => Caption;
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList tree;
        internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public TreeListColumn AddField(string fieldName) { var c = new TreeListColumn { FieldName = fieldName }; Add(c); return c; }
        public TreeListColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, TreeListColumn item) { base.InsertItem(index, item); item.TreeList = tree; tree.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); tree.OnColumnsChanged(); }
        protected override void ClearItems() { base.ClearItems(); tree.OnColumnsChanged(); }
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    public class TreeListMenu : DXPopupMenu
    {
        public TreeListMenu(TreeList tree) { TreeList = tree; }
        public TreeList TreeList { get; }
    }

    /// <summary>The menu of a column header: best fit of the column or of all columns.</summary>
    public class TreeListColumnMenu : TreeListMenu
    {
        public TreeListColumnMenu(TreeList tree, TreeListColumn column) : base(tree)
        {
            Column = column;
            Items.Add(new DXMenuItem("Best Fit", (s, e) => column?.BestFit()));
            Items.Add(new DXMenuItem("Best Fit (all columns)", (s, e) => tree.BestFitColumns()));
        }
        public TreeListColumn Column { get; }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Cell, Button, Column, ColumnEdge, Empty, RowIndicator, Row, SelectImage, StateImage }
    public enum TreeListMenuType { None, Column, Node, User, Summary }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) { Column = column; Node = node; Value = value; }
        public TreeListColumn Column { get; }
        public TreeListNode Node { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem item) { Column = column; Node = node; RepositoryItem = item; }
        public TreeListColumn Column { get; }
        public TreeListNode Node { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(Graphics g, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, object value, string text)
        { Graphics = g; Cache = new GraphicsCache(g); Bounds = bounds; Appearance = appearance; Node = node; Column = column; CellValue = value; CellText = text; }
        public Graphics Graphics { get; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object CellValue { get; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListMenu menu, Point point, TreeListMenuType type) { Menu = menu; Point = point; MenuType = type; }
        public TreeListMenu Menu { get; }
        public Point Point { get; }
        public TreeListMenuType MenuType { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public Point MousePoint { get; internal set; }
        public bool InRowCell => HitInfoType == HitInfoType.Cell;
        public bool InColumn => HitInfoType == HitInfoType.Column;
    }

    /// <summary>The selected nodes.</summary>
    public class TreeListMultiSelection : IEnumerable
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private readonly TreeList tree;
        internal TreeListMultiSelection(TreeList tree) { this.tree = tree; }
        public int Count => nodes.Count;
        public TreeListNode this[int index] => nodes[index];
        public bool Contains(TreeListNode node) => nodes.Contains(node);
        public void Add(TreeListNode node) { if (node != null && !nodes.Contains(node)) { if (!tree.OptionsSelection.MultiSelect) nodes.Clear(); nodes.Add(node); tree.OnSelectionChanged(); } }
        public void Add(IEnumerable<TreeListNode> list) { foreach (var n in list) Add(n); }
        public void Remove(TreeListNode node) { if (nodes.Remove(node)) tree.OnSelectionChanged(); }
        public void Clear() { if (nodes.Count == 0) return; nodes.Clear(); tree.OnSelectionChanged(); }
        public void Set(TreeListNode node) { nodes.Clear(); if (node != null) nodes.Add(node); tree.OnSelectionChanged(); }
        internal void Prune() => nodes.RemoveAll(n => !tree.AllNodes().Contains(n));
        public IEnumerator GetEnumerator() => nodes.ToArray().GetEnumerator();
    }

    public class TreeListOptionsView
    {
        public bool ShowRoot { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool KeepSelectedOnClick { get; set; } = true;
    }

    /// <summary>A tree of nodes shown in columns. Nodes come from AppendNode or, bound, from DataSource (using
    /// KeyFieldName and ParentFieldName when both are set).</summary>
    public class TreeList : Control, ISupportInitialize
    {
        private const int LevelIndent = 18;
        private object dataSource;
        private TreeListNode focusedNode;
        private TreeListColumn focusedColumn;
        private int nextId;
        private int topIndex;
        private readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right };

        public TreeList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            NodesIterator = new TreeListNodesIterator(this);
            Controls.Add(vScroll);
            vScroll.ValueChanged += (s, e) => { topIndex = vScroll.Value; Invalidate(); };
            BackColor = SystemColors.Window;
            Size = new Size(200, 200);
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public ViewAppearance Appearance { get; } = new ViewAppearance();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public object SelectImageList { get; set; }
        public string KeyFieldName { get; set; } = "";
        public string ParentFieldName { get; set; } = "";
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int RowHeight { get; set; } = -1;
        public BaseEdit ActiveEditor { get; private set; }
        public bool IsLoading { get; private set; }
        public List<TreeListColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndexValue).ThenBy(c => Columns.IndexOf(c)).ToList();
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event EventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEditForEditing;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event EventHandler SelectionChanged;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCollapse;
        public event NodeEventHandler NodeChanged;

        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is IBindingList old) old.ListChanged -= OnListChanged;
                dataSource = value;
                if (value is IBindingList list) list.ListChanged += OnListChanged;
                RefreshDataSource();
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) => RefreshDataSource();

        /// <summary>Builds the nodes again from DataSource.</summary>
        public void RefreshDataSource()
        {
            if (dataSource == null) { Invalidate(); return; }
            var props = DevExpress.Data.ListHelper.GetItemProperties(dataSource);
            if (Columns.Count == 0) foreach (PropertyDescriptor p in props) if (p.IsBrowsable && p.Name != KeyFieldName && p.Name != ParentFieldName) Columns.AddVisible(p.Name).Caption = p.DisplayName;
            foreach (var c in Columns) c.Property = props.Find(c.FieldName, false);
            var rows = DevExpress.Data.ListHelper.GetList(dataSource).Cast<object>().ToList();
            int focusedIndex = focusedNode?.DataRow != null ? rows.IndexOf(focusedNode.DataRow) : -1;
            ClearNodes();
            var key = props.Find(KeyFieldName ?? "", false);
            var parent = props.Find(ParentFieldName ?? "", false);
            var byKey = new Dictionary<object, TreeListNode>();
            var pending = new List<(TreeListNode, object)>();
            foreach (var row in rows)
            {
                var node = CreateNode(null);
                node.DataRow = row;
                if (key != null && parent != null) { var k = key.GetValue(row); if (k != null) byKey[k] = node; pending.Add((node, parent.GetValue(row))); }
                else Nodes.AddNode(node);
            }
            foreach (var (node, parentKey) in pending)
            {
                if (parentKey != null && byKey.TryGetValue(parentKey, out var p) && p != node) { node.ParentNode = p; p.Nodes.AddNode(node); }
                else Nodes.AddNode(node);
            }
            if (focusedIndex >= 0 && focusedIndex < rows.Count) FocusedNode = AllNodes().FirstOrDefault(n => n.DataRow == rows[focusedIndex]);
            Invalidate();
        }

        internal void OnColumnsChanged() { if (dataSource != null) { var props = DevExpress.Data.ListHelper.GetItemProperties(dataSource); foreach (var c in Columns) c.Property = props.Find(c.FieldName, false); } Invalidate(); }

        private TreeListNode CreateNode(TreeListNode parent) => new TreeListNode(this, parent, nextId++);

        /// <summary>Adds a node under parentNode (or at the root) with the values given by column order.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var node = CreateNode(parentNode);
            node.Tag = tag;
            if (nodeData is object[] values) for (int i = 0; i < values.Length && i < Columns.Count; i++) node.SetValue(Columns[i], values[i]);
            else if (nodeData != null && !(nodeData is object[])) node.DataRow = nodeData;
            (parentNode?.Nodes ?? Nodes).AddNode(node);
            if (!IsLoading) Invalidate();
            return node;
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId));

        public void DeleteNode(TreeListNode node)
        {
            if (node == null) return;
            (node.ParentNode?.Nodes ?? Nodes).RemoveNode(node);
            if (focusedNode == node || focusedNode != null && focusedNode.HasAsParent(node)) FocusedNode = null;
            Selection.Prune();
            Invalidate();
        }

        public void ClearNodes()
        {
            HideEditor();
            Nodes.ClearNodes();
            nextId = 0;
            focusedNode = null;
            Selection.Clear();
            Invalidate();
        }

        public void BeginUnboundLoad() { IsLoading = true; }
        public void EndUnboundLoad() { IsLoading = false; Invalidate(); }
        public void BeginUpdate() => IsLoading = true;
        public void EndUpdate() { IsLoading = false; Invalidate(); }
        public void BeginInit() { }
        public void EndInit() { }

        internal IEnumerable<TreeListNode> AllNodes() => Flatten(Nodes, false);
        private static IEnumerable<TreeListNode> Flatten(TreeListNodes nodes, bool visibleOnly)
        {
            foreach (var n in nodes)
            {
                if (visibleOnly && !n.Visible) continue;
                yield return n;
                if (!visibleOnly || n.Expanded) foreach (var c in Flatten(n.Nodes, visibleOnly)) yield return c;
            }
        }

        private List<TreeListNode> ShownNodes() => Flatten(Nodes, true).ToList();
        public TreeListNode FindNodeByID(int id) => AllNodes().FirstOrDefault(n => n.Id == id);
        public void ExpandAll() { foreach (var n in AllNodes()) n.Expanded = true; }
        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;
        public void InvalidateNode(TreeListNode node) => Invalidate();
        internal void OnSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); Invalidate(); }

        internal void OnExpandedChanged(TreeListNode node)
        {
            (node.Expanded ? AfterExpand : AfterCollapse)?.Invoke(this, new NodeEventArgs(node));
            if (!IsLoading) Invalidate();
        }

        public TreeListNode FocusedNode
        {
            get => focusedNode;
            set
            {
                if (focusedNode == value) return;
                CloseEditor();
                var old = focusedNode;
                focusedNode = value;
                for (var p = value?.ParentNode; p != null; p = p.ParentNode) p.Expanded = true;
                if (value != null && !OptionsSelection.MultiSelect) Selection.Set(value);
                MakeNodeVisible(value);
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
                Invalidate();
            }
        }

        public TreeListColumn FocusedColumn
        {
            get => focusedColumn;
            set { if (focusedColumn == value) return; CloseEditor(); focusedColumn = value; FocusedColumnChanged?.Invoke(this, EventArgs.Empty); Invalidate(); }
        }

        private int HeaderHeight => OptionsView.ShowColumns ? (ColumnPanelRowHeight > 0 ? ColumnPanelRowHeight : 22) : 0;
        private int RowH => RowHeight > 0 ? RowHeight : 20;
        private int VisibleRows => Math.Max(1, (ClientSize.Height - HeaderHeight) / RowH);
        private int IndicatorW => OptionsView.ShowIndicator ? 12 : 0;

        public void MakeNodeVisible(TreeListNode node)
        {
            if (node == null) return;
            int i = ShownNodes().IndexOf(node);
            if (i < 0) return;
            if (i < topIndex) topIndex = i; else if (i >= topIndex + VisibleRows) topIndex = i - VisibleRows + 1;
            Invalidate();
        }

        private List<(TreeListColumn column, int left, int width)> ColumnLayout()
        {
            var cols = VisibleColumns;
            int total = cols.Sum(c => c.Width), free = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0) - IndicatorW;
            double scale = OptionsView.AutoWidth && total > 0 && free > 0 ? (double)free / total : 1;
            var result = new List<(TreeListColumn, int, int)>();
            int x = IndicatorW;
            foreach (var c in cols) { int w = (int)(c.Width * scale); result.Add((c, x, w)); x += w; }
            return result;
        }

        /// <summary>Indent of a node's first cell: its level, the root level only when ShowRoot.</summary>
        private int Indent(TreeListNode node) => (node.Level + (OptionsView.ShowRoot ? 1 : 0)) * LevelIndent;

        private Rectangle CellBounds(TreeListNode node, TreeListColumn column)
        {
            int i = ShownNodes().IndexOf(node) - topIndex;
            var layout = ColumnLayout();
            int ci = layout.FindIndex(l => l.column == column);
            if (i < 0 || ci < 0) return Rectangle.Empty;
            var (_, left, width) = layout[ci];
            int indent = ci == 0 ? Indent(node) : 0;
            return new Rectangle(left + indent, HeaderHeight + i * RowH, width - indent, RowH);
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var info = new TreeListHitInfo { MousePoint = point };
            var layout = ColumnLayout();
            var col = layout.FirstOrDefault(l => point.X >= l.left && point.X < l.left + l.width);
            info.Column = col.column;
            if (point.Y < HeaderHeight) { info.HitInfoType = col.column != null ? HitInfoType.Column : HitInfoType.None; return info; }
            var shown = ShownNodes();
            int index = topIndex + (point.Y - HeaderHeight) / RowH;
            if (index < 0 || index >= shown.Count) { info.HitInfoType = HitInfoType.Empty; return info; }
            var node = shown[index];
            info.Node = node;
            int indent = Indent(node);
            bool firstColumn = layout.Count > 0 && col.column == layout[0].column;
            if (firstColumn && node.HasChildren && point.X >= IndicatorW + indent - LevelIndent && point.X < IndicatorW + indent) info.HitInfoType = HitInfoType.Button;
            else if (col.column != null && (!firstColumn || point.X >= IndicatorW + indent)) { info.HitInfoType = HitInfoType.Cell; info.Bounds = CellBounds(node, col.column); }
            else info.HitInfoType = point.X < IndicatorW ? HitInfoType.RowIndicator : HitInfoType.Row;
            return info;
        }

        public string GetDisplayText(TreeListNode node, TreeListColumn column)
        {
            if (node == null || column == null) return "";
            var value = node.GetValue(column);
            var item = GetDisplayItem(node, column);
            if (item != null) return item.GetDisplayText(value);
            return column.Format.FormatType != FormatType.None ? column.Format.GetDisplayText(value) : value is Image || value is bool ? "" : Convert.ToString(value);
        }

        private RepositoryItem GetDisplayItem(TreeListNode node, TreeListColumn column)
        {
            if (CustomNodeCellEdit == null) return column.ColumnEdit;
            // As the library does, the handler gets the cell's editor item also when the column
            // has none of its own (a text editor); the cell keeps its plain text unless replaced.
            var defaultItem = column.ColumnEdit ?? new RepositoryItemTextEdit();
            var args = new GetCustomNodeCellEditEventArgs(column, node, defaultItem);
            CustomNodeCellEdit(this, args);
            return args.RepositoryItem == defaultItem ? column.ColumnEdit : args.RepositoryItem;
        }

        public void BestFitColumn(TreeListColumn column)
        {
            int width = TextRenderer.MeasureText(column.Caption, Font).Width + 12;
            foreach (var n in AllNodes()) width = Math.Max(width, (GetDisplayItem(n, column) is RepositoryItemCheckEdit ? 13 : TextRenderer.MeasureText(GetDisplayText(n, column), Font).Width) + 10 + (column.VisibleIndex == 0 ? Indent(n) : 0));
            column.Width = width;
        }

        public void BestFitColumns() { foreach (var c in VisibleColumns) BestFitColumn(c); }

        private bool CanEdit(TreeListColumn column) => column != null && OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;

        /// <summary>Puts the focused cell's editor over it.</summary>
        public void ShowEditor()
        {
            if (ActiveEditor != null || focusedNode == null || !CanEdit(focusedColumn)) return;
            var showing = new CancelEventArgs();
            ShowingEditor?.Invoke(this, showing);
            if (showing.Cancel) return;
            var item = focusedColumn.ColumnEdit ?? new RepositoryItemTextEdit();
            var args = new GetCustomNodeCellEditEventArgs(focusedColumn, focusedNode, item);
            CustomNodeCellEdit?.Invoke(this, args);
            CustomNodeCellEditForEditing?.Invoke(this, args);
            var editor = (args.RepositoryItem ?? item).CreateEditor();
            editor.EditValue = focusedNode.GetValue(focusedColumn);
            editor.IsModified = false;
            editor.Bounds = CellBounds(focusedNode, focusedColumn);
            editor.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) { HideEditor(); Focus(); } else if (e.KeyCode == Keys.Enter) { CloseEditor(); Focus(); } };
            foreach (Control child in editor.Controls) child.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) { HideEditor(); Focus(); } else if (e.KeyCode == Keys.Enter) { CloseEditor(); Focus(); } };
            editor.Leave += (s, e) => CloseEditor();
            ActiveEditor = editor;
            Controls.Add(editor);
            editor.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        public bool PostEditor()
        {
            var editor = ActiveEditor;
            if (editor == null || !editor.IsModified || focusedNode == null) return true;
            editor.IsModified = false;
            var value = editor.EditValue;
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(focusedColumn, focusedNode, value));
            focusedNode.SetValue(focusedColumn, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(focusedColumn, focusedNode, value));
            NodeChanged?.Invoke(this, new NodeEventArgs(focusedNode));
            return true;
        }

        public void CloseEditor() { if (ActiveEditor != null && PostEditor()) HideEditor(); }

        public void HideEditor()
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            ActiveEditor = null;
            Controls.Remove(editor);
            editor.Dispose();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var layout = ColumnLayout();
            var shown = ShownNodes();
            vScroll.Visible = shown.Count > VisibleRows;
            vScroll.Maximum = Math.Max(0, shown.Count - 1);
            vScroll.LargeChange = VisibleRows;
            topIndex = Math.Max(0, Math.Min(topIndex, shown.Count - 1));
            if (OptionsView.ShowColumns)
            {
                g.FillRectangle(SystemBrushes.Control, 0, 0, Width, HeaderHeight);
                foreach (var (c, left, width) in layout)
                {
                    var r = new Rectangle(left, 0, width, HeaderHeight);
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
                    g.DrawString(c.Caption, Font, SystemBrushes.ControlText, Rectangle.Inflate(r, -3, 0), c.AppearanceHeader.GetStringFormat());
                }
            }
            for (int i = topIndex; i < shown.Count && i < topIndex + VisibleRows + 1; i++)
            {
                var node = shown[i];
                int y = HeaderHeight + (i - topIndex) * RowH;
                bool selected = Selection.Contains(node);
                if (OptionsView.ShowIndicator && node == focusedNode) g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(2, y + 5), new Point(8, y + RowH / 2), new Point(2, y + RowH - 5) });
                for (int ci = 0; ci < layout.Count; ci++)
                {
                    var (c, left, width) = layout[ci];
                    int indent = ci == 0 ? Indent(node) : 0;
                    if (ci == 0 && node.HasChildren && OptionsView.ShowButtons)
                    {
                        var box = new Rectangle(left + indent - LevelIndent + 4, y + (RowH - 9) / 2, 9, 9);
                        g.DrawRectangle(SystemPens.ControlDark, box);
                        g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                        if (!node.Expanded) g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
                    }
                    var cell = new Rectangle(left + indent, y, width - indent, RowH);
                    if (ci == 0 && node.ImageIndex >= 0 && ImageCollection.GetImage(SelectImageList, node.ImageIndex) is Image img) { g.DrawImage(img, cell.X, y + (RowH - 16) / 2, 16, 16); cell.X += 18; cell.Width -= 18; }
                    var appearance = new AppearanceObject();
                    appearance.Assign(c.AppearanceCell);
                    if (selected) { appearance.BackColor = Focused || ContainsFocus ? SystemColors.Highlight : SystemColors.ControlLight; appearance.ForeColor = Focused ? SystemColors.HighlightText : SystemColors.ControlText; }
                    var value = node.GetValue(c);
                    var args = new CustomDrawNodeCellEventArgs(g, cell, appearance, node, c, value, GetDisplayText(node, c));
                    CustomDrawNodeCell?.Invoke(this, args);
                    if (!args.Handled) CellPainter.Draw(g, cell, appearance, value, args.CellText, GetDisplayItem(node, c), Font);
                    if (OptionsView.ShowHorzLines) g.DrawLine(SystemPens.ControlLight, left, y + RowH - 1, left + width, y + RowH - 1);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            var hit = CalcHitInfo(e.Location);
            if (hit.Node == null) return;
            if (hit.HitInfoType == HitInfoType.Button) { hit.Node.Expanded = !hit.Node.Expanded; return; }
            bool wasFocused = hit.Node == focusedNode && hit.Column == focusedColumn;
            if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0) { if (hit.Node.Selected) Selection.Remove(hit.Node); else Selection.Add(hit.Node); }
            else if (e.Button == MouseButtons.Left || !hit.Node.Selected) Selection.Set(hit.Node);
            if (hit.Column != null) FocusedColumn = hit.Column;
            FocusedNode = hit.Node;
            if (e.Button == MouseButtons.Left && hit.InRowCell)
            {
                var value = hit.Node.GetValue(hit.Column);
                // A grayed (null) check box becomes checked, as the library cycles it.
                if ((value is bool || value == null && hit.Column.ColumnEdit is RepositoryItemCheckEdit) && CanEdit(hit.Column) && (hit.Column.ColumnEdit == null || hit.Column.ColumnEdit is RepositoryItemCheckEdit))
                {
                    bool check = !(value is bool b && b);
                    hit.Node.SetValue(hit.Column, check);
                    CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(hit.Column, hit.Node, check));
                }
                else if (wasFocused) ShowEditor();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right) return;
            var hit = CalcHitInfo(e.Location);
            var args = new PopupMenuShowingEventArgs(hit.InColumn ? new TreeListColumnMenu(this, hit.Column) : new TreeListMenu(this), e.Location, hit.InColumn ? TreeListMenuType.Column : hit.Node != null ? TreeListMenuType.Node : TreeListMenuType.User);
            PopupMenuShowing?.Invoke(this, args);
            if (args.Allow && args.Menu.Items.Count > 0) args.Menu.ShowPopup(this, e.Location);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            var hit = CalcHitInfo(PointToClient(MousePosition));
            if (hit.Node == null) return;
            if (hit.Node.HasChildren && OptionsBehavior.AllowExpandOnDblClick && !CanEdit(hit.Column)) hit.Node.Expanded = !hit.Node.Expanded; else ShowEditor();
        }

        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); topIndex = Math.Max(0, topIndex - Math.Sign(e.Delta) * 3); Invalidate(); }
        protected override bool IsInputKey(Keys keyData) => (keyData & Keys.KeyCode) is Keys.Up or Keys.Down or Keys.Left or Keys.Right || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            var shown = ShownNodes();
            int i = focusedNode == null ? -1 : shown.IndexOf(focusedNode);
            switch (e.KeyCode)
            {
                case Keys.Up: if (i > 0) FocusedNode = shown[i - 1]; break;
                case Keys.Down: if (i < shown.Count - 1) FocusedNode = shown[i + 1]; break;
                case Keys.Right: if (focusedNode != null) focusedNode.Expanded = true; break;
                case Keys.Left: if (focusedNode != null) { if (focusedNode.Expanded) focusedNode.Expanded = false; else if (focusedNode.ParentNode != null) FocusedNode = focusedNode.ParentNode; } break;
                case Keys.Enter: case Keys.F2: ShowEditor(); break;
                default: return;
            }
            e.Handled = true;
        }

        /// <summary>Writes the visible columns of all nodes (indented by level) to a file.</summary>
        public void Export(ExportTarget target, string path)
        {
            var cols = VisibleColumns;
            var rows = AllNodes().Select(n => cols.Select((c, i) => (i == 0 ? new string(' ', 2 * n.Level) : "") + GetDisplayText(n, c)).ToArray());
            TableExporter.Export(target, path, cols.Select(c => c.Caption).ToArray(), rows);
        }

        public void ExportToPdf(string path) => Export(ExportTarget.Pdf, path);
        public void ExportToRtf(string path) => Export(ExportTarget.Rtf, path);
        public void ExportToXls(string path) => Export(ExportTarget.Xls, path);
        public void ExportToXlsx(string path) => Export(ExportTarget.Xlsx, path);
        public void ExportToHtml(string path) => Export(ExportTarget.Html, path);
        public void ExportToText(string path) => Export(ExportTarget.Text, path);
    }

    public class ViewAppearance
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Draws a cell value the way its editor shows it: check box, image, colour, progress, combo button, text.</summary>
    internal static class CellPainter
    {
        public static void Draw(Graphics g, Rectangle cell, AppearanceObject appearance, object value, string text, RepositoryItem item, Font font)
        {
            if (appearance.Options.UseBackColor) using (var b = new SolidBrush(appearance.BackColor)) g.FillRectangle(b, cell);
            if (value == null && item is RepositoryItemCheckEdit nullCheck && nullCheck.NullStyle == XtraEditors.Controls.StyleIndeterminate.Grayed)
            {
                ControlPaint.DrawMixedCheckBox(g, cell.X + (cell.Width - 13) / 2, cell.Y + (cell.Height - 13) / 2, 13, 13, ButtonState.Checked | ButtonState.Flat);
                return;
            }
            // As in the library, a check cell shows a box whatever its value, never its display text.
            if (item is RepositoryItemCheckEdit || item == null && value is bool)
            {
                var check = item is RepositoryItemCheckEdit checkItem ? Equals(value, checkItem.ValueChecked) : (bool)value;
                ControlPaint.DrawCheckBox(g, cell.X + (cell.Width - 13) / 2, cell.Y + (cell.Height - 13) / 2, 13, 13, check ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                return;
            }
            if (value is Image image) { g.DrawImage(image, cell.X + 2, cell.Y + (cell.Height - Math.Min(image.Height, cell.Height)) / 2, Math.Min(image.Width, cell.Width - 4), Math.Min(image.Height, cell.Height)); return; }
            if (item is RepositoryItemProgressBar p && value != null)
            {
                double fraction = (Convert.ToDouble(value) - p.Minimum) / Math.Max(1, p.Maximum - p.Minimum);
                g.FillRectangle(SystemBrushes.Highlight, cell.X + 2, cell.Y + 3, (int)((cell.Width - 4) * Math.Max(0, Math.Min(1, fraction))), cell.Height - 6);
            }
            if (value is Color color && item is RepositoryItemColorEdit) using (var b = new SolidBrush(color)) g.FillRectangle(b, Rectangle.Inflate(cell, -3, -3));
            if (item is RepositoryItemPopupBase) { ControlPaint.DrawComboButton(g, new Rectangle(cell.Right - 16, cell.Y + 2, 14, cell.Height - 4), ButtonState.Flat); cell.Width -= 16; }
            using (var brush = new SolidBrush(appearance.GetForeColor()))
                g.DrawString(text ?? "", appearance.Options.UseFont ? appearance.Font : font, brush, Rectangle.Inflate(cell, -3, 0), appearance.GetStringFormat());
        }
    }
}
