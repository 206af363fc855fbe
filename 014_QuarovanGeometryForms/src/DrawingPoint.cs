/*
 * Draws one geometry point in the projection's X–Z plane, either as a small dot or as a selector
 * marker, and moves that point during drag and drop. Draw3D caches the point's 2D drawing
 * position, and ContainsPoint tests hits against it, so hit testing only works after a draw.
 * Dragging goes through the static Move. Its table of start points is shared by every caller, so a
 * point reached through several drawing objects is translated once per drag start. OnBeginDrag
 * clears that table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;

namespace Quarovan.Geometry.Forms
{
    /// <summary>
    /// Object that defines a location.
    /// </summary>
    public class DrawingPoint : DrawingObject
    {
        /// <summary>
        /// Maps each moved point to the drag start it was last moved for; it is shared by all
        /// callers of Move until BeginMovePoints clears it.
        /// </summary>
        private static readonly Dictionary<GeometryPoint, Point3D> lastDragStartPoints = new Dictionary<GeometryPoint, Point3D>();
        /// <summary>
        /// Stays null until the first Draw3D, so ContainsPoint returns false before then.
        /// </summary>
        protected Point2D point = null;
        private GeometryPoint dataPoint;

        static DrawingPoint()
        {
            Highlighted = false;
        }

        public DrawingPoint()
        {
            Layer = -20;
        }

        public DrawingPoint(GeometryPoint aPoint)
        {
            dataPoint = aPoint;
        }

        /// <summary>
        /// Static, so setting it gives every DrawingPoint the hover-sized marker in DrawPoint.
        /// </summary>
        public static bool Highlighted
        {
            get;
            set;
        }

        public static void DrawRoundLabelAtPoint(Graphics graphics, Point screenPoint, string text, Brush textBrush, Brush backgroundBrush, Brush borderBrush)
        {
            Font font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            SizeF stringSize = graphics.MeasureString(text, font);
            Size size = new Size(Convert.ToInt32(stringSize.Width), Convert.ToInt32(stringSize.Height));
            // Squares the box to its larger side so the ellipse is a circle. For example, text
            // measured 14 by 10 becomes 14 by 14, and the 2-pixel margin on each side gives an 18
            // by 18 circle starting 9 pixels up and left of screenPoint.
            size = new Size(Math.Max(size.Width, size.Height), Math.Max(size.Width, size.Height));

            Rectangle labelRect = new Rectangle(screenPoint.X - size.Width / 2 - 2, screenPoint.Y - size.Height / 2 - 2, size.Width + 4, size.Height + 4);
            Pen borderPen = new Pen(borderBrush, 1);
            graphics.FillEllipse(backgroundBrush, labelRect);
            graphics.DrawEllipse(borderPen, labelRect);
            graphics.DrawString(text, font, textBrush, new PointF(Convert.ToSingle(screenPoint.X) - size.Width / 2, Convert.ToSingle(screenPoint.Y) - size.Height / 2));
        }

        #region Drag and drop logic

        public static void BeginMovePoints()
        {
            lastDragStartPoints.Clear();
        }

        /// <summary>
        /// Translates the point unless it was already moved for an equal beginDragPoint since the
        /// last BeginMovePoints. Two calls with start (1,2,3) move it once, but a later call with
        /// (1,2,4) moves it again. Coordinates are compared exactly.
        /// </summary>
        public static void Move(GeometryPoint point, Vector3D vector, Point3D beginDragPoint)
        {
            Point3D dragStartPoint = null;
            if (lastDragStartPoints.ContainsKey(point))
            {
                dragStartPoint = lastDragStartPoints[point];
            }
            if (dragStartPoint != null && dragStartPoint.X == beginDragPoint.X && dragStartPoint.Y == beginDragPoint.Y && dragStartPoint.Z == beginDragPoint.Z)
            {
                return;
            }
            point.Translate(vector);
            lastDragStartPoints[point] = beginDragPoint;
        }

        #endregion

        public override void SetDataObject(object aDataObject)
        {
            dataPoint = (GeometryPoint)aDataObject;
        }

        public override object GetDataObject()
        {
            return dataPoint;
        }

        /// <summary>
        /// Compares against the position cached by Draw3D, passing 3 to
        /// Routines2D.DetermineIfPointsCoincide; the projection argument is not used.
        /// </summary>
        public override bool ContainsPoint(IProjection projection, Point screenPoint)
        {
            var point2D = new Point2D(screenPoint.X, screenPoint.Y);
            if (point != null && Routines2D.DetermineIfPointsCoincide(point, point2D, 3))
            {
                return true;
            }
            return false;
        }

        public override void OnBeginDrag(IProjection projection, Point3D beginDragDropPoint, bool isIndividualDrag)
        {
            BeginMovePoints();
        }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            Move(dataPoint, vector, beginDragPoint);
        }

        public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
        {
            // Goes through Move, so an end point equal to the start already recorded for this
            // point adds no further translation.
            Move(dataPoint, aVect3D, aCurrentDragPoint);
        }

        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.ColorMaterial3D(Color.Red);
            var pt3D = new Point3D();
            GetScaled3DPoint(info.Projection, dataPoint.GetPoint3D(), ref pt3D);
            // Draws using the scaled X and Z as the 2D position; Y is dropped.
            DrawPoint(info, new PointF(Convert.ToSingle(pt3D.X), Convert.ToSingle(pt3D.Z)));
            point = new Point2D(pt3D.X, pt3D.Z);
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            Point pointOnScreen = info.Projection.ConvertToScreen(dataPoint.GetPoint3D().GetPointXZ());
            // Places the label 20 pixels right and 20 up (screen Y grows downward), joined to the
            // point by an orange leader line.
            Point pointOnScreenWithOffset = new Point(pointOnScreen.X + 20, pointOnScreen.Y - 20);
            info.Graphics.DrawLine(new Pen(Color.Orange, 1), pointOnScreen, pointOnScreenWithOffset);
            DrawRoundLabelAtPoint(info.Graphics, pointOnScreenWithOffset, dataPoint.Name, Brushes.Black, Brushes.Yellow, Brushes.Orange);
        }

        #region Helper methods

        /// <summary>
        /// Picks the marker in priority order: selected gets size 10, hovered or Highlighted gets
        /// 8, and otherwise a 2 by 2 dot is centred on the point.
        /// </summary>
        private static void DrawPoint(GraphicsInfo info, PointF calculatedPoint)
        {
            if (info.Selected)
            {
                DrawingSupport.DrawPointSelector(info.Graphics, calculatedPoint.X, calculatedPoint.Y, 10, 6);
            }
            else if (info.Hovered || Highlighted)
            {
                DrawingSupport.DrawPointSelector(info.Graphics, calculatedPoint.X, calculatedPoint.Y, 8, 6);
            }
            else
            {
                var rect = new Rectangle(Convert.ToInt32(calculatedPoint.X - 1), Convert.ToInt32(calculatedPoint.Y - 1), 2, 2);
                info.Graphics.FillEllipse(new SolidBrush(DrawingSupport.SelectorOutsideColor), rect);
            }
        }

        #endregion
    }
}
