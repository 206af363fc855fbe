/*
 * Static layout helpers for WinForms and DevExpress forms: a manual replacement for right and
 * bottom anchoring, collapsing of rows whose controls are hidden, fitting a container's height to
 * its visible children, and bringing a control into view with focus or an alert. All state lives
 * in static dictionaries keyed by control. AdjustSizeToContents must run on a container before
 * SetVisible, SetDirty or UpdateSize can reposition its rows. SetVisible only records intent and
 * queues the parent; UpdateDirtyControls flushes the queue whenever DataEventPublisher reports a
 * completed action. RepairRightAnchoredControls must run on a container before its resizes are
 * handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.Properties;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Static layout helpers. Every dictionary here holds strong references to the controls. The
    /// anchoring entries of a container are removed when it is disposed; the others are never
    /// pruned, so those controls stay reachable for the lifetime of the process.
    /// </summary>
    public static class FormsSupport
    {
        /// <summary>
        /// Gap between a right-anchored control's right edge and its container's right edge,
        /// measured at repair time.
        /// </summary>
        private static readonly Dictionary<Control, int> rightOffset;
        private static readonly Dictionary<Control, int> bottomOffset;
        /// <summary>
        /// For each repaired container, the controls whose width container_Resize recomputes.
        /// </summary>
        private static readonly Dictionary<Control, List<Control>> rightAnchoredControls;
        private static readonly Dictionary<Control, List<Control>> bottomAnchoredControls;
        /// <summary>
        /// Maps a repaired container to the nearest UserControl at or above it; that UserControl's
        /// vertical scrollbar narrows the controls.
        /// </summary>
        private static readonly Dictionary<Control, Control> treeControls;
        /// <summary>
        /// Last known scrollbar visibility for each repaired container, so treeControl_Resize acts
        /// only when it changes.
        /// </summary>
        private static readonly Dictionary<Control, bool> scrolling;
        private static readonly Dictionary<Control, List<ControlsRecord>> controlsRecords;
        /// <summary>
        /// Fixed heights of Fill-docked controls that start a row; GetMaxHeight uses these instead
        /// of the current height.
        /// </summary>
        private static readonly Dictionary<Control, int> controlHeights;
        /// <summary>
        /// Intended visibility set through SetVisible, which takes precedence over Control.Visible.
        /// </summary>
        private static readonly Dictionary<Control, bool> visibleControls;
        private static readonly Dictionary<Component, Component> parents;
        /// <summary>
        /// Containers queued by SetDirty, with no duplicates.
        /// </summary>
        private static readonly List<Control> dirtyControls;
        /// <summary>
        /// Position for the next alert form. It is written just before the alert is shown and read
        /// in alertControl_BeforeFormShow, so only the latest call's value is kept.
        /// </summary>
        private static Point alertPoint;

        static FormsSupport()
        {
            rightOffset = new Dictionary<Control, int>();
            bottomOffset = new Dictionary<Control, int>();
            rightAnchoredControls = new Dictionary<Control, List<Control>>();
            bottomAnchoredControls = new Dictionary<Control, List<Control>>();
            treeControls = new Dictionary<Control, Control>();
            scrolling = new Dictionary<Control, bool>();
            controlsRecords = new Dictionary<Control, List<ControlsRecord>>();
            controlHeights = new Dictionary<Control, int>();
            visibleControls = new Dictionary<Control, bool>();
            parents = new Dictionary<Component, Component>();
            dirtyControls = new List<Control>();
            // Each completed action flushes the dirty containers.
            DataEventPublisher.OnActionCompleted += DataEventPublisher_OnActionCompleted;
        }

        public static void AttractAttention(Control control)
        {
            // An alert carrying the tab page caption appears only when the control is already
            // visible and sits directly on an XtraTabPage. In every other case the control's tree
            // is revealed and it gets focus instead.
            if (IsTreeVisible(control))
            {
                if (control.Parent is XtraTabPage)
                {
                    var page = (XtraTabPage) control.Parent;
                    AttractUserAttention(control, page.Text, true);
                }
                else
                {
                    AttractUserAttention(control, "", false);
                }
            }
            else
            {
                AttractUserAttention(control, "", false);
            }
        }

        public static void RepairRightAnchoredControls(this Control container)
        {
            // From here on WinForms no longer stretches these controls; container_Resize does it
            // from the stored gaps.
            container.Resize += container_Resize;
            container.Disposed += container_Disposed;
            rightAnchoredControls[container] = new List<Control>();
            bottomAnchoredControls[container] = new List<Control>();
            scrolling[container] = false;
            
            var controls = FormsSupport.GetAllControls(container);
            foreach (var control in controls)
            {
                var rightAnchored = (control.Anchor & AnchorStyles.Right) == AnchorStyles.Right;
                var bottomAnchored = (control.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom;
                if (rightAnchored || bottomAnchored)
                {
                    var isDockedAtTop = (control.Anchor & AnchorStyles.Top) == AnchorStyles.Top;
                    var isDockedAtLeft = (control.Anchor & AnchorStyles.Left) == AnchorStyles.Left;
                    if (rightAnchored)
                    {
                        // Example: container width 400, control Left 100 and Width 250 give a gap
                        // of 50. After a resize to 600, the width becomes 600 - 100 - 50 = 450.
                        rightAnchoredControls[container].Add(control);
                        // The right gap is taken from the container's width, matching
                        // container_Resize, which applies it against the container's width.
                        rightOffset[control] = container.Width - control.Left - control.Width;
                    }
                    if (bottomAnchored)
                    {
                        bottomAnchoredControls[container].Add(control);
                        bottomOffset[control] = container.Height - control.Top - control.Height;
                    }
                    // Right and Bottom anchors are removed and only Top and Left are kept, so the
                    // built-in anchoring and the manual one never both resize the control.
                    control.Anchor = AnchorStyles.None;
                    if (isDockedAtTop)
                    {
                        control.Anchor |= AnchorStyles.Top;
                    }
                    if (isDockedAtLeft)
                    {
                        control.Anchor |= AnchorStyles.Left;
                    }
                }
            }
            Control parent;
            // The walk starts at the container itself, so a UserControl container is its own tree
            // control. Without any UserControl at or above it, no scrollbar tracking is set up.
            for (parent = container; parent != null; parent = parent.Parent)
            {
                if (parent is UserControl)
                {
                    parent.Resize += treeControl_Resize;
                    treeControls[container] = parent;
                    break;
                }
            }
        }

        /// <summary>
        /// Records the intended visibility rather than setting Visible. The parent's layout is only
        /// queued, and it is applied when UpdateDirtyControls runs.
        /// </summary>
        /// <summary>
        /// Adds a button showing the glyph to the toolbar (and to its bar manager), optionally
        /// starting a new group, at the given position among the toolbar's links (at the end when
        /// the position is beyond them).
        /// </summary>
        public static BarButtonItem CreateToolBarButton(Bar toolbar, Image glyph, bool beginGroup, bool visible, int position)
        {
            var button = new BarButtonItem { Glyph = glyph, Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never };
            // Without a bar manager, the item is only linked into the toolbar.
            toolbar.Manager?.Items.Add(button);
            var link = toolbar.ItemLinks.Insert(Math.Min(position, toolbar.ItemLinks.Count), button);
            link.BeginGroup = beginGroup;
            return button;
        }

        public static void SetVisible(Control control, bool visible)
        {
            // The first call for a control always records. Later calls queue the parent only when
            // the value changes, and SetDirty ignores parents that AdjustSizeToContents never
            // processed.
            if (!visibleControls.ContainsKey(control) || visibleControls[control] != visible)
            {
                visibleControls[control] = visible;
                if (control.Parent != null)
                {
                    SetDirty(control.Parent);
                }
            }
        }

        public static bool IsVisible(Control control)
        {
            if (visibleControls.ContainsKey(control))
            {
                return visibleControls[control];
            }
            return control.Visible;
        }

        public static void UpdateDirtyControls()
        {
            // Iterates a copy, so the queue may change while sizes are updated.
            foreach (var control in dirtyControls.ToArray())
            {
                UpdateSize(control);
            }
            dirtyControls.Clear();
        }

        public static void MakeTreeVisible(Control control)
        {
            // Walks from the control itself up to the root. Every enclosing WinForms tab,
            // DevExpress tab page and dock panel is selected or shown, and every level is made
            // Visible.
            for (var parent = control; parent != null; parent = parent.Parent)
            {
                if (parent is TabPage)
                {
                    var page = (TabPage) parent;
                    ((TabControl) page.Parent).SelectedTab = page;
                }
                if (parent is XtraTabPage)
                {
                    var tabPage = (XtraTabPage) parent;
                    tabPage.TabControl.SelectedTabPage = tabPage;
                    tabPage.TabControl.MakePageVisible(tabPage);
                }
                if (parent is DockPanel)
                {
                    var dockPanel = (DockPanel) parent;
                    dockPanel.Visibility = DockVisibility.Visible;
                    if (dockPanel.ParentPanel != null)
                    {
                        // Activates the panel inside a tabbed parent dock panel so that it is the
                        // one shown.
                        dockPanel.ParentPanel.ActiveChild = dockPanel;
                    }
                }
                parent.Visible = true;
            }
            // Focus goes to the control itself here; AttractUserAttention also calls SetFocus to
            // move focus into its children.
            if (control.CanFocus)
            {
                control.Focus();
            }
        }

        public static DockPanel GetDockPanel(Control control)
        {
            Control parent = control;
            // Returns null when no dock panel encloses the control.
            while (!(parent is DockPanel) && parent != null)
            {
                parent = parent.Parent;
            }
            return (DockPanel) parent;
        }

        public static List<Control> GetAllControls(Control control)
        {
            var collection = new List<Control>();
            // Depth-first, with each parent before its children; the control itself is not
            // included.
            GetAllControls(control, collection);
            return collection;
        }

        public static void AdjustSizeToContents(this Control groupControl)
        {
            // The list is stored before it is filled and replaces any earlier rows for this
            // container.
            var controlsSorted = new List<ControlsRecord>();
            controlsRecords[groupControl] = controlsSorted;
            var list = groupControl.Controls.Cast<Control>().ToList();
            // Sorting by Top means each control's top is at or below every top already in a row,
            // so OverlapsControl effectively asks whether it starts before a row control ends.
            list.Sort(CompareControlsByTop);
            foreach (var control in list)
            {
                var foundFitting = false;
                foreach (var controlsRecord in controlsSorted)
                {
                    // A control that overlaps several rows is added to each of them, widening each
                    // span.
                    if (controlsRecord.OverlapsControl(control))
                    {
                        controlsRecord.AddControl(control);
                        foundFitting = true;
                    }
                }
                if (!foundFitting)
                {
                    var controlsRecord = new ControlsRecord();
                    controlsRecord.AddControl(control);
                    controlsSorted.Add(controlsRecord);
                    // Only a Fill-docked control that starts a new row has its height kept here.
                    if (control.Dock == DockStyle.Fill)
                    {
                        controlHeights[control] = control.Height;
                    }
                }
            }
            // Each row's Bottom is stretched to the next row's Top, so a row's Height includes the
            // gap below it and hiding the row removes that gap too. Example: rows at 0 (height 20)
            // and 30 give the first row Height 30; hiding it moves the second row to 0.
            for (var i = 1; i < controlsSorted.Count; i++)
            {
                controlsSorted[i - 1].Bottom = controlsSorted[i].Top;
            }
        }

        public static void UpdateSize(Control container)
        {
            if (controlsRecords.ContainsKey(container))
            {
                // Rows move first, so the height below is measured from the new positions.
                ControlsRecord.Update(controlsRecords[container]);
            }
            // Example: visible children at Top 10 with Height 20 and at Top 40 with Height 15 give
            // max(10+28, 40+23) = 63, using the padding of 8 from GetControlHeight.
            var height = GetMaxHeight(container);
            if (container.Height != height)
            {
                container.Height = height;
                // A container whose visible content measures zero is hidden. Visibility is only
                // touched when the height changes.
                container.Visible = height > 0;
                // When the container is the only content of a popup, the popup form is resized to
                // match.
                if (container.Parent is PopupContainerControl && container.Parent.Controls.Count == 1)
                {
                    var popupContainerControl = (PopupContainerControl) container.Parent;
                    popupContainerControl.SuspendLayout();
                    var isDataEventPublishStopped = DataEventPublisher.IsDataEventPublishStopped;
                    // Publishing is paused during the resize and the earlier flag is restored
                    // afterwards, so the resize raises no data events.
                    DataEventPublisher.IsDataEventPublishStopped = true;
                    var ownerEdit = popupContainerControl.OwnerEdit;
                    var popUpOpen = ownerEdit != null && ownerEdit.IsPopupOpen;
                    popupContainerControl.PopupContainerProperties.PopupFormSize = container.Size;
                    // If setting the size closed a popup that was open, it is shown again.
                    if (popUpOpen && !ownerEdit.IsPopupOpen)
                    {
                        ownerEdit.ShowPopup();
                    }
                    popupContainerControl.ResumeLayout();
                    DataEventPublisher.IsDataEventPublishStopped = isDataEventPublishStopped;
                }
            }
        }

        public static void UpdateContainerSizes(params Control[] containers)
        {
            foreach (var container in containers)
            {
                // Made visible before measuring, so UpdateSize decides visibility from content; if
                // the height is unchanged, the container stays visible.
                container.Visible = true;
                UpdateSize(container);
            }
        }

        public static bool IsTreeVisible(Control control)
        {
            // Checks the control and every ancestor. Tab pages with PageVisible false and hidden
            // dock panels count as hidden even when Visible is true.
            for (var parent = control; parent != null; parent = parent.Parent)
            {
                if (!parent.Visible)
                {
                    return false;
                }
                if (parent is XtraTabPage && !((XtraTabPage) parent).PageVisible)
                {
                    return false;
                }
                if (parent is DockPanel && ((DockPanel) parent).Visibility == DockVisibility.Hidden)
                {
                    return false;
                }
            }
            return true;
        }

        public static void RegisterParent(Component child, Component parent)
        {
            // Keeps a logical parent for components outside the control tree; a later call for the
            // same child replaces it.
            parents[child] = parent;
        }

        public static Component GetParent(Component child)
        {
            return parents.ContainsKey(child) ? parents[child] : null;
        }

        public static void AttractUserAttention(Control control, string message, bool showAlert)
        {
            if (showAlert)
            {
                SetFocus(control);
                // The control's top-left corner in its form's client coordinates, offset by 50 and
                // 75 to place the alert.
                var point = control.FindForm().PointToClient(control.PointToScreen(Point.Empty));
                alertPoint = new Point(point.X + 50, point.Y + 75);
                // The image is read by reflection from the resource property named Attention; the
                // as-cast gives null if it is not an Image.
                var image = typeof(Forms.Properties.Resources).GetProperty("Attention").GetValue(null, null) as Image;
                var alertControl = new AlertControl
                {
                    AutoFormDelay = 10,
                    AutoHeight = true,
                    ShowPinButton = false
                };
                // BeforeFormShow places the alert at the static alertPoint.
                alertControl.BeforeFormShow += alertControl_BeforeFormShow;
                var alertInfo = new AlertInfo(message, "", image);
                alertControl.Show(control.FindForm(), alertInfo);
            }
            else
            {
                MakeTreeVisible(control);
                SetFocus(control);
            }
        }

        public static void SetFocus(Control control)
        {
            Control next = null;
            // Picks the focusable child with the smallest Top. With equal tops, the later child in
            // Controls order wins because the test is >=.
            foreach (Control child in control.Controls)
            {
                if (child.CanFocus)
                {
                    if (next == null || next.Top >= child.Top)
                    {
                        next = child;
                    }
                }
            }
            if (next != null)
            {
                next.Focus();
                // Recurses into the chosen child, so focus ends on the topmost focusable control
                // at the deepest level. Example: children at Top 40 and 10 select the one at 10,
                // then its own topmost child.
                SetFocus(next);
            }
        }

        public static Control GetParentOfType(Control control, Type type)
        {
            var parent = control;
            // The control itself counts; returns null when neither it nor any ancestor is of the
            // type.
            while (parent != null && !type.IsInstanceOfType(parent))
            {
                parent = parent.Parent;
            }
            return parent;
        }

        private static void treeControl_Resize(object sender, EventArgs e)
        {
            var userControl = (UserControl)sender;
            foreach (var control in treeControls.Keys)
            {
                // Reruns container_Resize only for containers tied to this UserControl whose
                // scrollbar state changed. That adds or removes the 20-pixel allowance.
                if (ReferenceEquals(treeControls[control], userControl) && scrolling[control] != userControl.VerticalScroll.Visible)
                {
                    scrolling[control] = userControl.VerticalScroll.Visible;
                    container_Resize(control, e);
                }
            }
        }

        internal static void SetDirty(Control container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            // Only containers with rows from AdjustSizeToContents are queued, each once; others
            // are ignored.
            if (controlsRecords.ContainsKey(container) && !dirtyControls.Contains(container))
            {
                dirtyControls.Add(container);
            }
        }

        private static void DataEventPublisher_OnActionCompleted(object sender, PublishEventArgs e)
        {
            UpdateDirtyControls();
        }

        private static void container_Disposed(object sender, EventArgs e)
        {
            var container = (Control)sender;
            List<Control> list;
            // The offsets of its controls are removed first, while the lists that name those
            // controls still exist.
            if (rightAnchoredControls.TryGetValue(container, out list))
            {
                foreach (var control in list)
                {
                    rightOffset.Remove(control);
                }
            }
            if (bottomAnchoredControls.TryGetValue(container, out list))
            {
                foreach (var control in list)
                {
                    bottomOffset.Remove(control);
                }
            }
            rightAnchoredControls.Remove(container);
            bottomAnchoredControls.Remove(container);
            scrolling.Remove(container);
            treeControls.Remove(container);
        }

        private static void container_Resize(object sender, EventArgs e)
        {
            var container = (Control)sender;
            // This local shadows the static scrolling dictionary; its value is read live from the
            // tree control.
            var scrolling = false;
            if (treeControls.ContainsKey(container))
            {
                scrolling = ((UserControl)treeControls[container]).VerticalScroll.Visible;
            }
            foreach (var control in rightAnchoredControls[container])
            {
                var left = GetVisibleControlLeftValue(control, container);
                // Check boxes without text and color edits keep their width.
                if (control is CheckEdit && control.Text == string.Empty) continue;
                if (control is ColorEdit) continue;
                control.Width = container.Width - left - rightOffset[control];
                if (scrolling)
                {
                    // Allowance for the vertical scrollbar of the enclosing UserControl.
                    control.Width -= 20;
                }
            }
            foreach (var control in bottomAnchoredControls[container])
            {
                // The bottom gap is kept the same way: Height = container height - Top - stored
                // gap.
                control.Height = container.Height - control.Top - bottomOffset[control];
            }
        }

        private static int GetVisibleControlLeftValue(Control control, Control container)
        {
            var left = control.Left;
            // A hidden control takes the Left of the last visible control in the container's
            // right-anchored list. If none is visible, it keeps its own Left.
            if (!control.Visible)
            {
                var possible = rightAnchoredControls[container].Where(f => f.Visible);
                foreach (var preceding in possible.Reverse())
                {
                    left = preceding.Left;
                    break;
                }
            }
            return left;
        }

        private static void GetAllControls(Control control, List<Control> controls)
        {
            foreach (Control c in control.Controls)
            {
                controls.Add(c);
                GetAllControls(c, controls);
            }
        }

        private static int CompareControlsByTop(Control x, Control y)
        {
            return x.Top.CompareTo(y.Top);
        }

        private static bool ContainsVisibleControl(Control container)
        {
            return container.Controls.Cast<Control>().Any(IsControlVisible);
        }

        private static bool IsControlVisible(Control control)
        {
            // Panels, group controls and user controls count as visible only if some child does,
            // whatever their own Visible; an empty one counts as hidden.
            if (control is Panel || control is GroupControl || control is UserControl)
            {
                return ContainsVisibleControl(control);
            }
            if (visibleControls.ContainsKey(control))
            {
                return visibleControls[control];
            }
            return control.Visible;
        }

        private static int GetControlHeight(Control control)
        {
            // Adds 8 pixels of spacing below each control, except for fixed Fill heights, which
            // are used as stored.
            return controlHeights.ContainsKey(control) ? controlHeights[control] : control.Height + 8;
        }

        private static int GetMaxHeight(Control container)
        {
            // Stays 0 when no child is visible.
            var height = 0;
            foreach (Control c in container.Controls)
            {
                if (IsControlVisible(c))
                {
                    height = Math.Max(height, c.Top + GetControlHeight(c));
                }
            }
            return height;
        }

        private static void alertControl_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            e.Location = alertPoint;
            // Shows the alert form at full opacity.
            e.AlertForm.OpacityLevel = 1;
        }
    }

    /// <summary>
    /// One row of vertically overlapping controls and the vertical span they cover.
    /// </summary>
    public class ControlsRecord
    {
        private readonly List<Control> controls = new List<Control>();
        /// <summary>
        /// Each control's Top at the time it was added. AdjustTop always subtracts from these
        /// values, so repeated updates never accumulate.
        /// </summary>
        private readonly Dictionary<Control, int> offsets = new Dictionary<Control, int>();

        public ControlsRecord()
        {
            Top = 0;
            Bottom = 0;
        }

        /// <summary>
        /// Once AdjustSizeToContents has stretched Bottom, this includes the gap down to the next
        /// row.
        /// </summary>
        public int Height
        {
            get
            {
                return Bottom - Top;
            }
        }

        public bool IsVisible
        {
            get
            {
                // True if any control is visible by FormsSupport.IsVisible, which prefers recorded
                // intent; an empty row counts as hidden.
                foreach (var control in controls)
                {
                    if (FormsSupport.IsVisible(control))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public int Top { get; set; }

        public int Bottom { get; set; }

        public bool OverlapsControl(Control control)
        {
            var top = control.Top;
            var bottom = top + control.Height;
            foreach (var controlInList in controls)
            {
                var top2 = controlInList.Top;
                var bottom2 = top2 + controlInList.Height;
                // Both ends are inclusive, so controls that only touch edges share a row.
                if ((top >= top2 && top <= bottom2) || (bottom >= top2 && bottom <= bottom2))
                {
                    return true;
                }
            }
            return false;
        }

        public void AddControl(Control control)
        {
            // The first control sets the span; later ones widen it.
            if (controls.Count == 0)
            {
                Top = control.Top;
                Bottom = control.Top + control.Height;
            }
            else
            {
                Top = Math.Min(control.Top, Top);
                Bottom = Math.Max(control.Top + control.Height, Bottom);
            }
            controls.Add(control);
            offsets[control] = control.Top;
        }

        public static void Update(List<ControlsRecord> records)
        {
            var skipped = 0;
            foreach (var record in records)
            {
                // Example: rows A (Top 0, Height 30), B (original Top 30) and C (original Top 60).
                // With A hidden, B moves to 0 and C to 30. Hidden rows are not moved.
                if (record.IsVisible)
                {
                    record.AdjustTop(skipped);
                }
                else
                {
                    skipped += record.Height;
                }
            }
        }

        private void AdjustTop(int skipped)
        {
            foreach (var control in controls)
            {
                var top = offsets[control] - skipped;
                if (control.Top != top)
                {
                    control.Top = top;
                }
            }
        }
    }
}
