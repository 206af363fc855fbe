/*
 * Zooms the map to a rectangle dragged with the mouse while the tool is active. Mouse-down stores
 * the start pixel, moves update the opposite corner and repaint a translucent teal rectangle, and
 * mouse-up sets the view extent and then deactivates the tool. Dragging left to right zooms in to
 * the dragged box, while dragging right to left zooms out around the box's center; drags of ten
 * pixels or less on both axes change nothing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Topology;
using Point = System.Drawing.Point;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    public class RectangleZoomMapTool : BaseMapTool
    {
        private Point zoomBeginPoint;
        private Point zoomPoint;
        /// <summary>
        /// True while no drag is in progress; mouse-move, mouse-up and paint act only when it is
        /// false.
        /// </summary>
        private bool waitForStartZoom = true;

        public override void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Only an active tool starts a drag, and after a drop the tool must be activated
            // again.
            if (IsActive)
            {
                zoomBeginPoint = e.Location;
                zoomPoint = e.Location;
                waitForStartZoom = false;
            }

            base.MapControl_MouseDown(sender, e);
        }

        public override void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (waitForStartZoom == false)
            {
                zoomPoint = e.Location;
                MapControl.Invalidate();
            }

            base.MapControl_MouseMove(sender, e);
        }

        public override void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (waitForStartZoom == false)
            {
                var zoomBeginProj = MapControl.PixelToProj(zoomBeginPoint);
                var zoomPointProj = MapControl.PixelToProj(e.Location);

                // Direction is decided by x only; vertical direction does not matter.
                bool xMirroring = e.Location.X < zoomBeginPoint.X;

                int dX = System.Math.Abs(e.Location.X - zoomBeginPoint.X);
                int dY = System.Math.Abs(e.Location.Y - zoomBeginPoint.Y);

                // A drag of 8 by 12 pixels passes, 8 by 9 does not.
                if (dX > 10 || dY > 10)
                {
                    if (xMirroring)
                    {
                        // Ratio of control size to box size, taking the smaller axis: an 800 by
                        // 600 control and a 200 by 100 box give min(4, 6) = 4.
                        double scale = System.Math.Min((double)MapControl.Width / (double)dX, (double)MapControl.Height / (double)dY);

                        var centerProj = new Coordinate((zoomBeginProj.X + zoomPointProj.X) / 2.0,
                            (zoomBeginProj.Y + zoomPointProj.Y) / 2.0);

                        var leftTopProj = MapControl.PixelToProj(new Point(0, 0));
                        var rightBottomProj = MapControl.PixelToProj(new Point(MapControl.Width, MapControl.Height));

                        // Multiplies the current view size by that ratio, so in the example the
                        // new view is four times wider and taller, centered on the box.
                        var halfWidth = scale * System.Math.Abs(leftTopProj.X - rightBottomProj.X) / 2.0;
                        var halfHeight = scale * System.Math.Abs(leftTopProj.Y - rightBottomProj.Y) / 2.0;

                        var extent = new Extent(centerProj.X - halfWidth,
                            centerProj.Y - halfHeight,
                            centerProj.X + halfWidth,
                            centerProj.Y + halfHeight);

                        MapControl.ViewExtents = extent;
                    }
                    else
                    {
                        // Min and max order the corners, so any vertical drag direction still
                        // yields a valid extent.
                        var extent = new Extent(
                            System.Math.Min(zoomBeginProj.X, zoomPointProj.X), System.Math.Min(zoomBeginProj.Y, zoomPointProj.Y),
                            System.Math.Max(zoomBeginProj.X, zoomPointProj.X), System.Math.Max(zoomBeginProj.Y, zoomPointProj.Y));
                        MapControl.ViewExtents = extent;
                    }
                }

                // The reset also runs when the drag was too small, ending the drag and
                // deactivating the tool.
                zoomBeginPoint = e.Location;
                zoomPoint = e.Location;
                waitForStartZoom = true;
                IsActive = false;
            }
            base.MapControl_MouseUp(sender, e);
        }

        public override void MapControl_Paint(object sender, PaintEventArgs e)
        {
            if (waitForStartZoom == false)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Builds the rectangle from the two corners whatever the drag direction.
                var rect = new Rectangle(System.Math.Min(zoomBeginPoint.X, zoomPoint.X), System.Math.Min(zoomBeginPoint.Y, zoomPoint.Y),
                    System.Math.Abs(zoomBeginPoint.X - zoomPoint.X), System.Math.Abs(zoomBeginPoint.Y - zoomPoint.Y));
                var p = new GraphicsPath();
                p.AddRectangle(rect);
                e.Graphics.DrawPath(new Pen(Color.Teal, 1f), p);
                // Alpha 25 of 255 gives a mostly transparent fill.
                e.Graphics.FillPath(new SolidBrush(Color.FromArgb(25, Color.Teal)), p);
                p.Dispose();
            }

            base.MapControl_Paint(sender, e);
        }
    }
}
