// Stand-in for the DevExpress UI library: the property grid (rows for the properties of the selected
// objects, grouped by category, values edited in place), drawn on a Windows Forms control.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.ViewInfo;

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>
    /// Imitates the DevExpress property grid on a plain Windows Forms Control. RetrieveFields turns
    /// the browsable properties of the selected object into category rows with editor rows under
    /// them, nesting through type converters for up to three levels of child rows. OnPaint draws
    /// the expanded, visible rows laid out by BuildViewInfo at a fixed row height. A click on a
    /// value cell opens an editor created from the row's repository item, and PostEditor writes the
    /// edited value back through SetCellValue to the selected objects.
    /// </summary>
    public class RowProperties
    {
        internal RowProperties(BaseRow row) { Row = row; }
        public BaseRow Row { get; }
        public string Caption { get; set; } = "";
        public string FieldName { get; set; } = "";
        public RepositoryItem RowEdit { get; set; }
        public Type RowType { get; set; } = typeof(object);
        public bool? ReadOnly { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public string ToolTip { get; set; }
        public object Value { get => Row.Grid?.GetCellValue(Row, 0); set => Row.Grid?.SetCellValue(Row, 0, value); }
    }

    /// <summary>A row of the property grid: a caption and, for an editor row, one property's value.</summary>
    public abstract class BaseRow : IDisposable
    {
        protected BaseRow() { Properties = new RowProperties(this); ChildRows = new VGridRows(null, this); }
        public RowProperties Properties { get; }
        public VGridRows ChildRows { get; }
        public BaseRow ParentRow { get; internal set; }
        public PropertyGridControl Grid { get; internal set; }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Expanded { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int Index
        {
            get => (ParentRow?.ChildRows ?? Grid?.Rows)?.IndexOf(this) ?? -1;
            set
            {
                // Moves the row to that position among its siblings.
                var rows = ParentRow?.ChildRows ?? Grid?.Rows;
                if (rows == null || !rows.Remove(this)) return;
                rows.Insert(Math.Max(0, Math.Min(value, rows.Count)), this);
            }
        }
        public int VisibleIndex => Grid?.VisibleRowList().IndexOf(this) ?? -1;
        public bool HasChildren => ChildRows.Count > 0;
        internal PropertyDescriptor Descriptor;
        public void Dispose() { (ParentRow?.ChildRows ?? Grid?.Rows)?.Remove(this); foreach (var c in ChildRows.ToArray()) c.Dispose(); }
        internal object Component;
    }

    public class EditorRow : BaseRow
    {
        public EditorRow() { }
        public EditorRow(string fieldName) { Properties.FieldName = fieldName; Name = fieldName; }
    }

    public class CategoryRow : BaseRow
    {
        public CategoryRow() { }
        public CategoryRow(string caption) { Properties.Caption = caption; Name = caption; }
    }

    public class VGridRows : Collection<BaseRow>
    {
        private readonly PropertyGridControl grid;
        private readonly BaseRow parent;
        internal VGridRows(PropertyGridControl grid, BaseRow parent) { this.grid = grid; this.parent = parent; }
        public void AddRange(BaseRow[] rows) { foreach (var r in rows) Add(r); }
        public BaseRow this[string name] => this.FirstOrDefault(r => r.Name == name);
        protected override void InsertItem(int index, BaseRow item)
        {
            base.InsertItem(index, item);
            item.ParentRow = parent;
            SetGrid(item, grid ?? parent?.Grid);
            (grid ?? parent?.Grid)?.Invalidate();
        }
        internal static void SetGrid(BaseRow row, PropertyGridControl grid) { row.Grid = grid; foreach (var c in row.ChildRows) SetGrid(c, grid); }
        protected override void ClearItems() { base.ClearItems(); (grid ?? parent?.Grid)?.Invalidate(); }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(BaseRow row, int recordIndex, object value) { Row = row; RecordIndex = recordIndex; Value = value; }
        public BaseRow Row { get; }
        public int RecordIndex { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomDrawRowValueCellEventArgs : EventArgs
    {
        public CustomDrawRowValueCellEventArgs(Graphics g, Rectangle bounds, AppearanceObject appearance, BaseRow row, int recordIndex, object value, string text)
        { Graphics = g; Cache = new GraphicsCache(g); Bounds = bounds; Appearance = appearance; Row = row; RecordIndex = recordIndex; CellValue = value; CellText = text; }
        public Graphics Graphics { get; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public BaseRow Row { get; }
        public int RecordIndex { get; }
        public object CellValue { get; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawRowValueCellEventHandler(object sender, CustomDrawRowValueCellEventArgs e);

    public class CustomDrawRowHeaderCellEventArgs : EventArgs
    {
        public CustomDrawRowHeaderCellEventArgs(Graphics g, Rectangle bounds, AppearanceObject appearance, BaseRow row, string caption)
        { Graphics = g; Cache = new GraphicsCache(g); Bounds = bounds; Appearance = appearance; Row = row; Caption = caption; }
        public Graphics Graphics { get; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public BaseRow Row { get; }
        public string Caption { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawRowHeaderCellEventHandler(object sender, CustomDrawRowHeaderCellEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(BaseRow row, BaseRow oldRow) { Row = row; OldRow = oldRow; }
        public BaseRow Row { get; }
        public BaseRow OldRow { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}

namespace DevExpress.XtraVerticalGrid.ViewInfo
{
    public enum HitInfoTypeEnum { None, Empty, HeaderCell, ValueCell, ExpandButton, RowEdge, Border }

    public class VGridHitInfo
    {
        public HitInfoTypeEnum HitInfoType { get; internal set; }
        public BaseRow Row { get; internal set; }
        public Point PtMouse { get; internal set; }
    }

    public class RowCaptionInfo
    {
        public string Caption { get; internal set; }
        public Rectangle CaptionTextRect { get; internal set; }
    }

    public class RowHeaderInfo
    {
        public List<RowCaptionInfo> CaptionsInfo { get; } = new List<RowCaptionInfo>();
        public AppearanceObject Style { get; internal set; }
    }

    /// <summary>Where a shown row's caption and value lie.</summary>
    public class BaseRowViewInfo
    {
        public BaseRow Row { get; internal set; }
        public Rectangle HeaderRect { get; internal set; }
        public Rectangle ValuesRect { get; internal set; }
        public RowHeaderInfo HeaderInfo { get; } = new RowHeaderInfo();
    }

    public class VGridViewInfo
    {
        public List<BaseRowViewInfo> RowsViewInfo { get; } = new List<BaseRowViewInfo>();
    }
}

namespace DevExpress.Utils
{
    public static class AppearanceExtensions
    {
        /// <summary>The size of text drawn in this appearance's font.</summary>
        public static SizeF CalcTextSize(this AppearanceObject appearance, Graphics g, StringFormat format, string text, int width) => g.MeasureString(text ?? "", appearance.Font, width, format);
    }
}

namespace DevExpress.XtraVerticalGrid
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedCell, ShowForFocusedRow, ShowOnlyInEditor }

    /// <summary>Shows the properties of SelectedObject as rows (categories, then expandable child rows) and edits them.</summary>
    public class PropertyGridControl : Control
    {
        /// <summary>
        /// Every row is 20 pixels high, and the control has no scroll bar. Only the mouse wheel or
        /// code setting TopVisibleRowIndex scrolls it, unlike the DevExpress grid, which shows a
        /// scroll bar.
        /// </summary>
        private const int RowH = 20, Indent = 12;
        private object[] selectedObjects = new object[0];
        private BaseRow focusedRow;
        private int topIndex;

        public PropertyGridControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Rows = new VGridRows(this, null);
            BackColor = SystemColors.Window;
            Size = new Size(250, 300);
        }

        public VGridRows Rows { get; }
        /// <summary>
        /// The header width can only be set in code. CalcHitInfo never reports RowEdge, so the
        /// caption column cannot be resized by dragging as it can in DevExpress.
        /// </summary>
        public int RowHeaderWidth { get; set; } = 120;
        /// <summary>
        /// ShowButtonMode is stored, but nothing in this control reads it, so editor buttons appear
        /// only while an editor is open.
        /// </summary>
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool AutoGenerateRows { get; set; } = true;
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public BaseEdit ActiveEditor { get; private set; }
        public int TopVisibleRowIndex { get => topIndex; set { topIndex = Math.Max(0, value); Invalidate(); } }
        public VGridViewInfo ViewInfo => BuildViewInfo(null);
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event CustomDrawRowValueCellEventHandler CustomDrawRowValueCell;
        public event CustomDrawRowHeaderCellEventHandler CustomDrawRowHeaderCell;
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public object SelectedObject
        {
            get => selectedObjects.Length > 0 ? selectedObjects[0] : null;
            set => SelectedObjects = value == null ? new object[0] : new[] { value };
        }

        public object[] SelectedObjects
        {
            get => selectedObjects;
            set { HideEditor(); selectedObjects = value ?? new object[0]; if (AutoGenerateRows) RetrieveFields(); Invalidate(); }
        }

        /// <summary>Makes the rows from the browsable properties of the selected object, by category.</summary>
        public void RetrieveFields()
        {
            Rows.Clear();
            focusedRow = null;
            topIndex = 0;
            var obj = SelectedObject;
            if (obj == null) return;
            var categories = new Dictionary<string, CategoryRow>();
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(obj).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable))
            {
                var row = CreateRow(p, obj, "", 0);
                string category = p.Category ?? "Misc";
                if (!categories.TryGetValue(category, out var cat)) { cat = new CategoryRow(category) { Name = "category" + category }; cat.Properties.Caption = category; categories[category] = cat; Rows.Add(cat); }
                cat.ChildRows.Add(row);
            }
        }

        private EditorRow CreateRow(PropertyDescriptor p, object component, string prefix, int depth)
        {
            var row = new EditorRow(prefix + p.Name) { Descriptor = p, Component = component };
            row.Properties.Caption = p.DisplayName;
            row.Properties.RowType = p.PropertyType;
            row.Properties.ReadOnly = p.IsReadOnly ? true : null;
            row.Properties.ToolTip = p.Description;
            if (depth < 3 && p.Converter != null && p.Converter.GetPropertiesSupported() && p.GetValue(component) is object child)
                foreach (PropertyDescriptor cp in p.Converter.GetProperties(child).Cast<PropertyDescriptor>().Where(x => x.IsBrowsable))
                    row.ChildRows.Add(CreateRow(cp, child, prefix + p.Name + ".", depth + 1));
            return row;
        }

        public BaseRow GetRowByFieldName(string fieldName) => AllRows(Rows).FirstOrDefault(r => r.Properties.FieldName == fieldName);
        public BaseRow GetNext(BaseRow row) { var all = AllRows(Rows).ToList(); int i = all.IndexOf(row); return i >= 0 && i < all.Count - 1 ? all[i + 1] : null; }
        private static IEnumerable<BaseRow> AllRows(IEnumerable<BaseRow> rows) { foreach (var r in rows) { yield return r; foreach (var c in AllRows(r.ChildRows)) yield return c; } }
        internal List<BaseRow> VisibleRowList() => Shown(Rows).ToList();
        private static IEnumerable<BaseRow> Shown(IEnumerable<BaseRow> rows) { foreach (var r in rows.Where(r => r.Visible)) { yield return r; if (r.Expanded) foreach (var c in Shown(r.ChildRows)) yield return c; } }
        private static int Level(BaseRow r) => r.ParentRow == null ? 0 : Level(r.ParentRow) + 1;

        /// <summary>Moves a row (with its children) before or after another row.</summary>
        public void MoveRow(BaseRow source, BaseRow target, bool before)
        {
            if (source == null || target == null || source == target) return;
            (source.ParentRow?.ChildRows ?? Rows).Remove(source);
            var rows = target.ParentRow?.ChildRows ?? Rows;
            rows.Insert(Math.Max(0, rows.IndexOf(target) + (before ? 0 : 1)), source);
            Invalidate();
        }

        public void FullExpandRow(BaseRow row) { row.Expanded = true; foreach (var c in row.ChildRows) FullExpandRow(c); Invalidate(); }

        public BaseRow FocusedRow
        {
            get => focusedRow;
            set { if (focusedRow == value) return; CloseEditor(); var old = focusedRow; focusedRow = value; FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(value, old)); Invalidate(); }
        }

        /// <summary>The value of a row's property for the selected object (record 0).</summary>
        public object GetCellValue(BaseRow row, int recordIndex)
        {
            if (row?.Descriptor == null) return null;
            try { return row.Descriptor.GetValue(row.Component); } catch (Exception) { return null; }
        }

        /// <summary>Writes a row's property on all selected objects and raises CellValueChanged.</summary>
        public void SetCellValue(BaseRow row, int recordIndex, object value)
        {
            if (row?.Descriptor == null || row.Descriptor.IsReadOnly) return;
            var type = Nullable.GetUnderlyingType(row.Descriptor.PropertyType) ?? row.Descriptor.PropertyType;
            if (value != null && !type.IsInstanceOfType(value))
                value = value is string s && row.Descriptor.Converter != null && row.Descriptor.Converter.CanConvertFrom(typeof(string)) ? row.Descriptor.Converter.ConvertFromString(s) : Convert.ChangeType(value, type);
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(row, recordIndex, value));
            if (row.ParentRow == null || row.Component == SelectedObject || selectedObjects.Length <= 1) row.Descriptor.SetValue(row.Component, value);
            foreach (var other in selectedObjects.Skip(1)) if (row.ParentRow?.Descriptor == null) TypeDescriptor.GetProperties(other).Find(row.Descriptor.Name, false)?.SetValue(other, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, recordIndex, value));
            Invalidate();
        }

        private string DisplayText(BaseRow row, object value)
        {
            if (row.Properties.RowEdit != null) return row.Properties.RowEdit.GetDisplayText(value);
            if (row.Properties.Format.FormatType != FormatType.None) return row.Properties.Format.GetDisplayText(value);
            return row.Descriptor?.Converter != null && value != null ? row.Descriptor.Converter.ConvertToString(value) : Convert.ToString(value);
        }

        private VGridViewInfo BuildViewInfo(Graphics g)
        {
            var info = new VGridViewInfo();
            var shown = VisibleRowList();
            for (int i = topIndex; i < shown.Count && (i - topIndex) * RowH < Height; i++)
            {
                var row = shown[i];
                int y = (i - topIndex) * RowH, x = Level(row) * Indent + Indent;
                var vi = new BaseRowViewInfo { Row = row, HeaderRect = new Rectangle(0, y, RowHeaderWidth, RowH), ValuesRect = new Rectangle(RowHeaderWidth, y, Math.Max(0, ClientSize.Width - RowHeaderWidth), RowH) };
                vi.HeaderInfo.Style = row.Appearance;
                vi.HeaderInfo.CaptionsInfo.Add(new RowCaptionInfo { Caption = row.Properties.Caption, CaptionTextRect = new Rectangle(x, y, RowHeaderWidth - x, RowH) });
                info.RowsViewInfo.Add(vi);
            }
            return info;
        }

        public VGridHitInfo CalcHitInfo(Point point)
        {
            var hit = new VGridHitInfo { PtMouse = point };
            var vi = BuildViewInfo(null).RowsViewInfo.FirstOrDefault(r => point.Y >= r.HeaderRect.Top && point.Y < r.HeaderRect.Bottom);
            if (vi == null) { hit.HitInfoType = HitInfoTypeEnum.Empty; return hit; }
            hit.Row = vi.Row;
            int buttonX = Level(vi.Row) * Indent;
            hit.HitInfoType = vi.Row.HasChildren && point.X >= buttonX && point.X < buttonX + Indent ? HitInfoTypeEnum.ExpandButton : point.X < RowHeaderWidth ? HitInfoTypeEnum.HeaderCell : HitInfoTypeEnum.ValueCell;
            return hit;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            foreach (var vi in BuildViewInfo(g).RowsViewInfo)
            {
                var row = vi.Row;
                bool category = row is CategoryRow;
                var headerAppearance = new AppearanceObject();
                headerAppearance.Assign(row.Appearance);
                if (category) { headerAppearance.BackColor = SystemColors.Control; headerAppearance.Font = new Font(Font, FontStyle.Bold); }
                if (row == focusedRow) { headerAppearance.BackColor = SystemColors.Highlight; headerAppearance.ForeColor = SystemColors.HighlightText; }
                var caption = vi.HeaderInfo.CaptionsInfo[0];
                var header = new CustomDrawRowHeaderCellEventArgs(g, category ? new Rectangle(0, vi.HeaderRect.Y, ClientSize.Width, RowH) : vi.HeaderRect, headerAppearance, row, row.Properties.Caption);
                CustomDrawRowHeaderCell?.Invoke(this, header);
                if (!header.Handled)
                {
                    if (headerAppearance.Options.UseBackColor) using (var b = new SolidBrush(headerAppearance.BackColor)) g.FillRectangle(b, header.Bounds);
                    using (var b = new SolidBrush(headerAppearance.GetForeColor())) g.DrawString(header.Caption, headerAppearance.Options.UseFont ? headerAppearance.Font : Font, b, new Rectangle(caption.CaptionTextRect.X, caption.CaptionTextRect.Y, category ? ClientSize.Width : caption.CaptionTextRect.Width, RowH), new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap });
                }
                if (row.HasChildren) g.DrawString(row.Expanded ? "\u2212" : "+", Font, SystemBrushes.ControlText, Level(row) * Indent + 1, vi.HeaderRect.Y + 3);
                if (!category)
                {
                    var value = GetCellValue(row, 0);
                    var appearance = new AppearanceObject();
                    appearance.ForeColor = row.Properties.ReadOnly == true ? SystemColors.GrayText : SystemColors.WindowText;
                    var args = new CustomDrawRowValueCellEventArgs(g, vi.ValuesRect, appearance, row, 0, value, DisplayText(row, value));
                    CustomDrawRowValueCell?.Invoke(this, args);
                    if (!args.Handled) CellPainter.Draw(g, vi.ValuesRect, appearance, value, args.CellText, row.Properties.RowEdit, Font);
                }
                g.DrawLine(SystemPens.ControlLight, 0, vi.HeaderRect.Bottom - 1, ClientSize.Width, vi.HeaderRect.Bottom - 1);
                if (!category) g.DrawLine(SystemPens.ControlLight, RowHeaderWidth, vi.HeaderRect.Top, RowHeaderWidth, vi.HeaderRect.Bottom);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            var hit = CalcHitInfo(e.Location);
            if (hit.Row == null) return;
            if (hit.HitInfoType == HitInfoTypeEnum.ExpandButton || hit.Row is CategoryRow && e.Clicks > 1) { hit.Row.Expanded = !hit.Row.Expanded; Invalidate(); return; }
            FocusedRow = hit.Row;
            if (hit.HitInfoType == HitInfoTypeEnum.ValueCell) ShowEditor();
        }

        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); TopVisibleRowIndex = Math.Min(Math.Max(0, VisibleRowList().Count - 1), Math.Max(0, topIndex - Math.Sign(e.Delta) * 3)); }

        /// <summary>Puts the focused row's editor over its value cell.</summary>
        public void ShowEditor()
        {
            var row = focusedRow;
            if (ActiveEditor != null || row == null || row is CategoryRow || row.Descriptor == null || row.Properties.ReadOnly == true || !OptionsBehavior.Editable) return;
            var showing = new CancelEventArgs();
            ShowingEditor?.Invoke(this, showing);
            if (showing.Cancel) return;
            var item = row.Properties.RowEdit ?? DefaultItem(row.Properties.RowType);
            var editor = item.CreateEditor();
            editor.EditValue = GetCellValue(row, 0);
            editor.IsModified = false;
            var vi = BuildViewInfo(null).RowsViewInfo.FirstOrDefault(r => r.Row == row);
            if (vi == null) return;
            editor.Bounds = vi.ValuesRect;
            editor.Leave += (s, e) => CloseEditor();
            foreach (Control child in editor.Controls) child.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { CloseEditor(); Focus(); } else if (e.KeyCode == Keys.Escape) { HideEditor(); Focus(); } };
            ActiveEditor = editor;
            Controls.Add(editor);
            editor.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        private static RepositoryItem DefaultItem(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool)) return new RepositoryItemCheckEdit();
            if (type.IsEnum) { var c = new RepositoryItemComboBox { TextEditStyle = XtraEditors.Controls.TextEditStyles.DisableTextEditor }; c.Items.AddRange(Enum.GetValues(type)); return c; }
            if (type == typeof(Color)) return new RepositoryItemColorEdit();
            if (type == typeof(DateTime)) return new RepositoryItemDateEdit();
            return new RepositoryItemTextEdit();
        }

        public bool PostEditor()
        {
            var editor = ActiveEditor;
            if (editor == null || !editor.IsModified || focusedRow == null) return true;
            editor.IsModified = false;
            try { SetCellValue(focusedRow, 0, editor.EditValue); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException) { editor.ErrorText = ex.Message; return false; }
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
            Invalidate();
        }
    }


    public class VGridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }
}
