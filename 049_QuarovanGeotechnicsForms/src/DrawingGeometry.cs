/*
 * Draws the left, right and bottom limits of a GeometryData as screen lines with hatched strips on
 * their outer sides, and lets the user drag each limit with the mouse. Draw3D projects the data's
 * corners to the screen and caches their screen positions in left, right and bottom. ContainsPoint
 * and OnBeginDrag compare pointer positions against those cached values, so hit-testing only
 * reflects the most recent Draw3D call. UpdateDataDragDrop then writes the drag offsets straight
 * into the shared GeometryData.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingGeometry : DrawingObject
    {
        /// <summary>
        /// Screen coordinates cached by Draw3D; they stay 0 until the first draw.
        /// </summary>
        private int bottom;
        private bool draggingBottom;
        private bool draggingLeft;
        private bool draggingRight;
        private GeometryData geometryData;
        private int left;

        private int right;

        public DrawingGeometry()
        {
            // Set in the constructor so every instance starts on layer -5.
            Layer = -5;
        }

        public override void SetDataObject(object dataObject)
        {
            // Any non-null object that is not a GeometryData throws on this cast.
            geometryData = (GeometryData) dataObject;
        }

        public override object GetDataObject()
        {
            return geometryData;
        }

        public override bool ContainsPoint(IProjection projection, Point screenPoint)
        {
            // A hit needs only one coordinate to match, with 3 as the tolerance argument, so the
            // whole vertical or horizontal line through an edge counts, even beyond the drawn
            // lines.
            return
                Routines2D.AreEqual(left, screenPoint.X, 3) || Routines2D.AreEqual(right, screenPoint.X, 3) ||
                Routines2D.AreEqual(bottom, screenPoint.Y, 3);
        }

        public override void OnBeginDrag(IProjection projection, Point3D beginDragDropPoint, bool isIndividualDrag)
        {
            // Flags are cleared first so a previous drag never leaks into this one.
            draggingLeft = false;
            draggingRight = false;
            draggingBottom = false;
            var pointOnScreen = projection.ConvertToScreen(beginDragDropPoint.GetPointXZ());

            // The else-if means the left edge wins when both walls lie within tolerance of the
            // pointer.
            if (Routines2D.AreEqual(left, pointOnScreen.X, 3))
            {
                draggingLeft = true;
            }
            else if (Routines2D.AreEqual(right, pointOnScreen.X, 3))
            {
                draggingRight = true;
            }

            // Checked independently of the walls, so grabbing a corner moves a wall and the bottom
            // together.
            if (Routines2D.AreEqual(bottom, pointOnScreen.Y, 3))
            {
                draggingBottom = true;
            }
        }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            if (draggingLeft)
            {
                // Each offset is rounded to 3 decimals and added to the stored value, so the
                // result depends on what vector the caller passes per update.
                geometryData.Left += Math.Round(vector.X, 3);
            }
            else if (draggingRight)
            {
                geometryData.Right += Math.Round(vector.X, 3);
            }

            if (draggingBottom)
            {
                // The bottom follows the Z component because Draw3D projects Bottom as the second
                // coordinate.
                geometryData.Bottom += Math.Round(vector.Z, 3);
            }
        }

        public override void Draw3D(GraphicsInfo info)
        {
            var Graphics = info.Graphics;
            var bottomLeftPoint = new Point2D(geometryData.Left, geometryData.Bottom);
            var p = info.Projection.ConvertToScreen(bottomLeftPoint);
            var bottomRightPoint = new Point2D(geometryData.Right, geometryData.Bottom);
            var p1 = info.Projection.ConvertToScreen(bottomRightPoint);
            // Both corners share geometryData.Bottom, so p.Y alone is cached as the bottom.
            left = p.X;
            right = p1.X;
            bottom = p.Y;

            var outlineDrawingPen = new Pen(Color.Black, GetThickness(info));
            var wStripeFillingBrush = new HatchBrush(HatchStyle.Percent05, Color.Black, Color.White);

            //geometry indicator left wall
            if (p.X >= Graphics.VisibleClipBounds.Left && p.X <= Graphics.VisibleClipBounds.Right)
            {
                var lineTop = new PointF(p.X, Graphics.VisibleClipBounds.Top);
                Graphics.DrawLine(outlineDrawingPen, p, lineTop);
                // A 20-pixel hatched strip to the left of the wall marks its outside; the right
                // wall mirrors it with +20.
                var pointsArr = new[]
                {
                    p, lineTop, new PointF(lineTop.X - 20, lineTop.Y),
                    new PointF(p.X - 20, p.Y)
                };
                Graphics.FillPolygon(wStripeFillingBrush, pointsArr);
            }

            //geometry indicator right wall
            if (p1.X >= Graphics.VisibleClipBounds.Left && p1.X <= Graphics.VisibleClipBounds.Right)
            {
                var lineTop = new PointF(p1.X, Graphics.VisibleClipBounds.Top);
                Graphics.DrawLine(outlineDrawingPen, p1, lineTop);
                var pointsArr = new[]
                {
                    p1, lineTop, new PointF(lineTop.X + 20, lineTop.Y),
                    new PointF(p1.X + 20, p1.Y)
                };
                Graphics.FillPolygon(wStripeFillingBrush, pointsArr);
            }

            //geometry indicator bottom
            if (p1.Y >= Graphics.VisibleClipBounds.Top && p1.Y <= Graphics.VisibleClipBounds.Bottom)
            {
                Graphics.DrawLine(outlineDrawingPen, p, p1);
                // The strip runs 20 pixels below the bottom line and extends 20 pixels past each
                // wall, so it closes the corners under the side strips.
                var pointsArr = new[]
                {
                    new PointF(p.X - 20, p.Y), new PointF(p1.X + 20, p1.Y), new PointF(p1.X + 20, p1.Y + 20),
                    new PointF(p.X - 20, p.Y + 20)
                };
                Graphics.FillPolygon(wStripeFillingBrush, pointsArr);
            }
        }

        public override void DrawLabel(GraphicsInfo info)
        {
        }
    }
}
