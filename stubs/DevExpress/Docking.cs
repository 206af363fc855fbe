// Stand-in for the DevExpress UI library: dock manager and dock panels (captioned panels at the
// sides of a form that can be closed and restored, grouped as tabs or stacked), on Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }
    public enum TabsPosition { Bottom, Top, Left, Right }
    public enum DockManagerStringId { CommandClose, CommandMaximize, CommandRestore, CommandAutoHide, CommandDock, CommandFloat }

    public class DockPanelEventArgs : EventArgs
    {
        public DockPanelEventArgs(DockPanel panel) { Panel = panel; }
        public DockPanel Panel { get; }
    }
    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

    public class DockPanelCancelEventArgs : DockPanelEventArgs
    {
        public DockPanelCancelEventArgs(DockPanel panel) : base(panel) { }
        public bool Cancel { get; set; }
    }
    public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);

    public class EndDockingEventArgs : DockPanelEventArgs
    {
        public EndDockingEventArgs(DockPanel panel, DockPanel target) : base(panel) { Target = target; }
        public DockPanel Target { get; }
    }
    public delegate void EndDockingEventHandler(object sender, EndDockingEventArgs e);

    public class ActivePanelChangedEventArgs : DockPanelEventArgs
    {
        public ActivePanelChangedEventArgs(DockPanel panel, DockPanel oldPanel) : base(panel) { OldPanel = oldPanel; }
        public DockPanel OldPanel { get; }
    }
    public delegate void ActivePanelChangedEventHandler(object sender, ActivePanelChangedEventArgs e);

    /// <summary>The strings of the dock manager; a derived class may translate them.</summary>
    public class DockManagerResXLocalizer : Utils.Localization.XtraResXLocalizer<DockManagerStringId>
    {
        public override Utils.Localization.XtraLocalizer<DockManagerStringId> CreateResXLocalizer() => new DockManagerResXLocalizer();
        protected override void PopulateStringTable() { foreach (DockManagerStringId id in Enum.GetValues(typeof(DockManagerStringId))) AddString(id, id.ToString().Replace("Command", "")); }
    }

    /// <summary>
    /// Of these options only ShowCloseButton is read, to draw and hit-test the caption's close
    /// cross. This stub has no maximize or auto-hide buttons and no floating, and a double click
    /// does not float a panel. The library provides all of these under these settings.
    /// </summary>
    public class DockPanelOptions
    {
        public bool FloatOnDblClick { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowAutoHideButton { get; set; } = true;
        public bool AllowFloating { get; set; } = true;
    }

    public class DockingOptions
    {
        public bool ShowCaptionOnMouseHover { get; set; }
    }

    /// <summary>The panel inside a dock panel that holds its content.</summary>
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
    }

    /// <summary>A captioned panel: a leaf shows its container's content; a parent panel shows its child
    /// panels as tabs (Tabbed) or stacked.</summary>
    public class DockPanel : Panel
    {
        private const int CaptionHeight = 20, TabHeight = 22;
        private DockingStyle dock = DockingStyle.Left;
        private DockVisibility visibility;
        private DockPanel activeChild;
        private bool tabbed;
        private TabsPosition tabsPosition;

        public DockPanel() { ResizeRedraw = true; DoubleBuffered = true; Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; }; UpdatePadding(); }
        public DockManager DockManager { get; internal set; }
        public Guid ID { get; set; } = Guid.NewGuid();
        public Size OriginalSize { get; set; }
        public bool FloatVertical { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public Image Image { get; set; }
        public int Index => ParentPanel?.ChildPanels.IndexOf(this) ?? -1;
        public DockPanel ParentPanel => Parent as DockPanel;
        public DockPanel RootPanel => ParentPanel?.RootPanel ?? this;
        public List<DockPanel> ChildPanels => Controls.OfType<DockPanel>().Reverse().ToList();
        public int Count => ChildPanels.Count;
        public DockPanel this[int index] => ChildPanels[index];
        public bool HasChildren => Count > 0;
        public bool IsTab => ParentPanel != null && ParentPanel.Tabbed;

        /// <summary>The child panel, or for a leaf the content control, that holds the focus.</summary>
        public Control ActiveControl
        {
            get
            {
                var child = Controls.Cast<Control>().FirstOrDefault(c => c.ContainsFocus);
                return child is ControlContainer container ? container.Controls.Cast<Control>().FirstOrDefault(c => c.ContainsFocus) : child;
            }
        }
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); ParentPanel?.Invalidate(); } }
        public event EventHandler VisibilityChanged;
        public event DockPanelCancelEventHandler ClosingPanel;
        public event DockPanelEventHandler ClosedPanel;

        public bool Tabbed { get => tabbed; set { tabbed = value; UpdatePadding(); PerformLayout(); } }
        public TabsPosition TabsPosition { get => tabsPosition; set { tabsPosition = value; UpdatePadding(); PerformLayout(); } }

        public DockPanel ActiveChild
        {
            get => activeChild ?? ChildPanels.FirstOrDefault(p => p.visibility == DockVisibility.Visible);
            set { activeChild = value; PerformLayout(); Invalidate(); }
        }

        public new DockingStyle Dock
        {
            get => dock;
            set
            {
                dock = value;
                if (ParentPanel != null) return;
                // Float gives DockStyle.None here, so a floating root panel stays inside the form
                // at its own bounds; the library moves it into a separate floating window. Panels
                // cannot be dragged to another side in this stub either.
                base.Dock = value == DockingStyle.Left ? DockStyle.Left : value == DockingStyle.Right ? DockStyle.Right : value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None;
            }
        }

        public DockVisibility Visibility
        {
            get => visibility;
            set
            {
                if (visibility == value) return;
                visibility = value;
                // AutoHide leaves the panel fully shown here, the same as Visible. The library
                // collapses an auto-hidden panel to a tab on the form's edge that slides out on
                // demand.
                base.Visible = value != DockVisibility.Hidden;
                if (ParentPanel != null) { if (value == DockVisibility.Visible && ParentPanel.Tabbed) ParentPanel.activeChild = this; ParentPanel.PerformLayout(); ParentPanel.Invalidate(); }
                VisibilityChanged?.Invoke(this, EventArgs.Empty);
                DockManager?.RaiseVisibilityChanged(this);
            }
        }

        public new bool Visible { get => base.Visible && visibility != DockVisibility.Hidden; set => Visibility = value ? DockVisibility.Visible : DockVisibility.Hidden; }
        public new void Show() => Visibility = DockVisibility.Visible;

        /// <summary>Hides the panel unless a ClosingPanel handler cancels it.</summary>
        public void Close()
        {
            var args = new DockPanelCancelEventArgs(this);
            ClosingPanel?.Invoke(this, args);
            DockManager?.RaiseClosing(args);
            if (args.Cancel) return;
            Hide();
            ClosedPanel?.Invoke(this, new DockPanelEventArgs(this));
            DockManager?.RaiseClosed(this);
        }

        public DockPanel AddPanel()
        {
            var panel = new DockPanel { DockManager = DockManager, Text = "Panel" };
            panel.Controls.Add(new ControlContainer());
            Controls.Add(panel);
            return panel;
        }

        private bool ShowsCaption => !HasChildren && !IsTab;
        private Rectangle CaptionBounds => new Rectangle(0, 0, Width, CaptionHeight);
        private Rectangle CloseBounds => new Rectangle(Width - CaptionHeight, 0, CaptionHeight, CaptionHeight);
        private Rectangle TabStripBounds => tabsPosition == TabsPosition.Top ? new Rectangle(0, 0, Width, TabHeight) : new Rectangle(0, Height - TabHeight, Width, TabHeight);

        internal void UpdatePadding()
        {
            int top = ShowsCaption || IsTab && ParentPanel.tabsPosition == TabsPosition.Top ? CaptionHeight : 0;
            int bottom = tabbed && HasChildren && tabsPosition != TabsPosition.Top ? TabHeight : 0;
            if (tabbed && HasChildren && tabsPosition == TabsPosition.Top) top = TabHeight;
            if (IsTab) top = CaptionHeight;
            Padding = new Padding(2, top, 2, bottom + 2);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is DockPanel child) { child.base_Dock(DockStyle.None); child.DockManager = child.DockManager ?? DockManager; child.UpdatePadding(); UpdatePadding(); }
            else if (e.Control is ControlContainer c) c.Dock = DockStyle.Fill;
        }

        internal void base_Dock(DockStyle style) => base.Dock = style;

        /// <summary>Places the child panels: only the active one when tabbed, else stacked across the free side.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var children = ChildPanels.Where(p => p.visibility != DockVisibility.Hidden).ToList();
            if (children.Count == 0) return;
            var area = DisplayRectangle;
            if (tabbed)
            {
                var active = children.Contains(ActiveChild) ? ActiveChild : children[0];
                foreach (var c in children) { c.Bounds = area; c.SetVisibleCore(c == active); }
                return;
            }
            bool vertical = RootPanel.dock == DockingStyle.Left || RootPanel.dock == DockingStyle.Right;
            double total = children.Sum(c => (double)Math.Max(1, vertical ? c.OriginalSize.Height : c.OriginalSize.Width));
            int pos = vertical ? area.Top : area.Left;
            for (int i = 0; i < children.Count; i++)
            {
                var c = children[i];
                int full = vertical ? area.Height : area.Width;
                int size = i == children.Count - 1 ? (vertical ? area.Bottom : area.Right) - pos : (int)(full * Math.Max(1, vertical ? c.OriginalSize.Height : c.OriginalSize.Width) / total);
                c.Bounds = vertical ? new Rectangle(area.Left, pos, area.Width, size) : new Rectangle(pos, area.Top, size, area.Height);
                c.SetVisibleCore(true);
                pos += size;
            }
        }

        private void SetVisibleCore(bool visible) { if (base.Visible != visible) base.Visible = visible; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            if (ShowsCaption || IsTab)
            {
                g.FillRectangle(SystemBrushes.ActiveCaption, CaptionBounds);
                TextRenderer.DrawText(g, Text, Font, new Rectangle(4, 0, Width - CaptionHeight - 4, CaptionHeight), SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                if (Options.ShowCloseButton) TextRenderer.DrawText(g, "\u00D7", Font, CloseBounds, SystemColors.ActiveCaptionText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            if (tabbed && HasChildren)
            {
                var strip = TabStripBounds;
                g.FillRectangle(SystemBrushes.ControlDark, strip);
                foreach (var (panel, bounds) in TabBounds())
                {
                    g.FillRectangle(panel == ActiveChild ? SystemBrushes.Window : SystemBrushes.Control, bounds);
                    g.DrawRectangle(SystemPens.ControlDarkDark, bounds);
                    TextRenderer.DrawText(g, panel.Text, Font, bounds, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }

        private IEnumerable<(DockPanel, Rectangle)> TabBounds()
        {
            var strip = TabStripBounds;
            int x = 2;
            foreach (var p in ChildPanels.Where(c => c.visibility != DockVisibility.Hidden))
            {
                int w = TextRenderer.MeasureText(p.Text, Font).Width + 16;
                yield return (p, new Rectangle(x, strip.Top + 1, w, TabHeight - 3));
                x += w + 2;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if ((ShowsCaption || IsTab) && Options.ShowCloseButton && CloseBounds.Contains(e.Location)) { Close(); return; }
            if (!tabbed) return;
            foreach (var (panel, bounds) in TabBounds()) if (bounds.Contains(e.Location)) { var old = ActiveChild; ActiveChild = panel; DockManager?.RaiseActivePanelChanged(panel, old); }
        }
    }

    public class DockPanelCollection : Collection<DockPanel>
    {
        private readonly DockManager manager;
        internal DockPanelCollection(DockManager manager) { this.manager = manager; }
        public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
        public DockPanel this[string name] => this.FirstOrDefault(p => p.Name == name);
        protected override void InsertItem(int index, DockPanel item) { base.InsertItem(index, item); item.DockManager = manager; manager?.AddToForm(item); }
    }

    /// <summary>Owns the dock panels of a form; puts the root panels on the form and saves their layout.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        private ContainerControl form;
        private bool loading;

        public DockManager() { RootPanels = new DockPanelCollection(this); }
        public DockManager(IContainer container) : this() { container?.Add(this); }
        public DockPanelCollection RootPanels { get; }
        public DockPanel[] Panels => RootPanels.SelectMany(AllPanels).ToArray();
        public List<string> TopZIndexControls { get; } = new List<string>();
        public BarAndDockingController Controller { get; set; }
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public string LayoutVersion { get; set; } = "";
        /// <summary>
        /// Setting ActivePanel only stores the value in this stub; the library activates the given
        /// panel.
        /// </summary>
        public DockPanel ActivePanel { get; set; }
        public event DockPanelCancelEventHandler ClosingPanel;
        public event DockPanelEventHandler ClosedPanel;
        public event EndDockingEventHandler EndDocking;
        public event ActivePanelChangedEventHandler ActivePanelChanged;
        public event DockPanelEventHandler VisibilityChanged;

        public ContainerControl Form { get => form; set { form = value; foreach (var p in RootPanels) AddToForm(p); } }

        private static IEnumerable<DockPanel> AllPanels(DockPanel p) => new[] { p }.Concat(p.ChildPanels.SelectMany(AllPanels));

        internal void AddToForm(DockPanel panel)
        {
            if (loading || form == null || panel.Parent != null && panel.Parent != form) return;
            form.Controls.Add(panel);
            panel.Dock = panel.Dock;
            ArrangeZOrder();
        }

        /// <summary>Fill panels in front (laid out last), the named top controls behind (laid out first).</summary>
        private void ArrangeZOrder()
        {
            if (form == null) return;
            foreach (var p in RootPanels.Where(p => p.Dock == DockingStyle.Fill && p.Parent == form)) p.BringToFront();
            foreach (Control c in form.Controls.Cast<Control>().ToArray()) if (TopZIndexControls.Contains(c.GetType().FullName) || c.GetType().BaseType != null && TopZIndexControls.Contains(c.GetType().BaseType.FullName)) c.SendToBack();
        }

        public DockPanel AddPanel(DockingStyle dock)
        {
            var panel = new DockPanel { Text = "Panel", Dock = dock };
            panel.Controls.Add(new ControlContainer());
            RootPanels.Add(panel);
            return panel;
        }

        internal void RaiseClosing(DockPanelCancelEventArgs e) => ClosingPanel?.Invoke(this, e);
        internal void RaiseClosed(DockPanel p) => ClosedPanel?.Invoke(this, new DockPanelEventArgs(p));
        internal void RaiseVisibilityChanged(DockPanel p) => VisibilityChanged?.Invoke(this, new DockPanelEventArgs(p));
        /// <summary>
        /// EndDocking is raised here on every tab click, with the previously active tab as Target.
        /// The library raises it only when a drag-and-dock operation ends.
        /// </summary>
        internal void RaiseActivePanelChanged(DockPanel p, DockPanel old) { ActivePanel = p; ActivePanelChanged?.Invoke(this, new ActivePanelChangedEventArgs(p, old)); EndDocking?.Invoke(this, new EndDockingEventArgs(p, old)); }

        public void BeginInit() => loading = true;
        public void EndInit() { loading = false; foreach (var p in RootPanels) AddToForm(p); }

        /// <summary>Writes each panel's visibility, size and active tab, keyed by its ID, with LayoutVersion.</summary>
        public void SaveToXml(string path)
        {
            // Only visibility, size and the active tab are saved here. The library's layout also
            // records where each panel is docked, its parent, index and floating state, so
            // restoring it can rebuild the arrangement.
            new XElement("XtraSerializer", new XAttribute("version", "1.0"),
                new XElement("property", new XAttribute("name", "LayoutVersion"), LayoutVersion),
                Panels.Select(p => new XElement("panel", new XAttribute("id", p.ID), new XAttribute("visibility", p.Visibility), new XAttribute("width", p.Width), new XAttribute("height", p.Height),
                    new XAttribute("activeChild", p.HasChildren && p.ActiveChild != null ? p.ActiveChild.ID.ToString() : "")))).Save(path);
        }

        public void SaveLayoutToXml(string path) => SaveToXml(path);

        public void RestoreFromXml(string path)
        {
            // Restoring here only reapplies visibility, the size of root panels and the active
            // tab, and LayoutVersion is simply read back. The library moves panels back to their
            // saved places and raises LayoutUpgrade when the saved version differs.
            var doc = XElement.Load(path);
            LayoutVersion = (string)doc.Elements("property").FirstOrDefault(e => (string)e.Attribute("name") == "LayoutVersion") ?? "";
            var panels = Panels;
            foreach (var e in doc.Elements("panel"))
            {
                var panel = panels.FirstOrDefault(p => p.ID.ToString() == (string)e.Attribute("id"));
                if (panel == null) continue;
                panel.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), (string)e.Attribute("visibility"));
                if (panel.ParentPanel == null) panel.Size = new Size((int)e.Attribute("width"), (int)e.Attribute("height"));
                var active = panels.FirstOrDefault(p => p.ID.ToString() == (string)e.Attribute("activeChild"));
                if (active != null) panel.ActiveChild = active;
            }
        }

    }
}
