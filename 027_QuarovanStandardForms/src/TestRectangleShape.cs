/*
 * Concrete shapes drawn in screen space from the inherited Location and Size, plus an arrow and a
 * polyline drawn from world points through the projection passed in the graphics info. Each Draw
 * rebuilds the protected path, so hit testing and extents follow the latest drawing. Selection
 * thickens the outline. The polyline also lets Move drag a single vertex when the start position
 * lies within 5 pixels of one; otherwise it translates the whole line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    public class TestRectangleShape : Shape
    {
        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="info">The graphics info.</param>
        public override void Draw(GraphicsInfo info)
        {
            var tmpBorderSize = info.Selected ? 3 : 1;
            // The rectangle is inset by the border width on every side so the thicker selected
            // outline stays inside Location and Size: 40×40 at (0, 0) selected gives (3, 3, 34,
            // 34).
            var rect = new Rectangle(Location.X+tmpBorderSize, Location.Y+tmpBorderSize, Size.Width-2*tmpBorderSize, Size.Height-2*tmpBorderSize);
            path = new GraphicsPath();
            path.AddRectangle(rect);
            info.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            info.Graphics.DrawPath(new Pen(ForeColor, tmpBorderSize), path);
            info.Graphics.FillPath(new SolidBrush(BackColor), path);
        }
    }

    public class EllipseShape : Shape
    {
        public override void Draw(GraphicsInfo info)
        {
            var tmpBorderSize = info.Selected ? 3 : 1;
            // Same inset as the rectangle, with the ellipse inscribed in it.
            var rect = new Rectangle(Location.X + tmpBorderSize, Location.Y + tmpBorderSize, Size.Width - 2 * tmpBorderSize, Size.Height - 2 * tmpBorderSize);
            path = new GraphicsPath();
            path.AddEllipse(rect);
            info.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            info.Graphics.DrawPath(new Pen(ForeColor, tmpBorderSize), path);
            info.Graphics.FillPath(new SolidBrush(BackColor), path);
        }
    }

    public class TriangleShape : Shape
    {
        public override void Draw(GraphicsInfo info)
        {
            var borderSize = info.Selected ? 2 : 1;
            // Apex at top centre; the base corners are pulled up and left by the border width: at
            // (0, 0), size 40×40 and unselected, the corners are (20, 0), (0, 39) and (39, 39).
            var point1 = new Point(Location.X + Size.Width / 2, Location.Y);
            var point2 = new Point(Location.X, Location.Y + Size.Height - borderSize);
            var point3 = new Point(Location.X + Size.Width - borderSize, Location.Y + Size.Height - borderSize);
            Point[] lines = {point1, point2, point3};
            path = new GraphicsPath();
            path.AddLines(lines);
            // Closing the figure adds the side from the last corner back to the apex.
            path.CloseFigure();

            info.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            info.Graphics.DrawPath(new Pen(ForeColor, borderSize), path);
            info.Graphics.FillPath(new SolidBrush(BackColor), path);
        }
    }

    public class ArrowShape : Shape
    {
        public Point2D BeginPoint { get; set; } = new Point2D(0, 0);
        public Point2D HeadPoint { get; set; } = new Point2D(10, 20);

        public string ToolTip { get; set; } = "Arrow";

        public int OffsetForExtentsInPixels { get; set; } = 10;

        /// <summary>
        /// Extents use the arrow's own world points through the given projection, not Location, and
        /// the pixel margin is added to width and height only: begin (10, 50) and head (40, 20) on
        /// screen give (10, 20, 40, 40).
        /// </summary>
        public override Rectangle? GetExtents(IProjection projection)
        {
            if (double.IsNaN(BeginPoint.X) || double.IsNaN(HeadPoint.X))
                return null;
            var point1 = projection.ConvertToScreen(BeginPoint);
            var point2 = projection.ConvertToScreen(HeadPoint);

            return new Rectangle(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y),
                Math.Abs(point1.X - point2.X) + OffsetForExtentsInPixels,
                Math.Abs(point1.Y - point2.Y) + OffsetForExtentsInPixels);
        }

        public override void Draw(GraphicsInfo info)
        {
            if (double.IsNaN(BeginPoint.X) || double.IsNaN(HeadPoint.X))
                return;
            var lineSize = 3;
            path = new GraphicsPath();
            // Round start cap and an arrowhead cap of width 4 and height 6 at HeadPoint.
            var pen = new Pen(ForeColor, lineSize)
                          {
                              StartCap = LineCap.Round,
                              EndCap = LineCap.Custom,
                              CustomEndCap = new AdjustableArrowCap(4, 6)
                          };
            path.AddLine(info.Projection.ConvertToScreen(BeginPoint), info.Projection.ConvertToScreen(HeadPoint));
            info.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            info.Graphics.DrawPath(pen, path);
        }
    }

    public class PolylineShape : Shape
    {
        public override bool CanResize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Vertices in world coordinates, converted on each Draw.
        /// </summary>
        private readonly List<Point2D> points = new List<Point2D>();
        /// <summary>
        /// Index of the vertex being dragged, or -1 when the whole line moves.
        /// </summary>
        private int movedPointIndex = -1;

        public override void Draw(GraphicsInfo info)
        {
            List<Point> pointslist = new List<Point>();

            foreach (var point in points)
            {
                pointslist.Add(info.Projection.ConvertToScreen(point));
            }

            if (pointslist.Count <= 1)
                return;

            // Selected lines are drawn thicker unless a single vertex is being dragged; that
            // vertex instead gets a 6-pixel yellow marker below.
            var borderSize = info.Selected && movedPointIndex == -1 ? 2 : 1;
            
            path = new GraphicsPath();
            path.AddLines(pointslist.ToArray());

            info.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            info.Graphics.DrawPath(new Pen(ForeColor, borderSize), path);
            info.Graphics.FillPath(new SolidBrush(BackColor), path);

            if(info.Selected && movedPointIndex != -1)
            {
                var point = pointslist[movedPointIndex];
                var pointSize = 6;
                var rect = new Rectangle(point.X - pointSize/2, point.Y - pointSize/2, pointSize, pointSize);
                info.Graphics.DrawEllipse(new Pen(ForeColor, 2), rect);
                info.Graphics.FillEllipse(new SolidBrush(Color.Yellow), rect);
            }
        }

        public override void AddPoint(Point2D point)
        {
            points.Add(point);
        }

        public override void Move(IProjection projection, Point2D startPosition, SizeF worldSize)
        {
            // Hit testing uses the shape's CoordinateSystem and the last drawn path; without a drawn
            // path the whole line is moved.
            var true2DPoint = CoordinateSystem.ConvertToScreen(startPosition);

            // Forgets the dragged vertex when the drag start is no longer within 5 pixels of it in
            // the last drawn path.
            if (movedPointIndex != -1 && (path == null || movedPointIndex < path.PathPoints.Length && !AtSameLocation(path.PathPoints[movedPointIndex], true2DPoint)))
                movedPointIndex = -1;

            // Searches the drawn path for a vertex near the start; if several match, the last one
            // wins.
            if (movedPointIndex == -1 && path != null)
                for (int i = 0; i < path.PathPoints.Length; i++) 
                    if (AtSameLocation(path.PathPoints[i], true2DPoint))
                        movedPointIndex = i;

            if (movedPointIndex != -1 && path != null && movedPointIndex < path.PathPoints.Length)
            {
                // Only the grabbed vertex moves by the world delta.
                points[movedPointIndex] = new Point2D(points[movedPointIndex].X + worldSize.Width, 
                                                      points[movedPointIndex].Y + worldSize.Height);
            }
            else
            {
                // Otherwise every vertex is rebuilt shifted by the delta, iterating a copy while
                // the list is refilled.
                var tmpPoints = points.ToArray();
                points.Clear();

                foreach (var point in tmpPoints)
                {
                    points.Add(new Point2D(point.X + worldSize.Width, point.Y + worldSize.Height));
                }
            }
        }

        private static bool AtSameLocation(PointF point1, Point point2)
        {
            // Inclusive 5-pixel box per axis: (100, 50) matches (104, 45) but not (106, 50).
            return (Math.Abs(point1.X - point2.X) <= 5 && Math.Abs(point1.Y - point2.Y) <= 5); 
        }
    }
}
