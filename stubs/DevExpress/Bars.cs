// Stand-in for the DevExpress UI library: bar manager, bars (menus, tool bars, status bar), bar
// items and their links, popup menus, on Windows Forms tool strips.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, DropDown, Check, CheckDropDown }
    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph, CaptionInMenu }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarCanDockStyle { None = 0, Floating = 1, Top = 2, Left = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarLinkUserDefines { None = 0, PaintStyle = 1, Width = 2, Caption = 4, Glyph = 8 }
    public enum BarStaticItemSize { None, Content, Spring }

    public class BarShortcut
    {
        public static readonly BarShortcut Empty = new BarShortcut(Keys.None);
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public bool IsExist => Key != Keys.None;
        public override string ToString() => IsExist ? new KeysConverter().ConvertToString(Key) : "";
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>The shared part of bars, sub menus and popup menus: a list of item links.</summary>
    public interface BarLinksHolder
    {
        BarItemLinkCollection ItemLinks { get; }
        BarItemLink AddItem(BarItem item);
    }

    /// <summary>A command or value shown in bars and menus through its links; each link is a tool strip item.</summary>
    public abstract class BarItem : Component
    {
        private string caption = "";
        private bool enabled = true;
        private BarItemVisibility visibility;
        private Image glyph;
        private int imageIndex = -1;
        internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();
        internal readonly List<BarItemLink> OwnLinks = new List<BarItemLink>();

        public BarManager Manager { get; set; }
        public int Id { get; set; }
        public string Caption { get => caption; set { caption = value ?? ""; UpdateViews(); } }
        public bool Enabled { get => enabled; set { enabled = value; UpdateViews(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; UpdateViews(); } }
        public Image Glyph { get => glyph; set { glyph = value; UpdateViews(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; UpdateViews(); } }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public string Hint { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public object Tag { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Width { get; set; }
        public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public BarItemLinkCollection Links => new BarItemLinkCollection(null, OwnLinks);
        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemPress;

        public void PerformClick() => PerformClick(OwnLinks.FirstOrDefault());

        internal void PerformClick(BarItemLink link)
        {
            if (!enabled) return;
            var args = new ItemClickEventArgs(this, link);
            ItemPress?.Invoke(this, args);
            OnClick(link);
            ItemClick?.Invoke(this, args);
            Manager?.RaiseItemClick(args);
        }

        protected virtual void OnClick(BarItemLink link) { }
        internal virtual BarItemLink CreateLink(BarItemLinkCollection owner) => new BarItemLink(this, owner);

        internal Image ShownImage => glyph ?? ImageOptions.Image ?? ImageCollection.GetImage(Manager?.Images, imageIndex);

        /// <summary>Makes the tool strip item that shows this item in a menu or a tool bar.</summary>
        internal virtual ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
            view.Click += (s, e) => PerformClick(link);
            return view;
        }

        internal ToolStripItem Attach(BarItemLink link, bool inMenu)
        {
            var view = CreateView(link, inMenu);
            view.Tag = link;
            Views.Add(view);
            view.Disposed += (s, e) => Views.Remove(view);
            UpdateView(view);
            return view;
        }

        protected void UpdateViews() { foreach (var v in Views.ToArray()) UpdateView(v); }

        protected virtual void UpdateView(ToolStripItem view)
        {
            var link = view.Tag as BarItemLink;
            // A hosted editor's text is its value, not the item's caption.
            if (!(view is ToolStripControlHost)) view.Text = link?.Caption ?? caption;
            view.Image = ShownImage;
            view.Enabled = enabled;
            if (ItemAppearance.Normal.Options.UseFont) view.Font = ItemAppearance.Normal.Font;
            if (ItemAppearance.Normal.Options.UseForeColor) view.ForeColor = ItemAppearance.Normal.ForeColor;
            view.Visible = visibility == BarItemVisibility.Always || visibility == BarItemVisibility.OnlyInRuntime;
            view.ToolTipText = SuperTip != null && !SuperTip.IsEmpty ? SuperTip.ToString() : Hint ?? caption;
            view.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            if (view is ToolStripMenuItem m && ItemShortcut.IsExist) m.ShortcutKeyDisplayString = ItemShortcut.ToString();
            if (!(view is ToolStripMenuItem) && view.Image != null && PaintStyle != BarItemPaintStyle.CaptionGlyph && PaintStyle != BarItemPaintStyle.Caption)
                view.DisplayStyle = ToolStripItemDisplayStyle.Image;
        }

        public void Refresh() => UpdateViews();
        protected override void Dispose(bool disposing) { if (disposing) Manager?.Items.Remove(this); base.Dispose(disposing); }
    }

    public class BarItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    public class BarButtonItem : BarItem
    {
        private bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Caption = caption; manager?.Items.Add(this); }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageIndex = imageIndex; }
        public BarButtonStyle ButtonStyle { get; set; }
        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; }
        public bool ActAsDropDown { get; set; }
        public PopupMenu DropDownControl { get; set; }
        public event ItemClickEventHandler DownChanged;

        public bool Down
        {
            get => down;
            set
            {
                if (down == value) return;
                down = value;
                if (down && GroupIndex != 0 && Manager != null)
                    foreach (var other in Manager.Items.OfType<BarButtonItem>().Where(b => b != this && b.GroupIndex == GroupIndex)) other.Down = false;
                UpdateViews();
                DownChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        protected override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = GroupIndex != 0 && !AllowAllUp ? true : !down;
        }

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            if ((ButtonStyle == BarButtonStyle.DropDown || ActAsDropDown) && DropDownControl != null && !inMenu)
            {
                var split = new ToolStripSplitButton();
                split.ButtonClick += (s, e) => { if (ActAsDropDown) split.ShowDropDown(); else PerformClick(link); };
                split.DropDownOpening += (s, e) => DropDownControl.Fill(split.DropDownItems, true);
                split.DropDownItems.Add(new ToolStripSeparator());
                return split;
            }
            return base.CreateView(link, inMenu);
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton b) b.Checked = down;
            if (view is ToolStripMenuItem m) m.Checked = down;
        }
    }


    /// <summary>A menu item with a check mark that toggles when clicked.</summary>
    public class BarCheckItem : BarItem
    {
        private bool isChecked;
        public BarCheckItem() { }
        public BarCheckItem(BarManager manager, bool check) { isChecked = check; manager?.Items.Add(this); }
        public int GroupIndex { get; set; }
        public event ItemClickEventHandler CheckedChanged;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; UpdateViews(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null)); }
        }
        protected override void OnClick(BarItemLink link) => Checked = GroupIndex != 0 || !isChecked;
        internal override BarItemLink CreateLink(BarItemLinkCollection owner) => new BarCheckItemLink(this, owner);
        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton b) b.Checked = isChecked;
            if (view is ToolStripMenuItem m) m.Checked = isChecked;
        }
    }

    public class BarCheckItemLink : BarItemLink
    {
        internal BarCheckItemLink(BarItem item, BarItemLinkCollection owner) : base(item, owner) { }
    }

    /// <summary>A group of links shown in place of the item.</summary>
    public class BarLinkContainerItem : BarSubItem { }

    public class BarStaticItem : BarItem
    {
        public BarStaticItem() { }
        public StringAlignment TextAlignment { get; set; } = StringAlignment.Near;
        public BarStaticItemSize AutoSize { get; set; } = BarStaticItemSize.Content;
        public XtraEditors.Controls.BorderStyles Border { get; set; }
        /// <summary>
        /// This stub stores the value but never reads it, so the label always shows the caption as
        /// plain text. The library renders HTML tags in the caption when this is true.
        /// </summary>
        public DefaultBoolean AllowHtmlText { get; set; }

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            var label = link?.Bar != null && link.Bar.IsStatusBar ? new ToolStripStatusLabel { TextAlign = ContentAlignment.MiddleLeft } : new ToolStripLabel();
            label.Click += (s, e) => PerformClick(link);
            return label;
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            view.DisplayStyle = ShownImage != null && string.IsNullOrEmpty(Caption) ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            if (AutoSize == BarStaticItemSize.None && Width > 0) { view.AutoSize = false; view.Width = Width; }
            if (view is ToolStripStatusLabel s) s.Spring = AutoSize == BarStaticItemSize.Spring;
        }
    }

    /// <summary>A bar item that hosts an editor made from Edit; EditValue follows the editor.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;
        private RepositoryItem edit;
        public BarEditItem() { }
        public BarEditItem(BarManager manager) { manager?.Items.Add(this); }
        public BarEditItem(BarManager manager, RepositoryItem edit) : this(manager) { Edit = edit; }
        public RepositoryItem Edit { get => edit; set { edit = value; foreach (var v in Views.OfType<ToolStripControlHost>().ToArray()) v.Dispose(); } }
        public event EventHandler EditValueChanged;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                foreach (var v in Views.OfType<ToolStripControlHost>()) ((BaseEdit)v.Control).EditValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            var editor = (edit ?? new RepositoryItemTextEdit()).CreateEditor();
            editor.EditValue = editValue;
            editor.Width = Width > 0 ? Width : 100;
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            editor.GotFocus += (s, e) => ShownEditor?.Invoke(this, EventArgs.Empty);
            editor.LostFocus += (s, e) => HiddenEditor?.Invoke(this, EventArgs.Empty);
            // The editor holds a copy of Edit: choices added to Edit later reach it as they do in the library.
            if (edit is RepositoryItemComboBox combo) combo.Items.CollectionChanged += (s, e) => editor.Properties.Assign(combo);
            return new ToolStripControlHost(editor) { AutoSize = false, Width = editor.Width };
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
        }
    }

    /// <summary>A sub menu: its links open in a drop-down, built when it opens.</summary>
    public class BarSubItem : BarItem, BarLinksHolder
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarSubItem(BarManager manager, string caption) : this() { Caption = caption; manager?.Items.Add(this); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public event EventHandler GetItemData;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public BarItemLink InsertItem(BarItemLink before, BarItem item) => ItemLinks.Insert(before, item);
        public void ClearLinks() => ItemLinks.Clear();

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem view = inMenu ? new ToolStripMenuItem() : new ToolStripDropDownButton();
            view.DropDownItems.Add(new ToolStripSeparator());
            view.DropDownOpening += (s, e) =>
            {
                GetItemData?.Invoke(this, EventArgs.Empty);
                Popup?.Invoke(this, EventArgs.Empty);
                ItemLinks.Fill(view.DropDownItems, true);
                PerformClick(link);
            };
            view.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            return view;
        }
    }

    /// <summary>One appearance of an item in a bar or menu.</summary>
    public class BarItemLink
    {
        private bool beginGroup;
        protected internal BarItemLink(BarItem item, BarItemLinkCollection owner) { Item = item; Links = owner; }
        public BarItem Item { get; }
        public BarItemLinkCollection Links { get; }
        public Bar Bar => Links?.Owner as Bar;
        public bool BeginGroup { get => beginGroup; set { beginGroup = value; Links?.Changed(); } }
        public string Caption { get; set; }
        public bool Visible { get => Item.Visibility == BarItemVisibility.Always; set => Item.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarLinkUserDefines UserDefine { get; set; }
        public int Width { get; set; }
        public bool Enabled => Item.Enabled;
    }

    /// <summary>The links of a bar, sub menu or popup menu; the owner's view rebuilds when it changes.</summary>
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> links;
        internal BarItemLinkCollection(object owner, List<BarItemLink> links = null) { Owner = owner; this.links = links ?? new List<BarItemLink>(); }
        internal object Owner { get; }
        internal event EventHandler CollectionChanged;
        public int Count => links.Count;
        public BarItemLink this[int index] => links[index];

        public BarItemLink Add(BarItem item) => Insert(links.Count, item);
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = Add(item); l.BeginGroup = beginGroup; return l; }

        public BarItemLink Insert(int index, BarItem item)
        {
            var link = item.CreateLink(this);
            links.Insert(index, link);
            item.OwnLinks.Add(link);
            Changed();
            return link;
        }

        public BarItemLink Insert(BarItemLink before, BarItem item) => Insert(Math.Max(0, links.IndexOf(before)), item);
        public void Remove(BarItemLink link) { if (links.Remove(link)) { link.Item.OwnLinks.Remove(link); Changed(); } }
        public void RemoveAt(int index) => Remove(links[index]);
        public void Clear() { foreach (var l in links) l.Item.OwnLinks.Remove(l); links.Clear(); Changed(); }
        internal void Changed() => CollectionChanged?.Invoke(this, EventArgs.Empty);
        public IEnumerator<BarItemLink> GetEnumerator() => links.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => links.GetEnumerator();

        /// <summary>Puts a tool strip item for every link into target (separators before groups).</summary>
        internal void Fill(ToolStripItemCollection target, bool inMenu)
        {
            foreach (ToolStripItem old in target.Cast<ToolStripItem>().ToArray()) { target.Remove(old); old.Dispose(); }
            foreach (var link in links)
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(link.Item.Attach(link, inMenu));
            }
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) : this(item) { BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item) { UserDefine = userDefine; PaintStyle = paintStyle; }
        /// <summary>
        /// In this stub, caption, visible and editable are dropped. A link made through this
        /// constructor therefore keeps the item's caption and visibility, while the library keeps
        /// these values for the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool editable, int width)
            : this(item, beginGroup) { UserDefine = userDefine; Width = width; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public BarLinkUserDefines UserDefine { get; }
        public int Width { get; }
        public BarItemPaintStyle PaintStyle { get; }
    }

    /// <summary>The designer's list of links: adding to it adds links.</summary>
    public class LinksInfo : Collection<LinkPersistInfo>
    {
        private readonly BarItemLinkCollection links;
        internal LinksInfo(BarItemLinkCollection links) { this.links = links; }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }
        protected override void InsertItem(int index, LinkPersistInfo item)
        {
            base.InsertItem(index, item);
            var link = links.Add(item.Item, item.BeginGroup);
            if (item.Width > 0) link.Item.Width = item.Width;
            link.Width = item.Width; link.PaintStyle = item.PaintStyle; link.UserDefine = item.UserDefine;
        }
    }

    /// <summary>
    /// No option here changes anything in this stub. The library reads them for a bar's quick
    /// customization, drag border, close, delete, collapse and row layout.
    /// </summary>
    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowCollapse { get; set; }
        public bool RotateWhenVertical { get; set; } = true;
    }

    /// <summary>A menu bar, tool bar or status bar: a tool strip in the dock control of its side.</summary>
    public class Bar : Component, BarLinksHolder
    {
        private BarManager manager;
        private BarDockStyle dockStyle = BarDockStyle.Top;
        private bool visible = true;
        internal ToolStrip Strip;

        public Bar() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); ItemLinks.CollectionChanged += (s, e) => Rebuild(); }
        public Bar(BarManager manager) : this() { manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        public BarManager Manager { get => manager; internal set { manager = value; Rebuild(); } }
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// DockCol, DockRow, FloatLocation and CanDockStyle are only stored in this stub. A bar is
        /// not placed by row or column here, and it never floats or gets dragged. The library uses
        /// these values to arrange bars, float them and limit where they can dock.
        /// </summary>
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public Point FloatLocation { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public BarDockStyle DockStyle { get => dockStyle; set { dockStyle = value; Rebuild(); } }
        public bool Visible { get => visible; set { visible = value; if (Strip != null) Strip.Visible = value; } }
        public bool IsMainMenu => manager?.MainMenu == this;
        public bool IsStatusBar => manager?.StatusBar == this;
        public BarDockControl DockControl => manager?.DockControls.FirstOrDefault(d => d.DockStyle == dockStyle);

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }

        /// <summary>Shows the bar's links as tool strip items in its dock control (or the form).</summary>
        internal void Rebuild()
        {
            if (manager == null || manager.IsLoading) return;
            if (Strip == null || Strip is MenuStrip != IsMainMenu || Strip is StatusStrip != IsStatusBar)
            {
                Strip?.Dispose();
                Strip = IsMainMenu ? new MenuStrip() : IsStatusBar ? new StatusStrip { SizingGrip = false } : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                Strip.Dock = dockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : System.Windows.Forms.DockStyle.Top;
                Strip.ImageList = manager.Images as ImageList ?? (manager.Images as ImageCollection)?.ImageList;
            }
            Strip.Visible = visible;
            if (Appearance.Options.UseBackColor) Strip.BackColor = Appearance.BackColor;
            ItemLinks.Fill(Strip.Items, IsMainMenu);
            Control host = (Control)DockControl ?? manager.Form;
            if (host != null && Strip.Parent != host) { host.Controls.Add(Strip); if (host is BarDockControl) Strip.BringToFront(); }
        }
    }

    /// <summary>The strip at one side of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        private BarDockStyle dockStyle;
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get; set; }
        public BarDockStyle DockStyle { get => dockStyle; set { dockStyle = value; base.Dock = value == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : value == BarDockStyle.Left ? System.Windows.Forms.DockStyle.Left : value == BarDockStyle.Right ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.Top; } }
        public new System.Windows.Forms.DockStyle Dock { get => base.Dock; set { base.Dock = value; dockStyle = value == System.Windows.Forms.DockStyle.Bottom ? BarDockStyle.Bottom : value == System.Windows.Forms.DockStyle.Left ? BarDockStyle.Left : value == System.Windows.Forms.DockStyle.Right ? BarDockStyle.Right : BarDockStyle.Top; } }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        private readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        protected override void InsertItem(int index, BarDockControl item) { base.InsertItem(index, item); item.Manager = manager; }
    }

    public class Bars : Collection<Bar>
    {
        private readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
        protected override void InsertItem(int index, Bar item) { base.InsertItem(index, item); item.Manager = manager; }
        protected override void RemoveItem(int index) { var b = this[index]; base.RemoveItem(index); b.Strip?.Dispose(); b.Strip = null; }
    }

    public class BarItems : Collection<BarItem>
    {
        private readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public BarItem this[string name] => this.FirstOrDefault(i => i.Name == name);
        protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); item.Manager = manager; if (item.Id == 0) item.Id = manager.MaxItemId++; }
    }

    /// <summary>Visual settings shared by bar and dock managers.</summary>
    public partial class BarAndDockingController : Component
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        /// <summary>
        /// PaintStyleName, LookAndFeel and PropertiesBar are only stored in this stub. The bars
        /// look like plain Windows Forms tool strips, whereas the library paints them with the
        /// chosen skin or paint style.
        /// </summary>
        public string PaintStyleName { get; set; } = "Skin";
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public BarManagerProperties PropertiesBar { get; } = new BarManagerProperties();
    }

    public class BarManagerProperties
    {
        public bool AllowLinkLighting { get; set; } = true;
        public Size DefaultGlyphSize { get; set; } = new Size(16, 16);
        public Size DefaultLargeGlyphSize { get; set; } = new Size(32, 32);
    }

    /// <summary>Owns the bars and items of a form; puts the bars into their dock controls when set up.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private Control form;
        private BarAndDockingController controller;
        private Bar mainMenu, statusBar;

        public BarManager() { Bars = new Bars(this); Items = new BarItems(this); DockControls = new BarDockControls(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public Bars Bars { get; }
        public BarItems Items { get; }
        public BarDockControls DockControls { get; }
        public object Images { get; set; }
        public int MaxItemId { get; set; } = 1;
        /// <summary>
        /// This flag and the next two are only stored. This stub offers no runtime customization
        /// and no toolbars popup, which the library provides when they are true.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public bool TransparentEditors { get; set; }

        /// <summary>Shows the popup menu when the control is right-clicked.</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            menu.Manager = this;
            control.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) menu.ShowPopup(control.PointToScreen(e.Location)); };
        }
        public bool IsLoading { get; private set; }
        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemPress;
        public Bar MainMenu { get => mainMenu; set { mainMenu = value; mainMenu?.Rebuild(); } }
        public Bar StatusBar { get => statusBar; set { statusBar = value; statusBar?.Rebuild(); } }
        public BarAndDockingController Controller { get => controller; set => controller = value; }
        public BarAndDockingController GetController() => controller ?? (controller = new BarAndDockingController());

        public Control Form
        {
            get => form;
            set
            {
                if (form is Form old) old.KeyDown -= FormKeyDown;
                form = value;
                if (form is Form f) { f.KeyPreview = true; f.KeyDown += FormKeyDown; }
                RebuildAll();
            }
        }

        internal void RaiseItemClick(ItemClickEventArgs e) { ItemPress?.Invoke(this, e); ItemClick?.Invoke(this, e); }

        /// <summary>Runs the item whose shortcut was pressed.</summary>
        private void FormKeyDown(object sender, KeyEventArgs e)
        {
            var item = Items.FirstOrDefault(i => i.ItemShortcut.IsExist && i.ItemShortcut.Key == e.KeyData && i.Enabled && i.Visibility == BarItemVisibility.Always);
            if (item == null) return;
            item.PerformClick();
            e.Handled = e.SuppressKeyPress = true;
        }

        private void RebuildAll() { foreach (var b in Bars) b.Rebuild(); }
        public void BeginInit() => IsLoading = true;
        public void EndInit() { IsLoading = false; RebuildAll(); }
        public void BeginUpdate() => IsLoading = true;
        public void EndUpdate() => EndInit();

    }

    /// <summary>A context menu of item links.</summary>
    public partial class PopupMenu : Component, BarLinksHolder
    {
        private ContextMenuStrip strip;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }
        public BarManager Manager { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public string Name { get; set; }
        public bool Visible => strip != null && strip.Visible;
        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        internal void Fill(ToolStripItemCollection target, bool inMenu) => ItemLinks.Fill(target, inMenu);

        public void ShowPopup(Point screenPoint)
        {
            var args = new CancelEventArgs();
            BeforePopup?.Invoke(this, args);
            if (args.Cancel) return;
            strip?.Dispose();
            strip = new ContextMenuStrip();
            ItemLinks.Fill(strip.Items, true);
            strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
            strip.Show(screenPoint);
        }

        public void ShowPopup(BarManager manager, Point screenPoint) { Manager = manager; ShowPopup(screenPoint); }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
}

namespace DevExpress.XtraBars.Alerter
{
    public class AlertFormEventArgs : EventArgs
    {
        public AlertFormEventArgs(AlertForm form) { AlertForm = form; Location = form.Location; }
        public AlertForm AlertForm { get; }
        public Point Location { get; set; }
    }

    public class AlertInfo
    {
        public AlertInfo(string caption, string text) { Caption = caption; Text = text; }
        public AlertInfo(string caption, string text, Image image) : this(caption, text) { Image = image; }
        public string Caption { get; }
        public string Text { get; }
        public Image Image { get; }
    }

    /// <summary>The small window of an alert.</summary>
    public class AlertForm : Form
    {
        public double OpacityLevel { get => Opacity; set => Opacity = value; }
    }
    public delegate void AlertFormEventHandler(object sender, AlertFormEventArgs e);

    /// <summary>Shows short notes in a small window at the bottom right of the screen, closing by itself.</summary>
    public class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }
        public int AutoFormDelay { get; set; } = 7000;
        public bool AutoHeight { get; set; }
        /// <summary>
        /// This stub stores the flag but never reads it, and its alert window has no pin button.
        /// The library shows a pin button on the alert window when this is true.
        /// </summary>
        public bool ShowPinButton { get; set; } = true;
        public event AlertFormEventHandler FormLoad;
        public event AlertFormEventHandler BeforeFormShow;

        public void Show(Form owner, AlertInfo info) => Show(owner, info.Caption, info.Text, info.Image);
        public void Show(Form owner, string caption, string text) => Show(owner, caption, text, null);

        /// <summary>Shows the note; the form shows at least a second, AutoFormDelay when longer.</summary>
        public void Show(Form owner, string caption, string text, Image image)
        {
            var form = new AlertForm { FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Text = caption, Size = new Size(300, 110), TopMost = true };
            form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(6), Image = image, ImageAlign = ContentAlignment.MiddleLeft });
            var area = Screen.PrimaryScreen.WorkingArea;
            // Every alert in this stub opens at the same bottom-right spot of the primary screen,
            // so alerts shown together overlap. The library stacks them instead.
            form.Location = new Point(area.Right - form.Width - 8, area.Bottom - form.Height - 8);
            if (AutoHeight) form.Height = TextRenderer.MeasureText(text ?? "", form.Font, new Size(form.Width - 20, 0), TextFormatFlags.WordBreak).Height + 60;
            var timer = new Timer { Interval = Math.Max(1000, AutoFormDelay) };
            timer.Tick += (s, e) => { timer.Dispose(); form.Close(); };
            var args = new AlertFormEventArgs(form);
            FormLoad?.Invoke(this, args);
            BeforeFormShow?.Invoke(this, args);
            if (owner != null && args.Location != form.Location) form.Location = owner.PointToScreen(args.Location); else form.Location = args.Location;
            form.Show(owner);
            timer.Start();
        }
    }
}
