/*
 * Offers a right-click "Add" context menu item whose drop-down lists each registered feature layer
 * that is currently in the map and visible; choosing one creates a new item at the clicked spot in
 * that layer's bound data list. The right mouse-down records the pixel location and rebuilds the
 * drop-down, so the later menu click reads that stored location and the layer kept in the item's
 * Tag. The location is snapped with the layer's registered snap rule, then a point item is
 * created, given the coordinate and added to the list inside one undo action, with change
 * notifications around the add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using Quarovan.Geographic;
using Point = System.Drawing.Point;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    public class AddFeatureMapTool : BaseMapTool, IContextMenuMapTool
    {
        /// <summary>
        /// Layer chosen by the last drop-down click; set only in menuItem_Click.
        /// </summary>
        private IFeatureLayer activeLayer;
        /// <summary>
        /// Pixel position of the last right mouse-down; menuItem_Click converts it to map
        /// coordinates, so it must be set before the menu is shown.
        /// </summary>
        private Point location;

        public AddFeatureMapTool()
        {
            ToolStripMenuItem = new ToolStripMenuItem();
            ToolStripMenuItem.Text = "Add";
            // Hidden until SetContextMenu finds at least one eligible layer.
            ToolStripMenuItem.Available = false;

            LocalizationSupport.Register(typeof (AddFeatureMapTool), new object[] {ToolStripMenuItem});
        }

        public ToolStripMenuItem ToolStripMenuItem { get; }

        public override void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                location = e.Location;
                // Rebuilds the drop-down on every right click so it reflects each layer's current
                // visibility and presence in the map.
                SetContextMenu(RegisteredLayers.Keys.ToList());
            }

            base.MapControl_MouseDown(sender, e);
        }

        private static void AddFeatureAtMousePoint(IFeatureLayer featureLayer,
            Coordinate coordinate)
        {
            // Only point layers that expose a data source list are handled; for any other layer
            // the click does nothing.
            if (featureLayer.DataSet.FeatureType == FeatureType.Point &&
                featureLayer is ISelectableLayer)
            {
                // Everything up to EndAction forms one undo step.
                UndoRedoManager.Instance.BeginAction(true);

                var sourceList = ((ISelectableLayer)featureLayer).DataSource;
                // Takes the item type from the list's first generic argument, so a List<T> yields
                // T; it is used only when the list cannot create items itself.
                var itemType = sourceList.GetType().GetGenericArguments()[0];

                var newItem = CreateObjectAtCoordinate(coordinate.X, coordinate.Y,
                    itemType, sourceList as ICreatingList);

                // BeforeChange is raised before the add and DataListModified after it, carrying
                // the new item, so listeners see the change in order.
                DataEventPublisher.BeforeChange(sourceList);
                sourceList.Add(newItem);
                DataEventPublisher.DataListModified(sourceList,
                    ListModifyAction.Add, newItem);

                UndoRedoManager.Instance.EndAction();
            }
        }

        private static object CreateObjectAtCoordinate(double x, double y, Type itemType,
            ICreatingList creator = null)
        {
            // Prefers the list's own factory; otherwise calls the type's parameterless
            // constructor.
            var newItem = creator != null ? creator.Create() : Activator.CreateInstance(itemType);

            // GeographicPoint is checked first and set through SetCoordinate; other
            // IGeographicPoint implementations get X and Y assigned one by one; items of any other
            // type are returned without a position.
            var point = newItem as GeographicPoint;
            if (point != null)
            {
                point.SetCoordinate(x, y);
            }
            else
            {
                var geographicPoint = newItem as IGeographicPoint;
                if (geographicPoint != null)
                {
                    geographicPoint.X = x;
                    geographicPoint.Y = y;
                }
            }

            return newItem;
        }

        private void SetContextMenu(List<IFeatureLayer> layers)
        {
            ToolStripMenuItem.DropDownItems.Clear();
            foreach (var layer in layers)
            {
                // Layers that are registered but not in the map, or hidden, get no entry.
                if (MapControl.Layers.Contains((IMapLayer)layer) && layer.IsVisible)
                {
                    var tsmenuitem = new ToolStripMenuItem();
                    tsmenuitem.Text = layer.LegendText;
                    // The tooltip is the translated text for "Add", a space, then the layer's
                    // legend text.
                    tsmenuitem.ToolTipText = LocalizationManager.GetTranslatedText(typeof(AddFeatureMapTool),
                        "Add") + " " + layer.LegendText;
                    tsmenuitem.Checked = false;
                    // The Tag carries the layer to menuItem_Click.
                    tsmenuitem.Tag = layer;
                    tsmenuitem.Click += menuItem_Click;
                    ToolStripMenuItem.DropDownItems.Add(tsmenuitem);
                }
            }

            // With no eligible layer, the "Add" item stays hidden.
            ToolStripMenuItem.Available = ToolStripMenuItem.DropDownItems.Count > 0;
        }

        private void menuItem_Click(object sender, System.EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                activeLayer = ((ToolStripMenuItem)sender).Tag as IFeatureLayer;

                // The dictionary indexer throws if the tagged layer is no longer registered; a
                // null snap rule leaves the point unsnapped.
                var snapRule = RegisteredLayers[activeLayer].SnapRule;
                // Converts the pixel stored at mouse-down, not the current cursor position.
                var geographicPoint = GetSnapPointCoordinates(location, snapRule);

                AddFeatureAtMousePoint(activeLayer, geographicPoint);
            }
        }
    }
}
