/*
 * Lets the user drag from a selected point feature to another map object and connect the two. A
 * press on the selected feature's hit area starts the drag and begins an undo-redo action. It only
 * starts if the feature's "Tag" column holds an IConnectable and the layer is registered and
 * enabled. Moves track a snapped target point, and release asks the connectable to connect to the
 * snapped object before ending the action. While active, paint draws a dotted line from the press
 * point to the target.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Quarovan.Geographic;
using Quarovan.Mathematics;
using Quarovan.Standard;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    public class ConnectFeaturesMapTool : BaseMapTool
    {
        /// <summary>
        /// Pixel distance the cursor must exceed from the press point before a press becomes a
        /// drag; a move from (0,0) to (6,8) is exactly 10 and still counts as a click.
        /// </summary>
        private const int RadiusMovingCircle = 10;

        private readonly Color lineConnectorColor = Color.Blue;
        private IConnectable connectionPoint;
        private Func<IGeographicPoint, IGeographic> snapRule;
        private Point sourcePoint;
        private Point targetPoint;

        public override IFeature SelectedFeature
        {
            get => base.SelectedFeature;
            set
            {
                base.SelectedFeature = value;
                if (SelectedFeature != null && SelectedFeature.ParentFeatureSet != null &&
                    SelectedFeature.ParentFeatureSet.GetColumn("Tag") != null)
                {
                    // Any Tag value that is not IConnectable leaves this null, which stops
                    // MouseDown from starting a connection.
                    connectionPoint = SelectedFeature.DataRow["Tag"] as IConnectable;
                }
                else
                {
                    connectionPoint = null;
                }
            }
        }

        public bool IsEnabled()
        {
            // A layer without an EnabledRule counts as enabled; MouseDown checks ContainsKey
            // before calling this, so the indexer finds the layer there.
            return
                RegisteredLayers[SelectedLayer].EnabledRule == null ||
                RegisteredLayers[SelectedLayer].EnabledRule();
        }

        public override void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && SelectedLayer != null && connectionPoint != null &&
                RegisteredLayers.ContainsKey(SelectedLayer) && IsEnabled() &&
                IsSelectedFeatureGeographicPointAndInHitArea(SelectedFeature, e.X, e.Y))
            {
                UndoRedoManager.Instance.BeginAction(true);
                // The snap rule is captured at press time and used for the whole drag, then
                // cleared on release.
                snapRule = RegisteredLayers[SelectedLayer].SnapRule;
                sourcePoint = e.Location;
                targetPoint = e.Location;

                IsActive = true;
                IsMoving = false;
            }

            base.MapControl_MouseDown(sender, e);
        }

        public override void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && IsActive)
            {
                if (!IsMoving)
                {
                    if (Routines2D.Compute2DDistance(sourcePoint.X, sourcePoint.Y, e.Location.X, e.Location.Y) >
                        RadiusMovingCircle)
                    {
                        IsMoving = true;
                    }
                }

                if (IsMoving)
                {
                    targetPoint = GetSnapPointMouse(e.Location, snapRule);
                    MapControl.Invalidate();
                }
            }

            base.MapControl_MouseMove(sender, e);
        }

        public override void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (IsActive && IsMoving)
            {
                var connectedFeature = GetSnapObject(e, snapRule);
                connectionPoint.TryToConnectToObject(connectedFeature);
                snapRule = null;
                UndoRedoManager.Instance.EndAction();
                MapControl.Invalidate();
            }
            else if (IsActive)
            {
                snapRule = null;
                UndoRedoManager.Instance.EndAction();
            }

            // Reset on every release, including ones that never activated the tool.
            IsActive = false;
            IsMoving = false;

            base.MapControl_MouseUp(sender, e);
        }

        public override void MapControl_Paint(object sender, PaintEventArgs e)
        {
            // Before any drag both points equal the press location, so the drawn line has zero
            // length.
            if (IsActive)
            {
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                var gp = new GraphicsPath();
                gp.AddLine(sourcePoint, targetPoint);
                var pen = new Pen(lineConnectorColor, 3.0f);
                pen.DashStyle = DashStyle.Dot;
                e.Graphics.DrawPath(pen, gp);
                gp.Dispose();
            }

            base.MapControl_Paint(sender, e);
        }
    }
}
