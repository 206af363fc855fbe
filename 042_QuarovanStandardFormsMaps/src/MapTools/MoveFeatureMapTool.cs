/*
 * Lets the user drag the selected point feature of a registered layer to a new position. A left
 * mouse-down within hit tolerance of the feature arms the tool and stores the layer's snap rule;
 * the drag begins once the mouse is more than five pixels from the press, and from then each move
 * redraws a marker at the snapped cursor position. On mouse-up the snapped world coordinate is
 * written into the point object held in the feature's "Tag" column as one undo action, and
 * selection listeners are notified. IsActive is cleared on every mouse-up.
 */
using System;
using System.Drawing;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using Quarovan.Standard.EventPublisher;
using Quarovan.Geographic;
using Quarovan.Mathematics;
using Point = System.Drawing.Point;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    public class MoveFeatureMapTool : BaseMapTool
    {
        /// <summary>
        /// Half the marker size in pixels, and also the drag threshold.
        /// </summary>
        private const int RadiusDrawingCircle = 5;
        private Rectangle movingPointRectangle;
        /// <summary>
        /// Snap rule of the layer being dragged, captured at mouse-down and cleared after the drop.
        /// </summary>
        private Func<IGeographicPoint, IGeographic> snapRule;
        private Point startPoint;

        public override void MapControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left &&
                SelectedLayer != null &&
                RegisteredLayers.ContainsKey(SelectedLayer) &&
                SelectedFeature != null &&
                IsSelectedFeatureGeographicPointAndInHitArea(SelectedFeature, e.X, e.Y))
            {
                // Reaching here needs a left click, a registered selected layer and a hit on the
                // selected feature.
                snapRule = RegisteredLayers[SelectedLayer].SnapRule;
                IsActive = true;
                // Stays false until the mouse leaves the dead zone, so a plain click never moves
                // the point.
                IsMoving = false;

                startPoint = e.Location;
            }

            base.MapControl_MouseDown(sender, e);
        }

        public override void MapControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && IsActive)
            {
                if (IsMoving == false)
                {
                    // Only a distance above five pixels from the press starts the drag; exactly
                    // five does not.
                    if (Quarovan.Mathematics.Routines2D.Compute2DDistance(startPoint.X, startPoint.Y, e.Location.X, e.Location.Y) > RadiusDrawingCircle)
                    {
                        IsMoving = true;
                    }
                }

                if (IsMoving)
                {
                    var point = GetSnapPointMouse(e.Location, snapRule);

                    // A 10 by 10 pixel square centered on the snapped point; a center of (200,150)
                    // gives left 195 and top 145.
                    movingPointRectangle = new Rectangle(point.X - RadiusDrawingCircle, point.Y - RadiusDrawingCircle,
                        RadiusDrawingCircle * 2, RadiusDrawingCircle * 2);

                    // Forces a repaint so MapControl_Paint draws the marker at the new position.
                    MapControl.Invalidate();
                }
            }

            base.MapControl_MouseMove(sender, e);
        }

        public override void MapControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (IsActive && IsMoving)
            {
                UndoRedoManager.Instance.BeginAction(true);

                // Uses the release position, snapped with the rule captured at mouse-down.
                var point = GetSnapPointCoordinates(e.Location, snapRule);

                SelectedFeature.DataRow.BeginEdit();

                // GeographicPoint tags are updated through SetCoordinate, other IGeographicPoint
                // tags get X and Y set directly, and other tag types are left unchanged.
                var geographicPoint = SelectedFeature.DataRow["Tag"] as GeographicPoint;
                if (geographicPoint != null)
                {
                    geographicPoint.SetCoordinate(point.X, point.Y);
                }
                else if (SelectedFeature.DataRow["Tag"] is IGeographicPoint)
                {
                    var cp = (IGeographicPoint)SelectedFeature.DataRow["Tag"];
                    cp.X = point.X;
                    cp.Y = point.Y;
                }

                SelectedFeature.DataRow.EndEdit();
                snapRule = null;
                UndoRedoManager.Instance.EndAction();

                DataEventPublisher.SelectionChanged(geographicPoint);

                IsMoving = false;
            }

            // Also ends a press that never turned into a drag.
            IsActive = false;
            base.MapControl_MouseUp(sender, e);
        }

        public override void MapControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (IsActive && IsMoving)
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // The marker uses the feature's point symbolizer when its category is a point
                // category, otherwise a black circle.
                var category = SelectedLayer != null && SelectedFeature != null ? SelectedLayer.GetCategory(SelectedFeature) : null;

                if (category is PointCategory)
                {
                    ((PointCategory)category).Symbolizer.Draw(e.Graphics, movingPointRectangle);
                }
                else
                {
                    var pen = new Pen(System.Drawing.Color.Black, 3.0f);
                    e.Graphics.DrawEllipse(pen, movingPointRectangle);
                }
            }

            base.MapControl_Paint(sender, e);
        }
    }
}
