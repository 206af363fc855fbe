/*
 * Lets the user pick map features in four ways: a plain click, a Shift or Ctrl click, a dragged
 * rectangle, or an item in a right-click submenu. Each result is reported through
 * DataEventPublisher.SelectionChanged, using the "Tag" column of the feature's data row. MouseDown
 * first tries a click selection. If that handled nothing and a modifier is held, or the tool was
 * already active, it starts a drag by recording the start point and clearing waitForStartSelect.
 * MouseMove and Paint then follow the pointer and draw the rectangle, and MouseUp ends the drag
 * and selects every feature inside it. SelectedObjects keeps the Tag values between calls, so
 * modifier clicks and drags extend or trim the previous selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using PolygonLayer = DotSpatial.Symbology.PolygonLayer;
using FeatureType = DotSpatial.Topology.FeatureType;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    /// <summary>
    /// Map tool for selecting features on a map. It supports single feature select and (multiple) features select by 
    /// dragging a rectangle and opening a context menu for clicking on (overlapping) features.
    /// </summary>
    public class SelectFeatureMapTool : BaseMapTool, IContextMenuMapTool
    {
        /// <summary>
        /// Creates a new instance of SelectFeatureMapTool.
        /// </summary>
        public SelectFeatureMapTool()
        {
            ToolStripMenuItem = new ToolStripMenuItem();
            ToolStripMenuItem.Text = "Select";
            // The item stays hidden until a right-click finds at least one feature under the
            // cursor.
            ToolStripMenuItem.Available = false;
            LocalizationSupport.Register(typeof (SelectFeatureMapTool), new object[] {ToolStripMenuItem});
        }

        /// <summary>
        /// Gets or sets the selected objects.
        /// </summary>
        /// <value>
        /// The selected objects.
        /// </value>
        public List<object> SelectedObjects
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the tool strip menu item that represents a select command.
        /// </summary>
        public ToolStripMenuItem ToolStripMenuItem { get; }

        public override void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Entries left over from the previous right-click are dropped on every press.
            ToolStripMenuItem.DropDownItems.Clear();

            bool actionHandled = false;

            // The list is created here on first use, so the click handlers below can call Contains
            // and Add without a null check.
            if (SelectedObjects == null)
            {
                SelectedObjects = new List<object>();
            }

            bool pressedShiftKey = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            bool pressedCtrlKey = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            
            // A plain click on the feature already held in SelectedFeature only publishes that
            // feature's Tag again; SelectedObjects is left as it is. A row that has been detached
            // from its table is skipped, and the press then counts as unhandled.
            if (IsSelectedFeatureGeographicPointAndInHitArea(SelectedFeature, e.X, e.Y) && !pressedShiftKey && !pressedCtrlKey)
            {
                if (SelectedFeature.DataRow.RowState != DataRowState.Detached)
                {
                    DataEventPublisher.SelectionChanged(SelectedFeature.DataRow["Tag"]);
                    actionHandled = true;
                }
            }
            else
            {
                actionHandled = HandleSingleClickSelection(e, pressedCtrlKey, pressedShiftKey);
            }
            
            // The | operator binds tighter than &&, so this reads !actionHandled && (IsActive ||
            // Shift || Ctrl). A click that selected something never starts a drag. On empty ground
            // a drag starts only with Shift or Ctrl held, or when IsActive was already true; for
            // example, a Shift-press on an empty spot gives false for actionHandled and true for
            // Shift, so IsActive becomes true.
            IsActive = !actionHandled && IsActive | pressedShiftKey | pressedCtrlKey;

            if (IsActive)
            {
                // Both corners start at the press point, so the first rectangle painted has zero
                // size.
                selectBeginPoint = e.Location;
                selectPoint = e.Location;
                waitForStartSelect = false;
                MapControl.Cursor = Cursors.Arrow;
            }
        }

        public override void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Nothing is tracked or redrawn unless a drag is in progress; otherwise the move goes
            // straight to the base handler.
            if (!waitForStartSelect)
            {
                selectPoint = e.Location;
                MapControl.Invalidate();
            }
            
            base.MapControl_MouseMove(sender, e);
        }
        
        public override void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            // if selected features, show them.
            if (e.Button == MouseButtons.Right)
            {
                // A right-click builds the submenu from the features under the cursor, whether or
                // not a drag is in progress.
                var selectableFeaturesAtMouse = GetSelectableFeaturesAtMouse(e.X, e.Y);
                SetContextMenu(selectableFeaturesAtMouse);
            }

            if (IsActive)
            {
                bool pressedShiftKey = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
                bool pressedCtrlKey = (Control.ModifierKeys & Keys.Control) == Keys.Control;
                // The drag flag is reset before the selection runs. The Invalidate inside
                // HandleDragRectangleSelection then repaints the map without the rectangle.
                waitForStartSelect = true;
                IsActive = false;
                HandleDragRectangleSelection(e, pressedShiftKey, pressedCtrlKey);
                MapControl.Cursor = Cursors.Hand;
            }
        }

        public override void MapControl_Paint(object sender, PaintEventArgs e)
        {
            if (!waitForStartSelect)
            {
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                // Min and Abs normalise the corners so that dragging in any direction gives a
                // positive size. For example, a start of (200,150) and a current point of
                // (120,180) give Rectangle(120,150,80,30).
                var selectRectangle = new Rectangle(
                    System.Math.Min(selectBeginPoint.X, selectPoint.X), 
                    Math.Min(selectBeginPoint.Y, selectPoint.Y),
                    Math.Abs(selectBeginPoint.X - selectPoint.X),
                    Math.Abs(selectBeginPoint.Y - selectPoint.Y));

                var path = new GraphicsPath();
                path.AddRectangle(selectRectangle);

                e.Graphics.DrawPath(new Pen(Color.Teal, 1), path);
                // An alpha of 25 out of 255 gives a faint fill, so the features under the
                // rectangle stay visible.
                e.Graphics.FillPath(new SolidBrush(Color.FromArgb(25, Color.Teal)), path);

                path.Dispose();
            }

            base.MapControl_Paint(sender, e);
        }

        private List<IFeature> GetSelectableFeaturesinRectangle(Point point1, Point point2)
        {
            
            var selectableFeaturesinRectangle = new List<IFeature>();

            // peek through active layers and select features
            var topLeftCoordinate = MapControl.PixelToProj(point1);
            var bottomRightCoordinate = MapControl.PixelToProj(point2);
            var selectionExtent = new Extent();

            // Building the extent from both corners in turn means it does not matter which way the
            // user dragged.
            selectionExtent.ExpandToInclude(topLeftCoordinate.X,topLeftCoordinate.Y);
            selectionExtent.ExpandToInclude(bottomRightCoordinate.X,bottomRightCoordinate.Y);

            foreach (var layer in GetVisibleFeatureLayers())
            {
                if (layer.SelectionEnabled)
                {
                    // Distinct removes repeated hits within one layer's result; the same feature
                    // can still be added once per layer.
                    selectableFeaturesinRectangle.AddRange(layer.DataSet.Select(selectionExtent).Distinct());
                }
            }

            return selectableFeaturesinRectangle;
        }

        /// <summary>
        /// Converts a pixel offset around (x,y) to a strict <see cref="Extent"/> in map coordinates.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <returns>The new <see cref="Extent"/> that is used for selecting.</returns>
        private Extent GetStrictExtent(int x, int y)
        {
            int margin = StrictMargin;
            return GetExtent(x, y, margin);
        }

        private Extent GetTolerantExtent(int x, int y)
        {
            int margin = TolerantMargin;
            return GetExtent(x, y, margin);
        }

        private Extent GetExtent(int x, int y, int margin)
        {
            // The square is centred on the cursor with a side of twice the margin. For example, a
            // click at (100,50) with the tolerant margin of 4 gives pixels 96 to 104 by 46 to 54,
            // while the strict margin of 1 gives 99 to 101 by 49 to 51.
            var selectRectangle = new Rectangle(x - margin, y - margin, 2 * margin, 2 * margin);
            Extent selectionExtent = MapControl.PixelToProj(selectRectangle);
            return selectionExtent;
        }

        private List<IFeature> GetSelectableFeaturesAtMouse(int mouseX, int mouseY)
        {
            // Area selection stricly the same size as the target point.
            Extent strictSelectionExtent = GetStrictExtent(mouseX, mouseY);
            // Point selection with some margin for error.
            Extent tolerantSelectionExtent = GetTolerantExtent(mouseX, mouseY);

            var selectableFeaturesAtMouse = new List<IFeature>();
            foreach (var layer in GetVisibleFeatureLayers())
            {
                if (layer.SelectionEnabled)
                {
                    // Polygons cover area, so only a near-exact hit selects them, while points and
                    // lines get the wider square to make them easier to hit.
                    var selectionExtent = layer is PolygonLayer ? strictSelectionExtent : tolerantSelectionExtent;
                    selectableFeaturesAtMouse.AddRange(layer.DataSet.Select(selectionExtent).Distinct());
                }
            }

            return selectableFeaturesAtMouse;
        }

        private List<IFeature> GetFeaturesAtMouse(int mouseX, int mouseY)
        {
            // Point selection with some margin for error.
            var selectRectangle = new Rectangle(mouseX - 4, mouseY - 4, 8, 8);
            // Area selection stricly the same size as the target point.
            var strictSelectRectangle = new Rectangle(mouseX - 1, mouseY - 1, 2, 2);

            Extent selectionExtent = MapControl.PixelToProj(selectRectangle);
            Extent strictSelectionExtent = MapControl.PixelToProj(strictSelectRectangle);
            var selectableFeaturesAtMouse = new List<IFeature>();
            foreach (var layer in GetVisibleFeatureLayers())
            {
                var selectExtent = layer is PolygonLayer ? strictSelectionExtent : selectionExtent;
                selectableFeaturesAtMouse.AddRange(layer.DataSet.Select(selectExtent));
            }

            return selectableFeaturesAtMouse;
        }

        private IList<IFeatureLayer> GetVisibleFeatureLayers()
        {
            var visibleFeatureLayers = new List<IFeatureLayer>();
            // The loop walks the layers from the last index to the first, so features of later
            // layers come first in every result list. Only layers in RegisteredLayers that are
            // visible are kept.
            for (var idx = MapControl.Layers.Count - 1; idx >= 0; idx--)
            {
                var layer = MapControl.Layers[idx] as IFeatureLayer;
                if (layer != null 
                    && RegisteredLayers.ContainsKey(layer) 
                    && layer.IsVisible)
                {
                    visibleFeatureLayers.Add(layer);
                }
            }

            return visibleFeatureLayers;
        }

        private void SetContextMenu(List<IFeature> hoveredFeatures)
        {
            ToolStripMenuItem.DropDownItems.Clear();
            foreach (var f in hoveredFeatures)
            {
                var childMenuItem = new ToolStripMenuItem();
                // The menu text, tooltip and Tag all come from the "Tag" column, and a click
                // publishes that Tag. Overlapping features from several layers each get their own
                // entry.
                childMenuItem.Text = f.DataRow["Tag"].ToString();
                childMenuItem.ToolTipText = LocalizationManager.GetTranslatedText(typeof(SelectFeatureMapTool),"Select") + " " + f.DataRow["Tag"];
                childMenuItem.Checked = false;
                childMenuItem.Tag = f.DataRow["Tag"];
                childMenuItem.Click += menuItem_Click;
                ToolStripMenuItem.DropDownItems.Add(childMenuItem);
            }
            // The parent item is shown only when at least one feature was found.
            ToolStripMenuItem.Available = hoveredFeatures.Count > 0;
        }

        private void menuItem_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                DataEventPublisher.SelectionChanged(((ToolStripMenuItem)sender).Tag);
            }
        }

        private bool HandleSingleClickSelection(MouseEventArgs e, bool pressedCtrlKey, bool pressedShiftKey)
        {
            bool actionHandled = false;

            IFeature selectedFeature = null;

            var hoveredFeatures = GetSelectableFeaturesAtMouse(e.X, e.Y);
            // The click counts as handled whenever something selectable lies under the cursor,
            // even if the Shift or Ctrl search below then finds no feature to pick.
            actionHandled = hoveredFeatures.Count > 0;
            if (actionHandled)
            {
                // if an item has been selected already, then try select that one and toggle selection, even if a larger feature is present.
                if (pressedCtrlKey)
                {
                    // With Ctrl held, the first hovered feature that is already selected is
                    // preferred, so it can be toggled off even when other features overlap it.
                    foreach (var feature in hoveredFeatures)
                    {
                        if (SelectedObjects.Contains(feature.DataRow["Tag"]))
                        {
                            selectedFeature = feature;
                            break;
                        }
                    }
                }
                else if (pressedShiftKey)
                {
                    // With Shift held, the first hovered feature that is not yet selected is
                    // preferred, so repeated Shift-clicks on a stack of features add them one by
                    // one.
                    foreach (IFeature feature in hoveredFeatures)
                    {
                        if (!SelectedObjects.Contains(feature.DataRow["Tag"]))
                        {
                            selectedFeature = feature;
                            break;
                        }
                    }
                }

                // check if not selected through ctrlkey or shiftkey, then try to select the highest priority feature.
                // the highest priority: points, lines, polygons
                if (selectedFeature == null)
                {
                    // Points win over anything else. A line replaces the current pick only when
                    // that pick is neither a point nor a line. Between features of the same kind
                    // the earlier one in the list wins. For example, a polygon, then a line, then
                    // a point ends with the point.
                    foreach (IFeature feature in hoveredFeatures)
                    {
                        if (selectedFeature == null)
                        {
                            selectedFeature = feature;
                        }
                        else if (feature.BasicGeometry.FeatureType == FeatureType.Point && selectedFeature.BasicGeometry.FeatureType != FeatureType.Point)
                        {
                            selectedFeature = feature;
                        }
                        else if (feature.BasicGeometry.FeatureType == FeatureType.Line && selectedFeature.BasicGeometry.FeatureType != FeatureType.Line && selectedFeature.BasicGeometry.FeatureType != FeatureType.Point)
                        {
                            selectedFeature = feature;
                        }
                    }
                }
            }

            // handle single item select or multiple items select
            if (selectedFeature != null)
            {
                object selectedItem = selectedFeature.DataRow["Tag"];
                if (pressedShiftKey | pressedCtrlKey)
                {
                    // A Ctrl-click on a selected item removes it and publishes the first remaining
                    // item instead, or null once the list is empty. Shift never removes; both
                    // modifiers only add items that are missing, so no Tag appears twice.
                    if (pressedCtrlKey && SelectedObjects.Contains(selectedItem))
                    {
                        SelectedObjects.Remove(selectedItem);
                        // Show the next element as selection after deleting the item from the selection.
                        selectedItem = SelectedObjects.FirstOrDefault();
                    }
                    else if (!SelectedObjects.Contains(selectedItem))
                    {
                        SelectedObjects.Add(selectedItem);
                    }
                }
                else
                {
                    // A plain click replaces the list with the clicked item, so the next
                    // Shift or Ctrl click builds on it.
                    SelectedObjects.Clear();
                    SelectedObjects.Add(selectedItem);
                }
                
                // Two or more selected items are published together with the whole list; a single
                // item is published alone.
                if (SelectedObjects != null && SelectedObjects.Count > 1)
                {
                    var multipleSelect = new SelectionEventArgs { Objects = SelectedObjects.ToArray() };
                    DataEventPublisher.SelectionChanged(selectedItem, multipleSelect);
                }
                else
                {
                    DataEventPublisher.SelectionChanged(selectedItem);
                }
            }
            return actionHandled;
        }

        private bool HandleDragRectangleSelection(MouseEventArgs e, bool pressedShiftKey, bool pressedCtrlKey)
        {
            bool actionHandled = false;

            // Handle multi-select
            //  fetch selection focus point
            this.selectPoint = e.Location;

            var hoveredFeatures = GetSelectableFeaturesinRectangle(selectBeginPoint, selectPoint);

            // Without a modifier the drag starts a fresh list. Shift only adds items, and Ctrl
            // toggles every item inside the rectangle.
            if (SelectedObjects == null || !(pressedShiftKey || pressedCtrlKey))
            {
                SelectedObjects = new List<object>();
            }

            foreach (var selectableFeature in hoveredFeatures)
            {
                // Detached rows and rows with a null Tag are ignored and do not count as handled.
                if (selectableFeature.DataRow.RowState != DataRowState.Detached)
                {
                    object selectedItem = selectableFeature.DataRow["Tag"];

                    // if an item has been selected already, then try select that one and toggle selection, even if a larger feature is present.
                    if (selectedItem != null)
                    {
                        if (pressedCtrlKey && SelectedObjects.Contains(selectedItem))
                        {
                            SelectedObjects.Remove(selectedItem);
                        }
                        else if (!SelectedObjects.Contains(selectedItem))
                        {
                            SelectedObjects.Add(selectedItem);
                        }

                        actionHandled = true;
                    }
                }
            }

            MapControl.Invalidate();

            object firstSelectedItem = SelectedObjects.FirstOrDefault();
            var multipleSelect = new SelectionEventArgs { Objects = SelectedObjects.ToArray() };
            // The event fires even when nothing was hit. The first item is then null and the array
            // is empty, which reports a cleared selection after a drag without modifiers.
            DataEventPublisher.SelectionChanged(firstSelectedItem, multipleSelect);
            return actionHandled;
        }

        /// <summary>
        /// Default pixel select area (4 = area of [8,8] around cursor).
        /// </summary>
        const int TolerantMargin = 4;
        /// <summary>
        /// Selection margin in pixels for good clicks on polygons.
        /// </summary>
        const int StrictMargin = 1;
        private Point selectBeginPoint;
        private Point selectPoint;
        /// <summary>
        /// True while no drag is running; MouseDown clears it when a drag starts, and MouseUp sets
        /// it again when the drag ends.
        /// </summary>
        private bool waitForStartSelect = true;
    }
}
