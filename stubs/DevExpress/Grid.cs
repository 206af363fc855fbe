// Stand-in for the DevExpress UI library: the data grid (grid control, grid view, columns, hit and
// view info, cell events), drawn and edited on a plain Windows Forms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Imitates the DevExpress data grid on a plain Windows Forms control. GridControl holds the
    /// data source and the main view, hands paint, mouse and key messages to a GridView, and
    /// refreshes the view when a bound IBindingList raises ListChanged. ColumnView copies the
    /// source rows into a list, keeps a row order sorted by one column, and maps row handles to
    /// list indexes for reading, writing, focus, selection and in-place editors. GridView lays out
    /// the columns, draws headers and cells itself, hit-tests points, and scrolls through the
    /// control's two scroll bars. Grouping, filtering and master-detail rows are not built: their
    /// options are only stored, and the master-detail queries return fixed values.
    /// </summary>
    public class ViewOperationEventArgs : EventArgs
    {
        public ViewOperationEventArgs(BaseView view) { View = view; }
        public BaseView View { get; }
    }
    public delegate void ViewOperationEventHandler(object sender, ViewOperationEventArgs e);

    public class ViewCollection : Collection<BaseView>
    {
        private readonly GridControl grid;
        internal ViewCollection(GridControl grid) { this.grid = grid; }
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
        protected override void InsertItem(int index, BaseView item) { base.InsertItem(index, item); item.GridControl = grid; grid.RaiseViewRegistered(item); }
        protected override void RemoveItem(int index) { var v = this[index]; base.RemoveItem(index); grid.RaiseViewRemoved(v); }
    }

    /// <summary>
    /// Empty in this stub, with no buttons, unlike the DevExpress embedded navigator, which shows
    /// record navigation buttons.
    /// </summary>
    public class ControlNavigator : Control
    {
    }

    /// <summary>The grid control: shows its MainView over DataSource.</summary>
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;
        private BaseView mainView;
        private readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right };
        private readonly HScrollBar hScroll = new HScrollBar { Dock = DockStyle.Bottom };

        public GridControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Views = new ViewCollection(this);
            Controls.Add(vScroll);
            Controls.Add(hScroll);
            vScroll.ValueChanged += (s, e) => { if (MainView is GridView g) g.TopRowIndex = vScroll.Value; };
            hScroll.ValueChanged += (s, e) => { if (MainView is GridView g) { g.LeftCoord = hScroll.Value; g.Invalidate(); } };
            Size = new Size(400, 200);
            BackColor = SystemColors.Window;
        }

        public const int InvalidRowHandle = int.MinValue;

        /// <summary>
        /// As on .NET: a grid none of whose parents has a handle needs no Invoke (Mono's answer
        /// follows the creating thread, and its Invoke then refuses a control without a handle).
        /// </summary>
        public new bool InvokeRequired
        {
            get
            {
                for (Control c = this; c != null; c = c.Parent) if (c.IsHandleCreated) return base.InvokeRequired;
                return false;
            }
        }

        public ViewCollection Views { get; }
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public UserLookAndFeelHolder LookAndFeel { get; } = new UserLookAndFeelHolder();
        public event ViewOperationEventHandler ViewRegistered;
        public event ViewOperationEventHandler ViewRemoved;
        public event EventHandler DataSourceChanged;
        public event KeyEventHandler EditorKeyDown;
        internal void RaiseEditorKeyDown(KeyEventArgs e) => EditorKeyDown?.Invoke(this, e);
        public ViewCollection ViewCollection => Views;
        internal HScrollBar HScroll => hScroll;
        public BaseView DefaultView => MainView;

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value != null) { value.GridControl = this; if (!Views.Contains(value)) Views.Add(value); value.RefreshData(); } Invalidate(); }
        }

        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is IBindingList old) old.ListChanged -= OnListChanged;
                if (dataSource is IListSource oldSource && oldSource.GetList() is IBindingList oldList) oldList.ListChanged -= OnListChanged;
                dataSource = value;
                if (value is IBindingList list) list.ListChanged += OnListChanged;
                else if (value is IListSource source && source.GetList() is IBindingList inner) inner.ListChanged += OnListChanged;
                mainView?.OnDataSourceChanged();
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) { if (!IsDisposed) mainView?.RefreshData(); }

        internal void RaiseViewRegistered(BaseView v) => ViewRegistered?.Invoke(this, new ViewOperationEventArgs(v));
        internal void RaiseViewRemoved(BaseView v) => ViewRemoved?.Invoke(this, new ViewOperationEventArgs(v));

        public void RefreshDataSource() => mainView?.RefreshData();
        public void BeginInit() { }
        public void EndInit() => mainView?.RefreshData();
        public void BeginUpdate() => mainView?.BeginUpdate();
        public void EndUpdate() => mainView?.EndUpdate();

        internal Rectangle ViewBounds => new Rectangle(0, 0, ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0), ClientSize.Height - (hScroll.Visible ? hScroll.Height : 0));

        internal void UpdateScrollBars(int rowCount, int visibleRows, int contentWidth)
        {
            vScroll.Visible = rowCount > visibleRows;
            vScroll.Maximum = Math.Max(0, rowCount - 1);
            vScroll.LargeChange = Math.Max(1, visibleRows);
            hScroll.Visible = contentWidth > ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0);
            hScroll.Maximum = Math.Max(0, contentWidth);
            hScroll.LargeChange = Math.Max(1, ClientSize.Width);
        }

        internal void SetTopRow(int top) { if (vScroll.Visible && top >= vScroll.Minimum && top <= vScroll.Maximum && vScroll.Value != top) vScroll.Value = top; }

        protected override void OnPaint(PaintEventArgs e) { base.OnPaint(e); (mainView as GridView)?.Draw(e.Graphics); }
        protected override void OnMouseDown(MouseEventArgs e) { Focus(); base.OnMouseDown(e); (mainView as GridView)?.HandleMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); (mainView as GridView)?.RaiseMouse(e, false); }
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); (mainView as GridView)?.RaiseMouseMove(e); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); (mainView as GridView)?.HandleDoubleClick(); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); if (mainView is GridView g) g.TopRowIndex = Math.Max(0, g.TopRowIndex - Math.Sign(e.Delta) * 3); }
        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); if (!e.Handled) (mainView as GridView)?.HandleKey(e); }
        protected override bool IsInputKey(Keys keyData) => (keyData & Keys.KeyCode) is Keys.Up or Keys.Down or Keys.Left or Keys.Right or Keys.Tab || base.IsInputKey(keyData);
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    }

    public class UserLookAndFeelHolder : LookAndFeel.UserLookAndFeel { }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle { None, Left, Right }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public bool AllowMove { get; set; } = true;
    }

    /// <summary>A grid column: a field of the rows (or unbound data), its caption, width and editor.</summary>
    public class GridColumn : Component
    {
        private bool visible = true;
        private int width = 75;
        private string caption;
        internal int VisibleIndexValue = -1;
        public GridColumn() { }
        public ColumnView View { get; internal set; }
        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public string Caption { get => caption ?? FieldName; set { caption = value; View?.Invalidate(); } }
        public bool ReadOnly { get => OptionsColumn.ReadOnly; set => OptionsColumn.ReadOnly = value; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        /// <summary>The editor the cells use: ColumnEdit, else the one for the column's value type.</summary>
        public RepositoryItem RealColumnEdit => ColumnEdit ?? View?.DefaultRepositoryItem(this);
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public UnboundColumnType UnboundType { get; set; }
        public FixedStyle Fixed { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public int GroupIndex { get; set; } = -1;
        public int MinWidth { get; set; } = 20;
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
        public int Width { get => width; set { width = Math.Max(MinWidth, value); View?.Invalidate(); } }
        public bool Visible { get => visible; set { visible = value; if (value && VisibleIndexValue < 0) VisibleIndexValue = int.MaxValue; View?.Invalidate(); } }
        public int VisibleIndex
        {
            get => visible ? View?.VisibleColumns.IndexOf(this) ?? VisibleIndexValue : -1;
            set { VisibleIndexValue = value; visible = value >= 0; View?.Invalidate(); }
        }
        internal PropertyDescriptor Property { get; set; }
        public Type ColumnType => UnboundType != UnboundColumnType.Bound ? UnboundTypeToType(UnboundType) : Property?.PropertyType ?? typeof(object);
        public void BestFit() => View?.BestFitColumn(this);

        internal static Type UnboundTypeToType(UnboundColumnType t) =>
            t == UnboundColumnType.Boolean ? typeof(bool) : t == UnboundColumnType.Integer ? typeof(int) : t == UnboundColumnType.Decimal ? typeof(decimal) : t == UnboundColumnType.DateTime ? typeof(DateTime) : t == UnboundColumnType.String ? typeof(string) : typeof(object);

        public override string ToString() => Caption;
    }

    public partial class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView view;
        internal GridColumnCollection(ColumnView view) { this.view = view; }
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public GridColumn AddField(string fieldName) { var c = new GridColumn { FieldName = fieldName, Visible = false }; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { var c = new GridColumn { FieldName = fieldName }; Add(c); c.Visible = true; return c; }
        public GridColumn AddVisible(string fieldName, string caption) { var c = AddVisible(fieldName); c.Caption = caption; return c; }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); item.View = view; if (item.Visible && item.VisibleIndexValue < 0) item.VisibleIndexValue = int.MaxValue; view.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); view.OnColumnsChanged(); }
        protected override void ClearItems() { base.ClearItems(); view.OnColumnsChanged(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A cell of a view: row handle and column.</summary>
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public override bool Equals(object obj) => obj is GridCell c && c.RowHandle == RowHandle && c.Column == Column;
        public override int GetHashCode() => RowHandle ^ (Column?.GetHashCode() ?? 0);
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn) { PrevFocusedColumn = prevFocusedColumn; FocusedColumn = focusedColumn; }
        public GridColumn PrevFocusedColumn { get; }
        public GridColumn FocusedColumn { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(int rowHandle, GridColumn column, object value, string text, int listSourceRowIndex) { RowHandle = rowHandle; Column = column; Value = value; DisplayText = text; ListSourceRowIndex = listSourceRowIndex; }
        public int RowHandle { get; }
        public int ListSourceRowIndex { get; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData) { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; Value = value; IsGetData = isGetData; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    /// <summary>Arguments of the cell custom draw event: draw into Graphics and set Handled, or change Appearance/DisplayText.</summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics g, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object value, string text)
        { Graphics = g; Cache = new GraphicsCache(g); Bounds = bounds; Appearance = appearance; RowHandle = rowHandle; Column = column; CellValue = value; DisplayText = text; }
        public Graphics Graphics { get; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
    }

    public class ColumnViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class ViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
    }

    /// <summary>Base of the views: belongs to a grid control and reads its data source.</summary>
    public abstract partial class BaseView : Component
    {
        private GridControl grid;
        protected int UpdateCount;
        public GridControl GridControl { get => grid; set => grid = value; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public virtual object DataSource => GridControl?.DataSource;
        public BaseGridController DataController { get; }
        protected BaseView() { DataController = new BaseGridController(this); }
        public event EventHandler DataSourceChanged;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event KeyEventHandler KeyDown;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler MouseLeave;

        internal virtual void OnDataSourceChanged() { RefreshData(); DataSourceChanged?.Invoke(this, EventArgs.Empty); }
        public abstract void RefreshData();
        public void Invalidate() { if (UpdateCount == 0) GridControl?.Invalidate(); }
        public void BeginUpdate() => UpdateCount++;
        public void EndUpdate() { if (--UpdateCount <= 0) { UpdateCount = 0; RefreshData(); } }
        public virtual object GetViewInfo() => null;
        public virtual bool PostEditor() => true;
        public virtual void CloseEditor() { }
        public virtual void HideEditor() { }
        public virtual void ShowEditor() { }

        internal void RaiseMouse(MouseEventArgs e, bool down) { if (down) MouseDown?.Invoke(this, e); else MouseUp?.Invoke(this, e); if (!down) Click?.Invoke(this, e); }
        internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        internal void RaiseDoubleClick() => DoubleClick?.Invoke(this, EventArgs.Empty);
        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        internal void RaiseFocus(bool got) { if (got) GotFocus?.Invoke(this, EventArgs.Empty); else { LostFocus?.Invoke(this, EventArgs.Empty); MouseLeave?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>Gives a view's rows by data source index.</summary>
    public class BaseGridController
    {
        private readonly BaseView view;
        internal BaseGridController(BaseView view) { this.view = view; }
        public object GetRow(int rowHandle) => (view as ColumnView)?.GetRow(rowHandle);
        public int CurrentListSourceIndex => (view as ColumnView)?.GetFocusedDataSourceRowIndex() ?? -1;
    }

    /// <summary>A view of rows and columns: data, focus, selection, editing and export.</summary>
    public abstract class ColumnView : BaseView
    {
        internal List<object> SourceRows = new List<object>();
        internal List<int> RowOrder = new List<int>();
        private PropertyDescriptorCollection properties;
        private int focusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn focusedColumn;
        protected readonly HashSet<int> SelectedRowSet = new HashSet<int>();
        protected readonly HashSet<GridCell> SelectedCellSet = new HashSet<GridCell>();
        private readonly Dictionary<(object, GridColumn), object> unboundValues = new Dictionary<(object, GridColumn), object>();

        protected ColumnView() { Columns = new GridColumnCollection(this); }
        public GridColumnCollection Columns { get; }
        public List<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndexValue).ThenBy(c => Columns.IndexOf(c)).ToList();
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ViewAppearances Appearance { get; } = new ViewAppearances();
        public BaseEdit ActiveEditor { get; protected set; }
        public bool IsEditing => ActiveEditor != null;
        public int RowCount => RowOrder.Count;
        public bool IsEmpty => RowOrder.Count == 0;
        public int DataRowCount => RowOrder.Count;
        public int SelectedRowsCount => SelectedRowSet.Count;
        public bool IsSelectionChanging { get; private set; }
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event SelectionChangedEventHandler SelectionChanged;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event EventHandler RowCountChanged;
        public event KeyEventHandler EditorKeyDown;

        /// <summary>Reads the rows of the data source again and makes columns for its fields when there are none.</summary>
        public override void RefreshData()
        {
            if (UpdateCount > 0) return;
            int oldCount = RowOrder.Count;
            var list = ListHelper.GetList(DataSource);
            SourceRows = list != null ? list.Cast<object>().ToList() : new List<object>();
            properties = DataSource != null ? ListHelper.GetItemProperties(DataSource) : null;
            if (Columns.Count == 0 && properties != null && AutoPopulateColumns)
                foreach (PropertyDescriptor p in properties) if (p.IsBrowsable) Columns.AddVisible(p.Name, p.DisplayName);
            foreach (var c in Columns) c.Property = properties?.Find(c.FieldName, false);
            ApplySort();
            if (focusedRowHandle >= RowOrder.Count || focusedRowHandle < 0 && RowOrder.Count > 0) FocusedRowHandle = RowOrder.Count > 0 ? 0 : GridControl.InvalidRowHandle;
            SelectedRowSet.RemoveWhere(r => r >= RowOrder.Count);
            SelectedCellSet.RemoveWhere(c => c.RowHandle >= RowOrder.Count);
            if (oldCount != RowOrder.Count) RowCountChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        protected virtual bool AutoPopulateColumns => true;

        /// <summary>
        /// Only the first sorted column by SortIndex orders the rows here, and GroupIndex is
        /// ignored; DevExpress sorts by every column whose SortOrder is set, in SortIndex order.
        /// </summary>
        private void ApplySort()
        {
            RowOrder = Enumerable.Range(0, SourceRows.Count).ToList();
            var sortColumn = Columns.Where(c => c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex).FirstOrDefault();
            if (sortColumn == null) return;
            var sorted = RowOrder.OrderBy(i => GetListSourceValue(i, sortColumn) as IComparable, Comparer<IComparable>.Create((a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 : a.CompareTo(b)));
            RowOrder = (sortColumn.SortOrder == ColumnSortOrder.Descending ? sorted.Reverse() : sorted).ToList();
        }

        internal void OnColumnsChanged() { if (properties != null) foreach (var c in Columns) c.Property = properties.Find(c.FieldName, false); Invalidate(); }

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < RowOrder.Count;
        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? RowOrder[rowHandle] : -1;
        public int GetRowHandle(int dataSourceIndex) => RowOrder.IndexOf(dataSourceIndex);
        public int GetVisibleRowHandle(int visibleIndex) => IsValidRowHandle(visibleIndex) ? visibleIndex : GridControl.InvalidRowHandle;
        public int GetFocusedDataSourceRowIndex() => GetDataSourceRowIndex(FocusedRowHandle);
        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? SourceRows[RowOrder[rowHandle]] : null;
        public GridColumn GetVisibleColumn(int visibleIndex) { var v = VisibleColumns; return visibleIndex >= 0 && visibleIndex < v.Count ? v[visibleIndex] : null; }
        public bool IsLastRow => FocusedRowHandle == RowCount - 1;

        private object GetListSourceValue(int listIndex, GridColumn column)
        {
            var row = SourceRows[listIndex];
            if (column.UnboundType != UnboundColumnType.Bound || column.Property == null)
            {
                unboundValues.TryGetValue((row, column), out var stored);
                var args = new CustomColumnDataEventArgs(column, listIndex, row, stored, true);
                CustomUnboundColumnData?.Invoke(this, args);
                return args.Value;
            }
            return column.Property.GetValue(row);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) => column != null && IsValidRowHandle(rowHandle) ? GetListSourceValue(RowOrder[rowHandle], column) : null;
        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName));
        public object FocusedValue => GetRowCellValue(FocusedRowHandle, FocusedColumn);
        public object EditingValue { get => ActiveEditor?.EditValue; set { if (ActiveEditor != null) ActiveEditor.EditValue = value; } }

        /// <summary>Writes a cell value (to the row's property, or through the unbound data event) and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null || !IsValidRowHandle(rowHandle)) return;
            int listIndex = RowOrder[rowHandle];
            var row = SourceRows[listIndex];
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            if (column.UnboundType != UnboundColumnType.Bound || column.Property == null)
            {
                unboundValues[(row, column)] = value;
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, listIndex, row, value, false));
            }
            else
            {
                var target = column.Property.PropertyType;
                var converted = value;
                if (value != null && !target.IsInstanceOfType(value))
                {
                    var t = Nullable.GetUnderlyingType(target) ?? target;
                    converted = t.IsEnum ? Enum.Parse(t, value.ToString()) : Convert.ChangeType(value, t, System.Globalization.CultureInfo.CurrentCulture);
                }
                column.Property.SetValue(row, converted);
            }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            Invalidate();
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), value);

        /// <summary>The text a cell shows: the column's editor or display format, then CustomColumnDisplayText.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            var value = GetRowCellValue(rowHandle, column);
            string text = column.ColumnEdit != null ? column.ColumnEdit.GetDisplayText(value) : column.DisplayFormat.FormatType != FormatType.None ? column.DisplayFormat.GetDisplayText(value) : value is bool b ? (b ? "True" : "False") : value is Image ? "" : Convert.ToString(value);
            var args = new CustomColumnDisplayTextEventArgs(rowHandle, column, value, text, GetDataSourceRowIndex(rowHandle));
            CustomColumnDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns.ColumnByFieldName(fieldName));

        public int FocusedRowHandle
        {
            get => focusedRowHandle;
            set
            {
                if (focusedRowHandle == value) return;
                CloseEditor();
                int old = focusedRowHandle;
                focusedRowHandle = value;
                if (!OptionsSelection.MultiSelect || SelectedRowSet.Count <= 1) { SelectedRowSet.Clear(); if (IsValidRowHandle(value)) SelectedRowSet.Add(value); }
                MakeRowVisible(value);
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(old, value));
                Invalidate();
            }
        }

        public GridColumn FocusedColumn
        {
            get => focusedColumn;
            set
            {
                if (focusedColumn == value) return;
                CloseEditor();
                var old = focusedColumn;
                focusedColumn = value;
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(old, value));
                Invalidate();
            }
        }

        public virtual void MakeRowVisible(int rowHandle) { }
        public virtual void MakeRowVisible(int rowHandle, bool invalidate) => MakeRowVisible(rowHandle);

        public int[] GetSelectedRows() => SelectedRowSet.OrderBy(r => r).ToArray();
        public bool IsRowSelected(int rowHandle) => SelectedRowSet.Contains(rowHandle);
        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && SelectedRowSet.Add(rowHandle)) RaiseSelectionChanged(CollectionChangeAction.Add, rowHandle); }
        public void UnselectRow(int rowHandle) { if (SelectedRowSet.Remove(rowHandle)) RaiseSelectionChanged(CollectionChangeAction.Remove, rowHandle); }
        public void SelectAll() { foreach (var r in RowOrder.Select((x, i) => i)) SelectedRowSet.Add(r); RaiseSelectionChanged(CollectionChangeAction.Refresh, -1); }
        public void ClearSelection() { SelectedRowSet.Clear(); SelectedCellSet.Clear(); RaiseSelectionChanged(CollectionChangeAction.Refresh, -1); }
        public void SelectRange(int start, int end) { for (int r = Math.Min(start, end); r <= Math.Max(start, end); r++) SelectedRowSet.Add(r); RaiseSelectionChanged(CollectionChangeAction.Refresh, -1); }

        protected void RaiseSelectionChanged(CollectionChangeAction action, int row)
        {
            IsSelectionChanging = true;
            try { SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(action, row)); } finally { IsSelectionChanging = false; }
            Invalidate();
        }

        /// <summary>The editor of a cell: CustomRowCellEdit's choice, the column's, or one for the value type.</summary>
        protected virtual RepositoryItem GetCellRepositoryItem(int rowHandle, GridColumn column) => column.ColumnEdit ?? DefaultRepositoryItem(column);

        internal RepositoryItem DefaultRepositoryItem(GridColumn column)
        {
            var type = Nullable.GetUnderlyingType(column.ColumnType) ?? column.ColumnType;
            if (type == typeof(bool)) return new RepositoryItemCheckEdit();
            if (type.IsEnum) { var combo = new RepositoryItemComboBox(); combo.TextEditStyle = XtraEditors.Controls.TextEditStyles.DisableTextEditor; combo.Items.AddRange(Enum.GetValues(type)); return combo; }
            if (type == typeof(DateTime)) return new RepositoryItemDateEdit();
            if (type == typeof(Color)) return new RepositoryItemColorEdit();
            return new RepositoryItemTextEdit();
        }

        protected bool CanEdit(GridColumn column) => column != null && OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly && (column.Property == null || !column.Property.IsReadOnly || column.UnboundType != UnboundColumnType.Bound);

        /// <summary>Puts the column's editor over the focused cell.</summary>
        public override void ShowEditor()
        {
            if (ActiveEditor != null || !IsValidRowHandle(FocusedRowHandle) || !CanEdit(FocusedColumn) || GridControl == null) return;
            var showing = new CancelEventArgs();
            ShowingEditor?.Invoke(this, showing);
            if (showing.Cancel) return;
            var item = GetCellRepositoryItem(FocusedRowHandle, FocusedColumn);
            var editor = item.CreateEditor();
            editor.EditValue = GetRowCellValue(FocusedRowHandle, FocusedColumn);
            editor.IsModified = false;
            editor.Bounds = GetCellBounds(FocusedRowHandle, FocusedColumn);
            editor.KeyDown += (s, e) =>
            {
                EditorKeyDown?.Invoke(this, e);
                GridControl?.RaiseEditorKeyDown(e);
                if (e.KeyCode == Keys.Escape) { HideEditor(); GridControl.Focus(); }
                else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) { CloseEditor(); GridControl.Focus(); }
            };
            foreach (Control child in editor.Controls) child.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape || e.KeyCode == Keys.Tab) { EditorKeyDown?.Invoke(this, e); if (e.KeyCode == Keys.Escape) HideEditor(); else CloseEditor(); GridControl?.Focus(); e.Handled = true; } };
            editor.Leave += (s, e) => CloseEditor();
            ActiveEditor = editor;
            GridControl.Controls.Add(editor);
            editor.Focus();
            editor.SelectAll();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        internal virtual Rectangle GetCellBounds(int rowHandle, GridColumn column) => Rectangle.Empty;

        /// <summary>Writes the editor's value to the cell when it was changed and valid; the editor stays.</summary>
        public override bool PostEditor()
        {
            var editor = ActiveEditor;
            if (editor == null || !editor.IsModified) return true;
            var args = new BaseContainerValidateEditorEventArgs(editor.EditValue);
            ValidatingEditor?.Invoke(this, args);
            if (!args.Valid) { editor.ErrorText = args.ErrorText; return false; }
            editor.IsModified = false;
            SetRowCellValue(FocusedRowHandle, FocusedColumn, args.Value);
            return true;
        }

        /// <summary>Posts the editor's value and removes the editor.</summary>
        public override void CloseEditor() { if (ActiveEditor == null) return; if (PostEditor()) HideEditor(); }

        public override void HideEditor()
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            ActiveEditor = null;
            editor.Parent?.Controls.Remove(editor);
            editor.Dispose();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        public virtual void BestFitColumn(GridColumn column) { }

        /// <summary>Writes the visible columns of all rows to a file of the given type.</summary>
        public void Export(ExportTarget target, string path) => Export(target, path, null);

        public void Export(ExportTarget target, string path, ExportOptionsBase options)
        {
            var columns = VisibleColumns;
            var rows = Enumerable.Range(0, RowCount).Select(r => columns.Select(c => GetRowCellDisplayText(r, c)).ToArray());
            TableExporter.Export(target, path, columns.Select(c => c.Caption).ToArray(), rows, options);
        }

    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item, object value) { RowHandle = rowHandle; Column = column; RepositoryItem = item; CellValue = value; }
        public object CellValue { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
    }
    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);

    /// <summary>
    /// Only ShowIndicator and ColumnAutoWidth change this stub's drawing: it draws no group panel
    /// and sizes no row to its content, which DevExpress does when ShowGroupPanel or RowAutoHeight
    /// is set.
    /// </summary>
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool RowAutoHeight { get; set; }
    }

    /// <summary>
    /// Header clicks here read AllowSort; AllowGroup and AllowFilter have no effect, because this
    /// stub has no grouping or filtering.
    /// </summary>
    public class GridOptionsCustomization
    {
        public bool AllowSort { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
    }

    public class GridOptionsDetail
    {
        public bool ShowDetailTabs { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
    }

    /// <summary>The table view: header, rows and cells drawn by the grid control; cells edited in place.</summary>
    public class GridView : ColumnView
    {
        internal const int IndicatorWidth = 12;
        private int topRowIndex;
        private int anchorRow = -1;
        public GridView() { scrollInfo = new Scrolling.ScrollInfo(this); }
        public GridView(GridControl grid) : this() { grid.MainView = this; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int RowHeight { get; set; } = -1;
        public int BestFitMaxRowCount { get; set; } = -1;
        public int DetailHeight { get; set; } = 350;
        internal int LeftCoord { get; set; }
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event RowCellStyleEventHandler RowCellStyle;
        public event CustomMasterRowEventHandler MasterRowExpanded;
        public event CustomMasterRowEventHandler MasterRowCollapsed;

        public int TopRowIndex
        {
            get => topRowIndex;
            set { int v = Math.Max(0, Math.Min(value, Math.Max(0, RowCount - VisibleRowCount))); if (topRowIndex == v) return; topRowIndex = v; GridControl?.SetTopRow(v); Invalidate(); }
        }

        internal int HeaderHeight => ColumnPanelRowHeight > 0 ? ColumnPanelRowHeight : 22;
        internal int RowHeightValue => RowHeight > 0 ? RowHeight : 20;
        internal int VisibleRowCount => GridControl == null ? 0 : Math.Max(1, (GridControl.ViewBounds.Height - HeaderHeight) / RowHeightValue);
        private int LeftEdge => (OptionsView.ShowIndicator ? IndicatorWidth : 0) - LeftCoord;

        /// <summary>Column widths, stretched to the view when ColumnAutoWidth is set.</summary>
        private List<(GridColumn column, int left, int width)> ColumnLayout()
        {
            var cols = VisibleColumns;
            var result = new List<(GridColumn, int, int)>();
            int total = cols.Sum(c => c.Width);
            int free = GridControl == null ? total : GridControl.ViewBounds.Width - (OptionsView.ShowIndicator ? IndicatorWidth : 0);
            double scale = OptionsView.ColumnAutoWidth && total > 0 && free > 0 ? (double)free / total : 1;
            int x = LeftEdge;
            foreach (var c in cols) { int w = (int)(c.Width * scale); result.Add((c, x, w)); x += w; }
            return result;
        }

        internal override Rectangle GetCellBounds(int rowHandle, GridColumn column)
        {
            var l = ColumnLayout().FirstOrDefault(c => c.column == column);
            if (l.column == null) return Rectangle.Empty;
            return new Rectangle(l.left, HeaderHeight + (rowHandle - topRowIndex) * RowHeightValue, l.width, RowHeightValue);
        }

        public override void MakeRowVisible(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle)) return;
            if (rowHandle < topRowIndex) TopRowIndex = rowHandle;
            else if (rowHandle >= topRowIndex + VisibleRowCount) TopRowIndex = rowHandle - VisibleRowCount + 1;
        }

        /// <summary>
        /// Does nothing in this stub; DevExpress scrolls the view horizontally so that the column
        /// comes into sight.
        /// </summary>
        public void MakeColumnVisible(GridColumn column) { }
        public void MoveNext() { if (FocusedRowHandle < RowCount - 1) FocusedRowHandle++; }
        public void MovePrev() { if (FocusedRowHandle > 0) FocusedRowHandle--; }
        /// <summary>
        /// Always false here, and the detail queries below give false or null, because this stub
        /// builds no detail views; DevExpress makes rows that have child relations into master
        /// rows.
        /// </summary>
        public bool IsMasterRow(int rowHandle) => false;
        /// <summary>Rows are not grouped here, so all rows are shown; shows them again.</summary>
        public void ExpandAllGroups() => RefreshData();
        private readonly Scrolling.ScrollInfo scrollInfo;
        public int LocateByValue(int startRowHandle, GridColumn column, object value) { for (int r = Math.Max(0, startRowHandle); r < RowCount; r++) if (Equals(GetRowCellValue(r, column), value)) return r; return GridControl.InvalidRowHandle; }
        public int LocateByValue(string fieldName, object value) { for (int r = 0; r < RowCount; r++) if (Equals(GetRowCellValue(r, fieldName), value)) return r; return GridControl.InvalidRowHandle; }
        public bool GetMasterRowExpanded(int rowHandle) => false;
        public BaseView GetDetailView(int rowHandle, int relationIndex) => null;

        public GridCell[] GetSelectedCells()
        {
            if (OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect) return SelectedCellSet.OrderBy(c => c.RowHandle).ThenBy(c => c.Column.VisibleIndex).ToArray();
            var cols = VisibleColumns;
            return GetSelectedRows().SelectMany(r => cols.Select(c => new GridCell(r, c))).ToArray();
        }

        public GridColumn[] GetSelectedCells(int rowHandle) => GetSelectedCells().Where(c => c.RowHandle == rowHandle).Select(c => c.Column).ToArray();
        public bool IsCellSelected(int rowHandle, GridColumn column) => OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect ? SelectedCellSet.Contains(new GridCell(rowHandle, column)) : IsRowSelected(rowHandle);
        public void SelectCell(int rowHandle, GridColumn column) { if (SelectedCellSet.Add(new GridCell(rowHandle, column))) { SelectedRowSet.Add(rowHandle); RaiseSelectionChanged(CollectionChangeAction.Add, rowHandle); } }
        public void SelectCell(GridCell cell) => SelectCell(cell.RowHandle, cell.Column);
        public void UnselectCell(int rowHandle, GridColumn column) { if (SelectedCellSet.Remove(new GridCell(rowHandle, column))) { if (!SelectedCellSet.Any(c => c.RowHandle == rowHandle)) SelectedRowSet.Remove(rowHandle); RaiseSelectionChanged(CollectionChangeAction.Remove, rowHandle); } }
        public void UnselectCell(GridCell cell) => UnselectCell(cell.RowHandle, cell.Column);
        public void SelectCells(int startRow, GridColumn startColumn, int endRow, GridColumn endColumn)
        {
            var cols = VisibleColumns;
            int c1 = cols.IndexOf(startColumn), c2 = cols.IndexOf(endColumn);
            for (int r = Math.Min(startRow, endRow); r <= Math.Max(startRow, endRow); r++)
                for (int c = Math.Min(c1, c2); c <= Math.Max(c1, c2) && c >= 0; c++) { SelectedCellSet.Add(new GridCell(r, cols[c])); SelectedRowSet.Add(r); }
            RaiseSelectionChanged(CollectionChangeAction.Refresh, -1);
        }

        protected override RepositoryItem GetCellRepositoryItem(int rowHandle, GridColumn column)
        {
            var item = base.GetCellRepositoryItem(rowHandle, column);
            var args = new CustomRowCellEditEventArgs(rowHandle, column, item, GetRowCellValue(rowHandle, column));
            CustomRowCellEdit?.Invoke(this, args);
            CustomRowCellEditForEditing?.Invoke(this, args);
            return args.RepositoryItem ?? item;
        }

        private RepositoryItem GetDisplayItem(int rowHandle, GridColumn column)
        {
            if (CustomRowCellEdit == null) return column.ColumnEdit;
            var args = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit, GetRowCellValue(rowHandle, column));
            CustomRowCellEdit(this, args);
            return args.RepositoryItem;
        }

        public override void BestFitColumn(GridColumn column)
        {
            int width = TextRenderer.MeasureText(column.Caption, Control.DefaultFont).Width + 12;
            int rows = BestFitMaxRowCount > 0 ? Math.Min(BestFitMaxRowCount, RowCount) : RowCount;
            for (int r = 0; r < rows; r++) width = Math.Max(width, TextRenderer.MeasureText(GetRowCellDisplayText(r, column) ?? "", Control.DefaultFont).Width + 8);
            column.Width = width;
        }


        public GridHitInfo CalcHitInfo(Point point) => CalcHitInfo(point.X, point.Y);

        public GridHitInfo CalcHitInfo(int x, int y)
        {
            var info = new GridHitInfo { HitPoint = new Point(x, y), View = this };
            if (GridControl == null || !GridControl.ViewBounds.Contains(x, y)) return info;
            var col = ColumnLayout().FirstOrDefault(c => x >= c.left && x < c.left + c.width);
            info.Column = col.column;
            if (y < HeaderHeight) { info.HitTest = col.column != null ? GridHitTest.Column : GridHitTest.ColumnPanel; return info; }
            int row = topRowIndex + (y - HeaderHeight) / RowHeightValue;
            if (!IsValidRowHandle(row)) { info.HitTest = GridHitTest.EmptyRow; return info; }
            info.RowHandle = row;
            info.HitTest = col.column != null ? GridHitTest.RowCell : OptionsView.ShowIndicator && x < IndicatorWidth ? GridHitTest.RowIndicator : GridHitTest.Row;
            if (col.column != null) info.Bounds = new Rectangle(col.left, HeaderHeight + (row - topRowIndex) * RowHeightValue, col.width, RowHeightValue);
            return info;
        }

        public override object GetViewInfo() => new GridViewInfo(this);

        internal void Draw(Graphics g)
        {
            var grid = GridControl;
            var bounds = grid.ViewBounds;
            var layout = ColumnLayout();
            int rowH = RowHeightValue, headH = HeaderHeight;
            grid.UpdateScrollBars(RowCount, VisibleRowCount, layout.Count == 0 ? 0 : layout[layout.Count - 1].left + layout[layout.Count - 1].width + LeftCoord);
            g.SetClip(bounds);
            g.FillRectangle(SystemBrushes.Window, bounds);
            using (var gridPen = new Pen(SystemColors.ControlLight))
            {
                g.FillRectangle(SystemBrushes.Control, 0, 0, bounds.Width, headH);
                foreach (var (c, left, width) in layout)
                {
                    var r = new Rectangle(left, 0, width, headH);
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
                    var format = c.AppearanceHeader.GetStringFormat();
                    if (c.AppearanceHeader.TextOptions.WordWrap == WordWrap.Wrap) format.FormatFlags &= ~StringFormatFlags.NoWrap;
                    g.DrawString(c.Caption, Control.DefaultFont, SystemBrushes.ControlText, Rectangle.Inflate(r, -3, 0), format);
                }
                int last = Math.Min(RowCount, topRowIndex + VisibleRowCount + 1);
                for (int row = topRowIndex; row < last; row++)
                {
                    int y = headH + (row - topRowIndex) * rowH;
                    bool selected = IsRowSelected(row) && OptionsSelection.MultiSelectMode != GridMultiSelectMode.CellSelect, focused = row == FocusedRowHandle;
                    if (OptionsView.ShowIndicator)
                    {
                        g.FillRectangle(SystemBrushes.Control, -LeftCoord, y, IndicatorWidth, rowH);
                        if (focused) g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(2 - LeftCoord, y + 5), new Point(8 - LeftCoord, y + rowH / 2), new Point(2 - LeftCoord, y + rowH - 5) });
                    }
                    foreach (var (c, left, width) in layout)
                    {
                        var cell = new Rectangle(left, y, width, rowH);
                        var appearance = new AppearanceObject();
                        appearance.Assign(c.AppearanceCell);
                        if (selected || IsCellSelected(row, c) && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect) { appearance.BackColor = grid.Focused || grid.ContainsFocus ? SystemColors.Highlight : SystemColors.ControlLight; appearance.ForeColor = grid.Focused ? SystemColors.HighlightText : SystemColors.ControlText; }
                        if (focused && c == FocusedColumn && OptionsSelection.EnableAppearanceFocusedCell) { appearance.BackColor = SystemColors.Window; appearance.ForeColor = SystemColors.WindowText; }
                        RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(row, c, appearance));
                        object value = GetRowCellValue(row, c);
                        string text = GetRowCellDisplayText(row, c);
                        var args = new RowCellCustomDrawEventArgs(g, cell, appearance, row, c, value, text);
                        CustomDrawCell?.Invoke(this, args);
                        if (!args.Handled) CellPainter.Draw(g, cell, appearance, value, args.DisplayText, GetDisplayItem(row, c), Control.DefaultFont);
                        g.DrawRectangle(gridPen, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                    }
                }
            }
            g.ResetClip();
        }

        internal void HandleMouseDown(MouseEventArgs e)
        {
            RaiseMouse(e, true);
            var hit = CalcHitInfo(e.Location);
            if (hit.HitTest == GridHitTest.Column && e.Button == MouseButtons.Left && OptionsCustomization.AllowSort && hit.Column.OptionsColumn.AllowSort != DefaultBoolean.False)
            {
                var order = hit.Column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                foreach (var c in Columns) c.SortOrder = ColumnSortOrder.None;
                hit.Column.SortOrder = order;
                RefreshData();
                return;
            }
            if (!hit.InRow) return;
            bool ctrl = (Control.ModifierKeys & Keys.Control) != 0, shift = (Control.ModifierKeys & Keys.Shift) != 0;
            bool wasFocused = hit.RowHandle == FocusedRowHandle && hit.Column == FocusedColumn;
            if (OptionsSelection.MultiSelect && e.Button == MouseButtons.Left)
            {
                if (OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect)
                {
                    if (shift && anchorRow >= 0 && FocusedColumn != null) { SelectedCellSet.Clear(); SelectCells(anchorRow, FocusedColumn, hit.RowHandle, hit.Column); }
                    else if (ctrl && hit.Column != null) { if (IsCellSelected(hit.RowHandle, hit.Column)) UnselectCell(hit.RowHandle, hit.Column); else SelectCell(hit.RowHandle, hit.Column); }
                    else { SelectedCellSet.Clear(); SelectedRowSet.Clear(); if (hit.Column != null) SelectCell(hit.RowHandle, hit.Column); }
                }
                else if (shift && anchorRow >= 0) { SelectedRowSet.Clear(); SelectRange(anchorRow, hit.RowHandle); }
                else if (ctrl) { if (IsRowSelected(hit.RowHandle)) UnselectRow(hit.RowHandle); else SelectRow(hit.RowHandle); }
                else { SelectedRowSet.Clear(); SelectedCellSet.Clear(); SelectRow(hit.RowHandle); }
            }
            if (!shift) anchorRow = hit.RowHandle;
            if (hit.Column != null) FocusedColumn = hit.Column;
            FocusedRowHandle = hit.RowHandle;
            if (!OptionsSelection.MultiSelect) { SelectedRowSet.Clear(); SelectedRowSet.Add(hit.RowHandle); }
            if (e.Button == MouseButtons.Left && !ctrl && !shift && hit.Column != null)
            {
                var value = GetRowCellValue(hit.RowHandle, hit.Column);
                if (value is bool b && CanEdit(hit.Column) && (hit.Column.ColumnEdit == null || hit.Column.ColumnEdit is RepositoryItemCheckEdit)) SetRowCellValue(hit.RowHandle, hit.Column, !b);
                else if (wasFocused || OptionsBehavior.EditorShowMode == EditorShowMode.MouseDown) ShowEditor();
            }
            Invalidate();
        }

        internal void HandleDoubleClick() { RaiseDoubleClick(); ShowEditor(); }

        internal void HandleKey(KeyEventArgs e)
        {
            RaiseKeyDown(e);
            if (e.Handled) return;
            var cols = VisibleColumns;
            int ci = cols.IndexOf(FocusedColumn);
            switch (e.KeyCode)
            {
                case Keys.Up: MovePrev(); break;
                case Keys.Down: MoveNext(); break;
                case Keys.PageUp: FocusedRowHandle = Math.Max(0, FocusedRowHandle - VisibleRowCount); break;
                case Keys.PageDown: FocusedRowHandle = Math.Min(RowCount - 1, FocusedRowHandle + VisibleRowCount); break;
                case Keys.Left: if (ci > 0) FocusedColumn = cols[ci - 1]; break;
                case Keys.Right: case Keys.Tab: if (ci < cols.Count - 1) FocusedColumn = cols[ci + 1]; break;
                case Keys.Enter: case Keys.F2: ShowEditor(); break;
                default:
                    if (e.KeyCode == Keys.A && e.Control && OptionsSelection.MultiSelect) { SelectAll(); break; }
                    return;
            }
            e.Handled = true;
            if (!OptionsSelection.MultiSelect || !e.Shift) { SelectedRowSet.Clear(); if (IsValidRowHandle(FocusedRowHandle)) SelectedRowSet.Add(FocusedRowHandle); }
            Invalidate();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Row, RowCell, RowIndicator, Column, ColumnPanel, EmptyRow, GroupPanel, Footer }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public Point HitPoint { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public GridView View { get; internal set; }
        public bool InRow => HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column;
    }

    public class GridCellInfo
    {
        public GridCellInfo(int rowHandle, GridColumn column, Rectangle bounds) { RowHandle = rowHandle; Column = column; Bounds = bounds; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public Rectangle Bounds { get; }
    }

    /// <summary>Where the cells of a grid view lie.</summary>
    public partial class GridViewInfo
    {
        private readonly GridView view;
        public GridViewInfo(GridView view) { this.view = view; }
        public GridControl GridControl => view.GridControl;
        public GridCellInfo GetGridCellInfo(GridHitInfo hit) => hit != null && hit.InRowCell ? new GridCellInfo(hit.RowHandle, hit.Column, view.GetCellBounds(hit.RowHandle, hit.Column)) : null;
        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column) => new GridCellInfo(rowHandle, column, view.GetCellBounds(rowHandle, column));
        /// <summary>
        /// Gives the same fixed row height for every row in this stub and ignores the graphics, row
        /// and level; DevExpress measures the row, which matters when row auto height is on.
        /// </summary>
        public int CalcRowHeight(Graphics graphics, int rowHandle, int level) => view.RowHeightValue;
    }
}

namespace DevExpress.XtraGrid.Scrolling
{
    /// <summary>The scroll bars of a grid view.</summary>
    public class ScrollInfo
    {
        private readonly GridView view;
        public ScrollInfo(GridView view) { this.view = view; }
        public bool HScrollVisible => view.GridControl != null && view.GridControl.HScroll.Visible;
        public Control HScroll => (Control)view.GridControl?.HScroll ?? new HScrollBar();
    }
}

namespace DevExpress.Utils
{
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
}
