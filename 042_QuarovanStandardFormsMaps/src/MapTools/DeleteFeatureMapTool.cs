/*
 * Provides a "Delete" context menu item that appears after a right mouse-up over the selected
 * point or line feature of a registered layer, and removes that feature when clicked. The click
 * removes the feature from the selected layer's feature set and, if the object stored in its "Tag"
 * column is in SelectedList, removes it from that list too with change notifications.
 * SelectedLayer, SelectedFeature and SelectedList must be set by the host for both steps.
 */
using System;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    public class DeleteFeatureMapTool : BaseMapTool, IContextMenuMapTool
    {
        public DeleteFeatureMapTool()
        {
            ToolStripMenuItem = new ToolStripMenuItem();
            ToolStripMenuItem.Text = "Delete";
            ToolStripMenuItem.Available = false;
            ToolStripMenuItem.Click += deleteMenuItem_Click;

            LocalizationSupport.Register(typeof (SelectFeatureMapTool), new object[] {ToolStripMenuItem});
        }

        public ToolStripMenuItem ToolStripMenuItem { get; }

        public void deleteMenuItem_Click(object sender, EventArgs e)
        {
            // Features are matched by reference to the selected one.
            foreach (var row in SelectedLayer.DataSet.Features)
            {
                if (row == SelectedFeature)
                {
                    // The tag is read before removal because it is needed afterwards.
                    var tag = row.DataRow["Tag"];
                    SelectedLayer.DataSet.Features.Remove(row);

                    // notify in case of GeographicPoint that is in list
                    if (SelectedList.Contains(tag))
                    {
                        DataEventPublisher.BeforeChange(SelectedList);
                        SelectedList.Remove(tag);
                        DataEventPublisher.DataListModified(SelectedList,
                            ListModifyAction.Remove, tag);
                    }
                    // Leaves the loop right after the removal so the modified feature collection
                    // is not enumerated further.
                    break;
                }
            }
        }

        public override void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right &&
                SelectedLayer != null &&
                RegisteredLayers.ContainsKey(SelectedLayer))
            {
                // Each right mouse-up on a registered selected layer decides visibility anew;
                // right clicks elsewhere leave it as it was.
                if (IsSelectedFeatureGeographicPointAndInHitArea(SelectedFeature, e.X, e.Y))
                {
                    MapControl.Cursor = Cursors.Arrow;
                    ToolStripMenuItem.Available = true;
                }
                else
                {
                    ToolStripMenuItem.Available = false;
                }
            }

            base.MapControl_MouseUp(sender, e);
        }
    }
}
