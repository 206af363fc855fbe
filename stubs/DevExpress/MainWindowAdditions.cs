// Stand-in for the DevExpress UI library: the members the main window part (047) calls beyond the
// rest of this stand-in: a new grid column, the row height of the grid view info, the actual
// argument scale of a chart series, the mask of a text editor's box, the focus and mouse events of
// a repository item, and the typed items of an image list box.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumnCollection
    {
        /// <summary>Adds a new visible column at the end.</summary>
        public GridColumn Add()
        {
            var column = new GridColumn();
            Add(column);
            column.Visible = true;
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public partial class GridViewInfo
    {
        public int CalcRowHeight(Graphics graphics, int rowHandle, int level, int minHeight) => Math.Max(minHeight, CalcRowHeight(graphics, rowHandle, level));
    }
}

namespace DevExpress.XtraCharts
{
    public partial class Series
    {
        /// <summary>The argument scale set, or else the one its points' arguments show (numerical when there are none).</summary>
        public ScaleType ActualArgumentScaleType => ArgumentScaleType != ScaleType.Auto
            ? ArgumentScaleType
            : Points.Select(p => p.ArgumentScaleType).DefaultIfEmpty(ScaleType.Numerical).First();
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>The text box of a text editor, with the mask that formats its text.</summary>
    public class TextBoxMaskBox : TextBox
    {
        public Mask.MaskProperties Mask { get; } = new Mask.MaskProperties();
    }

    public partial class ImageListBoxControl
    {
        private ImageListBoxItemCollection items;

        /// <summary>The items, as image list box items.</summary>
        public new ImageListBoxItemCollection Items => items ??= new ImageListBoxItemCollection(base.Items);
    }

    public class ImageListBoxItemCollection : System.Collections.Generic.IEnumerable<ImageListBoxItem>
    {
        private readonly ListBox.ObjectCollection items;
        internal ImageListBoxItemCollection(ListBox.ObjectCollection items) { this.items = items; }
        public int Count => items.Count;
        public ImageListBoxItem this[int index] => items[index] as ImageListBoxItem ?? new ImageListBoxItem(items[index]);
        public int Add(object value, int imageIndex) => items.Add(new ImageListBoxItem(value, imageIndex));
        public int Add(object value) => items.Add(value as ImageListBoxItem ?? new ImageListBoxItem(value));
        public void Clear() => items.Clear();
        public System.Collections.Generic.IEnumerator<ImageListBoxItem> GetEnumerator()
        {
            for (var i = 0; i < Count; i++) yield return this[i];
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public event EventHandler Enter;
        public event EventHandler Leave;
        public event EventHandler MouseEnter;

        /// <summary>Raised by the editor the item belongs to when it gets or loses the focus or the mouse.</summary>
        internal void RaiseEnter(object editor) => Enter?.Invoke(editor, EventArgs.Empty);
        internal void RaiseLeave(object editor) => Leave?.Invoke(editor, EventArgs.Empty);
        internal void RaiseMouseEnter(object editor) => MouseEnter?.Invoke(editor, EventArgs.Empty);
    }
}

namespace DevExpress.Data
{
    /// <summary>A list whose rows have detail lists (master-detail grids show detail tabs for it).</summary>
    public interface IRelationListEx
    {
    }
}

// Designer code brackets its set-up of these with ISupportInitialize.BeginInit/EndInit. Controls
// hold their layout meanwhile; the components here have nothing to defer.
namespace DevExpress.XtraEditors
{
    public partial class SplitContainerControl : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() => SuspendLayout();
        void System.ComponentModel.ISupportInitialize.EndInit() => ResumeLayout();
    }

    public partial class ListBoxControl : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() => SuspendLayout();
        void System.ComponentModel.ISupportInitialize.EndInit() => ResumeLayout();
    }

    public partial class BaseEdit : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() => SuspendLayout();
        void System.ComponentModel.ISupportInitialize.EndInit() => ResumeLayout();
    }
}

namespace DevExpress.XtraTab
{
    public partial class XtraTabControl : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() => SuspendLayout();
        void System.ComponentModel.ISupportInitialize.EndInit() => ResumeLayout();
    }
}

namespace DevExpress.XtraBars
{
    public partial class BarAndDockingController : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }

    public partial class PopupMenu : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class BaseView : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.Utils
{
    public partial class ImageCollection : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class TextEdit
    {
        private DevExpress.Utils.Menu.DXPopupMenu menu;

        /// <summary>
        /// The editor's context menu (not public, as in the library): created on first use and shown
        /// when the text box is right-clicked.
        /// </summary>
        protected DevExpress.Utils.Menu.DXPopupMenu Menu
        {
            get
            {
                if (menu == null)
                {
                    menu = new DevExpress.Utils.Menu.DXPopupMenu();
                    MaskBox.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right && menu.Items.Count > 0) menu.ShowPopup(MaskBox, e.Location); };
                }
                return menu;
            }
        }
    }
}
