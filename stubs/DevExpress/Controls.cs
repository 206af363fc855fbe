// Stand-in for the DevExpress UI library: labels, panels, group boxes, buttons, forms, split
// container, list boxes, message box, error provider and tab control, on Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    /// <summary>A label drawn with its Appearance (colours, alignment, word wrap).</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;
        public LabelControl() { AutoSize = true; Appearance.Changed += (s, e) => Invalidate(); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SuperToolTip SuperTip { get; set; }
        public LabelAutoSizeMode AutoSizeMode { get => autoSizeMode; set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; Invalidate(); } }
        /// <summary>
        /// ImageOptions is only stored and OnPaint never draws its image, whereas a DevExpress
        /// LabelControl shows ImageOptions.Image beside its text.
        /// </summary>
        public ImageOptions ImageOptions { get; } = new ImageOptions();

        protected override void OnPaint(PaintEventArgs e)
        {
            var back = Appearance.Options.UseBackColor ? Appearance.BackColor : BackColor;
            using (var b = new SolidBrush(back)) e.Graphics.FillRectangle(b, ClientRectangle);
            var format = Appearance.GetStringFormat();
            if (autoSizeMode == LabelAutoSizeMode.Vertical || Appearance.TextOptions.WordWrap == WordWrap.Wrap) format.FormatFlags &= ~StringFormatFlags.NoWrap;
            if (Appearance.TextOptions.VAlignment == VertAlignment.Default) format.LineAlignment = StringAlignment.Near;
            var font = Appearance.Options.UseFont ? Appearance.Font : Font;
            using (var b = new SolidBrush(Enabled ? (Appearance.Options.UseForeColor ? Appearance.ForeColor : ForeColor) : SystemColors.GrayText))
                e.Graphics.DrawString(Text, font, b, ClientRectangle, format);
        }
    }

    public class ImageOptions
    {
        public Image Image { get; set; }
        public ImageLocation Location { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object ImageList { get; set; }
    }

    /// <summary>A panel with a DevExpress border style and appearance.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles borderStyle;
        public PanelControl() { Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; }; BorderStyle = BorderStyles.Default; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public new BorderStyles BorderStyle { get => borderStyle; set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout();

        // Mono scales only the location of a user control placed here (it scales itself from its own
        // font); .NET scales its size with its parent too (Options: the calculation options covered the model box).
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            foreach (Control c in Controls) if (c is ContainerControl cc && cc.AutoScaleMode != AutoScaleMode.Inherit) c.Size = new Size((int)Math.Round(c.Width * factor.Width), (int)Math.Round(c.Height * factor.Height));
        }
    }

    /// <summary>A panel with a caption bar.</summary>
    public class GroupControl : PanelControl
    {
        private const int CaptionHeight = 20;
        public GroupControl() { Padding = new Padding(2, CaptionHeight + 2, 2, 2); ResizeRedraw = true; }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public bool ShowCaption { get => Padding.Top > 2; set { Padding = new Padding(2, value ? CaptionHeight + 2 : 2, 2, 2); Invalidate(); } }
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!ShowCaption) return;
            var r = new Rectangle(0, 0, Width, CaptionHeight);
            var back = AppearanceCaption.Options.UseBackColor ? AppearanceCaption.BackColor : SystemColors.ControlDark;
            using (var b = new SolidBrush(back)) e.Graphics.FillRectangle(b, r);
            using (var b = new SolidBrush(AppearanceCaption.Options.UseForeColor ? AppearanceCaption.ForeColor : SystemColors.ControlLightLight))
                e.Graphics.DrawString(Text, AppearanceCaption.Options.UseFont ? AppearanceCaption.Font : Font, b, new Rectangle(4, 0, Width - 8, CaptionHeight), new StringFormat { LineAlignment = StringAlignment.Center });
        }
    }

    public class BaseButton : Button { }

    public class SimpleButton : BaseButton
    {
        // Mono draws no caption on a button lower than about 22 pixels (as Mono's layout may make
        // one anchored top and bottom); DevExpress shows it, so the button keeps the height for one line.
        public SimpleButton() { MinimumSize = new Size(0, 23); Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor; if (Appearance.Options.UseFont) Font = Appearance.Font; }; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        /// <summary>
        /// SuperTip is only stored, so no tooltip ever appears, whereas DevExpress shows the super
        /// tooltip when the pointer rests on the button.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }
        public new Image Image { get => base.Image; set { base.Image = value; TextImageRelation = value != null ? TextImageRelation.ImageBeforeText : TextImageRelation.Overlay; } }
    }

    public class XtraForm : Form
    {
        /// <summary>
        /// AllowFormSkin is only stored and the form keeps the standard Windows Forms title bar and
        /// border, whereas DevExpress draws a skinned frame when it is true.
        /// </summary>
        public bool AllowFormSkin { get; set; } = true;
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }


    /// <summary>One of the two panels of a SplitContainerControl.</summary>
    public class SplitGroupPanel : PanelControl
    {
        public SplitGroupPanel() { BorderStyle = BorderStyles.NoBorder; }
    }

    /// <summary>Two panels with a movable splitter between them, side by side or (Horizontal = false) stacked.</summary>
    public partial class SplitContainerControl : Control
    {
        private const int SplitterSize = 5;
        private bool horizontal = true;
        private int splitterPosition = 100;
        private SplitPanelVisibility panelVisibility;
        private int dragOffset = -1;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel { Name = "Panel1" };
            Panel2 = new SplitGroupPanel { Name = "Panel2" };
            Controls.Add(Panel1);
            Controls.Add(Panel2);
            Size = new Size(200, 100);
        }

        public SplitGroupPanel Panel1 { get; }
        public SplitGroupPanel Panel2 { get; }
        public SplitFixedPanel FixedPanel { get; set; } = SplitFixedPanel.Panel1;
        public bool IsSplitterFixed { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public event EventHandler SplitterPositionChanged;
        public event EventHandler SplitterMoved;
        public bool Horizontal { get => horizontal; set { horizontal = value; PerformLayout(); } }
        public SplitPanelVisibility PanelVisibility { get => panelVisibility; set { panelVisibility = value; PerformLayout(); } }

        /// <summary>Size of the fixed panel (Panel2 when it is the fixed one).</summary>
        public int SplitterPosition
        {
            get => splitterPosition;
            set { if (splitterPosition == value) return; splitterPosition = Math.Max(0, value); PerformLayout(); SplitterPositionChanged?.Invoke(this, EventArgs.Empty); }
        }

        private int Extent => horizontal ? ClientSize.Width : ClientSize.Height;
        private int Panel1Size => FixedPanel == SplitFixedPanel.Panel2 ? Extent - splitterPosition - SplitterSize : splitterPosition;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Panel1 == null) return;
            Panel1.Visible = panelVisibility != SplitPanelVisibility.Panel2;
            Panel2.Visible = panelVisibility != SplitPanelVisibility.Panel1;
            var all = ClientRectangle;
            if (panelVisibility == SplitPanelVisibility.Panel1) { Panel1.Bounds = all; return; }
            if (panelVisibility == SplitPanelVisibility.Panel2) { Panel2.Bounds = all; return; }
            int size1 = Math.Max(0, Math.Min(Panel1Size, Extent - SplitterSize));
            if (horizontal)
            {
                Panel1.Bounds = new Rectangle(0, 0, size1, all.Height);
                Panel2.Bounds = new Rectangle(size1 + SplitterSize, 0, Math.Max(0, all.Width - size1 - SplitterSize), all.Height);
            }
            else
            {
                Panel1.Bounds = new Rectangle(0, 0, all.Width, size1);
                Panel2.Bounds = new Rectangle(0, size1 + SplitterSize, all.Width, Math.Max(0, all.Height - size1 - SplitterSize));
            }
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); PerformLayout(); }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsSplitterFixed || panelVisibility != SplitPanelVisibility.Both) return;
            Cursor = horizontal ? Cursors.VSplit : Cursors.HSplit;
            if (dragOffset < 0) return;
            int size1 = (horizontal ? e.X : e.Y) - dragOffset;
            SplitterPosition = FixedPanel == SplitFixedPanel.Panel2 ? Extent - size1 - SplitterSize : size1;
        }

        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); dragOffset = (horizontal ? e.X : e.Y) - Panel1Size; }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); if (dragOffset >= 0) SplitterMoved?.Invoke(this, EventArgs.Empty); dragOffset = -1; }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics graphics, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
        { Graphics = graphics; Cache = new GraphicsCache(graphics); Appearance = appearance; Bounds = bounds; Item = item; Index = index; State = state; }
        public Graphics Graphics { get; }
        public GraphicsCache Cache { get; }
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public DrawItemState State { get; }
        public bool Handled { get; set; }
    }
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>A list box; DrawItem handlers may draw items themselves.</summary>
    public partial class ListBoxControl : ListBox
    {
        public ListBoxControl() { DrawMode = DrawMode.OwnerDrawFixed; IntegralHeight = false; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public new event ListBoxDrawItemEventHandler DrawItem;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count) return;
            var appearance = new AppearanceObject();
            appearance.Assign(Appearance);
            var args = new ListBoxDrawItemEventArgs(e.Graphics, appearance, e.Bounds, Items[e.Index], e.Index, e.State);
            DrawItem?.Invoke(this, args);
            if (args.Handled) return;
            e.DrawBackground();
            DrawItemContent(e, appearance);
            e.DrawFocusRectangle();
        }

        protected virtual void DrawItemContent(DrawItemEventArgs e, AppearanceObject appearance) => TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, (e.State & DrawItemState.Selected) == 0 && appearance.Options.UseForeColor ? appearance.ForeColor : e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
    }

    /// <summary>A list box whose items show an image of ImageList before their text.</summary>
    public partial class ImageListBoxControl : ListBoxControl
    {
        public ImageCollection ImageList { get; set; } = new ImageCollection();

        protected override void DrawItemContent(DrawItemEventArgs e, AppearanceObject appearance)
        {
            var item = Items[e.Index];
            var image = item != null ? ImageCollection.GetImage(ImageList, item.ImageIndex) : null;
            int x = e.Bounds.X + 2;
            if (image != null) { e.Graphics.DrawImage(image, x, e.Bounds.Y + (e.Bounds.Height - image.Height) / 2, image.Width, image.Height); x += image.Width + 2; }
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height), (e.State & DrawItemState.Selected) == 0 && appearance.Options.UseForeColor ? appearance.ForeColor : e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e) { base.OnMeasureItem(e); }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{

}

namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation { Top, Bottom, Left, Right }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
        public bool Cancel { get; set; }
    }
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        private bool pageVisible = true;
        public bool PageVisible { get => pageVisible; set { if (pageVisible == value) return; pageVisible = value; TabControl?.Rebuild(); } }
        public bool PageEnabled { get; set; } = true;
        /// <summary>
        /// Image is only stored and the tab header shows text alone, whereas a DevExpress page
        /// draws this image in its header.
        /// </summary>
        public Image Image { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public XtraTabControl TabControl { get; internal set; }
    }

    public class XtraTabPageCollection : List<XtraTabPage>
    {
        private readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        public new void Add(XtraTabPage page) { base.Add(page); page.TabControl = owner; owner.Rebuild(); }
        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) { base.Add(p); p.TabControl = owner; } owner.Rebuild(); }
        public new void Remove(XtraTabPage page) { base.Remove(page); owner.Rebuild(); }
        public new void Clear() { base.Clear(); owner.Rebuild(); }
        public new void Insert(int index, XtraTabPage page) { base.Insert(index, page); page.TabControl = owner; owner.Rebuild(); }
    }

    /// <summary>A tab control whose pages can be hidden (PageVisible) without being removed.</summary>
    public partial class XtraTabControl : TabControl
    {
        private static readonly System.Reflection.FieldInfo focusing = typeof(Control).GetField("is_focusing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        private bool rebuilding;
        /// <summary>Holds the hidden pages: the library's stay children of their tab control, so a page keeps a tab control as its parent.</summary>
        private readonly TabControl hiddenPages = new TabControl();
        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }
        public new XtraTabPageCollection TabPages { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public TabHeaderLocation HeaderLocation { get => (TabHeaderLocation)(int)Alignment; set => Alignment = (TabAlignment)(int)value; }
        /// <summary>
        /// ShowTabHeader is only stored and the tab headers always stay shown, whereas DevExpress
        /// hides them when it is set to False.
        /// </summary>
        public DefaultBoolean ShowTabHeader { get; set; }
        public DefaultBoolean HeaderAutoFill { get; set; }
        public DefaultBoolean MultiLine { get => Multiline ? DefaultBoolean.True : DefaultBoolean.False; set => Multiline = value == DefaultBoolean.True; }
        public BorderStyles BorderStyle { get; set; }
        public BorderStyles BorderStylePage { get; set; }
        private int updates;
        public void BeginUpdate() { updates++; SuspendLayout(); }
        public void EndUpdate() { if (--updates <= 0) { updates = 0; Rebuild(); } ResumeLayout(); }
        public void MakePageVisible(XtraTabPage page) { if (page != null) page.PageVisible = true; }
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        private XtraTabPage previous;

        // A hidden page made the selected one is selected when it is shown (Calculation > Options selects its page before the dike job's pages are shown).
        private XtraTabPage hiddenSelected;

        // Without a handle (a closed dialog's is dropped) Mono keeps only the page's index: the selected page is shown here.
        public XtraTabPage SelectedTabPage { get => (XtraTabPage)SelectedTab; set { hiddenSelected = value != null && !value.PageVisible ? value : null; if (value != null && base.TabPages.Contains(value)) { SelectedTab = value; if (!IsHandleCreated) foreach (TabPage page in base.TabPages) ((Control)page).Visible = page == value; } } }

        /// <summary>Shows the visible pages in order; call after changing PageVisible.</summary>
        internal void Rebuild()
        {
            if (updates > 0) return;
            rebuilding = true;
            // Mono's tab control takes the focus whenever its selected page changes (the library's
            // does not): marked as taking it already, it leaves a focused editor elsewhere alone.
            var wasFocusing = focusing?.GetValue(this);
            focusing?.SetValue(this, true);
            try
            {
                var selected = hiddenSelected != null && hiddenSelected.PageVisible ? hiddenSelected : SelectedTabPage;
                hiddenSelected = null;
                base.TabPages.Clear();
                hiddenPages.TabPages.Clear();
                foreach (var p in TabPages) if (p.PageVisible) base.TabPages.Add(p); else hiddenPages.TabPages.Add(p);
                if (selected != null && selected.PageVisible) SelectedTab = selected;
            }
            finally { focusing?.SetValue(this, wasFocusing); rebuilding = false; }
            OnSelectedIndexChanged(EventArgs.Empty);
        }

        /// <summary>
        /// While the pages are laid anew, focus moving out of a removed page enters the tab
        /// control, whose selected page (Mono's) may then lie beyond the pages left: not raised.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (!rebuilding) base.OnEnter(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!rebuilding && e.Control is XtraTabPage p && !TabPages.Contains(p)) { ((List<XtraTabPage>)TabPages).Add(p); p.TabControl = this; }
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (rebuilding) return;
            var args = new TabPageChangingEventArgs(SelectedTabPage, e.TabPage as XtraTabPage);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel || (e.TabPage is XtraTabPage page && !page.PageEnabled);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (rebuilding || previous == SelectedTabPage) return;
            var args = new TabPageChangedEventArgs(previous, SelectedTabPage);
            previous = SelectedTabPage;
            SelectedPageChanged?.Invoke(this, args);
        }
    }
}
