/*
 * Draws a polyline of geometry points taken from a two-point segment or a point string, and lets
 * the user drag one vertex or the whole line. BeginMove must run before UpdateDataDragDrop. It
 * picks the vertex under the cursor, if any, and fills per-point flags saying whether X and Z may
 * be edited, which UpdateDataDragDrop then reads. The drag style limits movement to X, Z or both,
 * and interior vertices are freed to move both ways. Draw3D marks vertices near the mouse,
 * DrawLabel places the data object's text mid-line, and DataItemAt reports vertices under a screen
 * point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geometry.Forms
{
    public class DrawingPointString : DrawingObject
    {
        private object dataObject;
        private GeometryPoint draggedPoint;
        /// <summary>
        /// Filled by BeginMove from each point's X enabled state. UpdateDataDragDrop indexes it
        /// directly, so a point missing from it throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<GeometryPoint, bool> xEnabled = new Dictionary<GeometryPoint, bool>();
        private readonly BindPropertyInfo xProperty = PropertyInfoSupport.GetPropertyInfo(typeof(GeometryPoint), "X");
        private readonly Dictionary<GeometryPoint, bool> zEnabled = new Dictionary<GeometryPoint, bool>();
        private readonly BindPropertyInfo zProperty = PropertyInfoSupport.GetPropertyInfo(typeof(GeometryPoint), "Z");
        /// <summary>
        /// Replaced only by SetDataObject; while it is empty, drawing, labelling and dragging do
        /// nothing.
        /// </summary>
        private IList<GeometryPoint> points = new List<GeometryPoint>();
        readonly Color backgroundColor;
        readonly DashStyle dashStyle;
        readonly Color lineColor;

        protected DragStyle dragStyle;

        /// <summary>
        /// Defaults to vertical dragging and a solid black line on white, on layer 0.
        /// </summary>
        public DrawingPointString()
            : this(Color.Black, Color.White, 0) { }

        public DrawingPointString(Color lineColor, Color backgroundColor, int layer)
            : this(DragStyle.Vertical, DashStyle.Solid, lineColor, backgroundColor, layer) { }

        public DrawingPointString(DragStyle dragStyle, Color lineColor, Color backgroundColor, int layer)
            : this(dragStyle, DashStyle.Solid, lineColor, backgroundColor, layer) { }

        public DrawingPointString(DashStyle dashStyle, Color lineColor, Color backgroundColor, int layer) : this(DragStyle.Vertical, dashStyle, lineColor, backgroundColor, layer)
        {
        }

        public DrawingPointString(DragStyle dragStyle, DashStyle dashStyle, Color lineColor, Color backgroundColor, int layer)
        {
            dataObject = null;
            draggedPoint = null;
            this.dashStyle = dashStyle;
            this.dragStyle = dragStyle;
            this.lineColor = lineColor;
            this.backgroundColor = backgroundColor;
            Layer = layer;
        }

        public override void SetDataObject(object dataobject)
        {
            dataObject = dataobject;
            // A segment is wrapped in a new two-element list of its current start and end point
            // objects, while a point string's Points list is used as returned. Any other object
            // leaves points unchanged.
            if (dataObject is GeometryPointSegment)
            {
                var geoPointSegment = dataObject as GeometryPointSegment;
                points = new List<GeometryPoint> { geoPointSegment.StartPoint, geoPointSegment.EndPoint };
            }
            else if (dataObject is GeometryPointString)
            {
                points = (dataObject as GeometryPointString).Points;
            }
        }

        public override object GetDataObject()
        {
            return dataObject;
        }

        public override void UpdateDataDragDrop(Point3D aBeginDragPoint, Vector3D vector)
        {
            var dragstyle = dragStyle;
            // Interior points ignore dragStyle and may move in any direction, unless the style
            // forbids dragging; only the two end points keep the set style.
            if (draggedPoint != null && points.Count > 0 && draggedPoint != points[0] && draggedPoint != points[points.Count - 1] &&
                dragstyle != DragStyle.None && dragstyle != DragStyle.NoDrag && dragstyle != DragStyle.Not)
            {
                // this is a point in the middle of the pointstring, allow all movement.
                dragstyle = DragStyle.All;
            }
            // With no dragged vertex, every point moves, which drags the whole line; otherwise
            // only the dragged vertex moves.
            foreach (var p in points)
            {
                if (draggedPoint == null || draggedPoint == p)
                {
                    switch (dragstyle)
                    {
                        case DragStyle.All:
                        // Line moves exactly like All, in both X and Z.
                        case DragStyle.Line:
                            if(xEnabled[p])
                                p.X += vector.X;

                            if(zEnabled[p])
                                p.Z += vector.Z;
                            break;

                        case DragStyle.Horizontal:
                        // CalculateHorizontal moves only X, the same as Horizontal. Styles with no
                        // case here move nothing.
                        case DragStyle.CalculateHorizontal:
                            if(xEnabled[p])
                                p.X += vector.X;

                            break;

                        case DragStyle.Vertical:
                            if(zEnabled[p])
                                p.Z += vector.Z;

                            break;

                        // End points move only in Z, and interior points also move in X, clamped
                        // between the first and last point's X. With ends at X 0 and 10, an
                        // interior point at 8 dragged by 5 stops at 10. The interior branch runs
                        // only in a whole-line drag, because a dragged interior vertex was
                        // switched to All above.
                        case DragStyle.FixedBoundaries:
                            if (p == points[0] || p == points[points.Count - 1])
                            {
                                if(zEnabled[p])
                                    p.Z += vector.Z;
                            }
                            else
                            {
                                if(xEnabled[p])
                                    p.X = Math.Min(points[points.Count - 1].X, Math.Max(points[0].X, p.X + vector.X));
                                if(zEnabled[p])
                                    p.Z += vector.Z;
                            }
                            break;
                    }
                }
            }
        }

        public override void BeginMove(IProjection projection, Point2D startPosition)
        {
            var point2D = projection.ConvertToScreen(startPosition);
            // Reset first so that a press missing every vertex leaves draggedPoint null, which
            // UpdateDataDragDrop treats as a whole-line drag.
            draggedPoint = null;

            xEnabled.Clear();
            zEnabled.Clear();

            foreach (var p in points)
            {
                var point2D1 = projection.ConvertToScreen(p.GetPointXz());
                xEnabled[p] = xProperty.IsEnabled(p);
                zEnabled[p] = zProperty.IsEnabled(p);

                // Compares in screen coordinates, passing 3 to Routines2D.AreEqual, the same value
                // Draw3D uses for the hover marker.
                if (Routines2D.AreEqual(new Point2D(point2D1.X, point2D1.Y), new Point2D(point2D.X, point2D.Y),3))
                {
                    draggedPoint = p;
                    // Stops at the first match, so the flags are filled only up to the dragged
                    // point. That is enough, because only that point is then moved; a miss fills
                    // the flags for every point.
                    return;
                }
            }
        }

        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);
            DrawingSupport.ColorMaterial3D(lineColor);
            DrawingSupport.Pen3D(dashStyle, GetThickness(info), lineColor);

            if (points.Count > 0)
            {
                var point1 = info.Projection.ConvertToScreen(points[0].GetPointXz());

                var mousepoint = new Point2D(info.MousePosition.X, info.MousePosition.Y);
                // The first vertex is checked here because the loop below starts at index 1.
                if (Routines2D.AreEqual(new Point2D(point1.X, point1.Y), mousepoint, 3))
                {
                    DrawingSupport.DrawPointSelector(info.Graphics, point1.X, point1.Y, 8, 4, lineColor, DrawingSupport.GetLighterColor(lineColor));
                }

                // Each segment runs from the previous screen point to the next, with Y set to 0
                // and screen Y in the Z slot; point1 carries over, so each vertex is converted
                // once.
                for (var i = 1; i < points.Count; i++)
                {
                    var point2 = info.Projection.ConvertToScreen(points[i].GetPointXz());
                    DrawingSupport.Line3D(point1.X, 0, point1.Y, point2.X, 0, point2.Y);

                    if (Routines2D.AreEqual(new Point2D(point2.X, point2.Y), mousepoint, 3))
                    {
                        DrawingSupport.DrawPointSelector(info.Graphics, point2.X, point2.Y, 8, 4, lineColor, DrawingSupport.GetLighterColor(lineColor));
                    }

                    point1 = point2;
                }
            }
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            // The count is checked first, so with no points the data object's text is never read.
            if (points.Count > 0 && !string.IsNullOrWhiteSpace(dataObject.ToString()))
            {
                var point1 = info.Projection.ConvertToScreen(points[0].GetPointXz());
                var point2 = info.Projection.ConvertToScreen(points[points.Count - 1].GetPointXz());
                // Default position is the screen midpoint of the first and last vertex.
                var avg_x = ((point2.X + point1.X) / 2.0);
                var avg_y = ((point2.Y + point1.Y) / 2.0);
                var avg_point = new Point(Convert.ToInt32(avg_x), Convert.ToInt32(avg_y));
                var stringPointSegment = dataObject as GeometryPointString;
                // For a point string, the label sits on the line itself, at the world X halfway
                // between the ends and the string's Z there. Ends at X 0 and 10 give X 5 and
                // GetZAtX(5).
                if (stringPointSegment != null)
                {
                    avg_x = ((stringPointSegment.Points[0].X + stringPointSegment.Points[stringPointSegment.Points.Count - 1].X) / 2.0);
                    avg_y = Convert.ToSingle(stringPointSegment.GetZAtX(avg_x));

                    avg_point = info.Projection.ConvertToScreen(new Point2D(avg_x, avg_y));
                }
                DrawingSupport.DrawLabelAtPoint(info, avg_point, dataObject.ToString(), new SolidBrush(lineColor), new SolidBrush(backgroundColor), new SolidBrush(lineColor));
            }
        }

        /// <summary>
        /// Returns every vertex whose screen position is under 3 pixels from the given point on
        /// both axes, so overlapping vertices all come back. The local list shadows the field.
        /// </summary>
        public override IEnumerable<object> DataItemAt(Point point, Projection projection)
        {
            var points = new List<GeometryPoint>();
            foreach (var p in GetPoints())
            {
                var p1 = projection.ConvertToScreen(p.GetPointXz());
                if (Math.Abs(p1.X - point.X) < 3 && Math.Abs(p1.Y - point.Y) < 3)
                {
                    points.Add(p);
                }
            }
            return points;
        }

        protected IList<GeometryPoint> GetPoints()
        {
            return points;
        }
    }
}
