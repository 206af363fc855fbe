/*
 * Draws a polder basin's water as a gradient-filled polygon from its start point along the surface
 * line to its end point, and lets the user drag the water level. Draw3D caches the screen span
 * (left, right) and water-line height (top) of the last drawing. ContainsPoint hit-tests against
 * these cached values, so it reflects only the last drawing. Dragging adds the drag's vertical
 * component to the water level, and the next Draw3D re-traces the outline.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingWaterPolderBasin : DrawingObject
    {
        private WaterPolderBasin waterPolderBasin;
        /// <summary>
        /// Screen coordinates cached by Draw3D for ContainsPoint; they stay -1 until a draw where
        /// both start and end points are set.
        /// </summary>
        private int left = -1;
        private int right = -1;
        private int top = -1;

        public DrawingWaterPolderBasin()
        {
            Layer = 20;
        }

        public override void SetDataObject(object DataObject)
        {
            waterPolderBasin = (WaterPolderBasin) DataObject;
        }

        public override object GetDataObject()
        {
            return waterPolderBasin;
        }

        public override bool ContainsPoint(IProjection projection, Point point)
        {
            // A hit is any screen point inside the cached horizontal span whose Y is less than 3
            // pixels from the water line; with top 100, rows 98 to 102 count.
            return (point.X >= left && point.X <= right && Math.Abs(point.Y - top) < 3);
        }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            waterPolderBasin.WaterLevel += vector.Z;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            GeometryPoint start = waterPolderBasin.StartPoint;
            GeometryPoint end = waterPolderBasin.EndPoint;
            top = -1;
            if (start != null && end != null)
            {
                List<Point> points = new List<Point>();
                Point aPoint = info.Projection.ConvertToScreen(start.GetPointXz());
                points.Add(aPoint);
                top = aPoint.Y;
                left = aPoint.X;
                // Tracks the largest screen Y reached by the outline, which becomes the far end of
                // the gradient.
                var maxY = top;
                bool addPoints = false;
                bool doingIntermediate = false;
                for (int i = waterPolderBasin.StartPointSurfaceLine; i < waterPolderBasin.SurfaceLine.Points.Count; i++)
                {
                    GeometryPoint p = waterPolderBasin.SurfaceLine.Points[i];
                    // Collection starts at the first surface point at or right of the start; once
                    // stopped it never restarts, because doingIntermediate stays true.
                    if (!doingIntermediate && p.X >= start.X)
                    {
                        addPoints = true;
                    }
                    
                    // Points right of the end still join the outline while they lie below the
                    // water level; the first one at or above it ends collection. With end X 10 and
                    // level 5, (12, 3) is added and (14, 6) stops it.
                    if (p.X > end.X && p.Z >= waterPolderBasin.WaterLevel)
                    {
                        addPoints = false;
                        doingIntermediate = true;
                    }

                    if (addPoints)
                    {
                        aPoint = info.Projection.ConvertToScreen(p.GetPointXz());
                        points.Add(aPoint);
                        maxY = Math.Max(maxY, aPoint.Y);
                    }
                }
                aPoint = info.Projection.ConvertToScreen(end.GetPointXz());
                points.Add(aPoint);
                right = aPoint.X;
                // When no outline point lies lower on screen than the start, the gradient would
                // have zero length, so nothing is filled.
                if (top != maxY) // in case of really flat high surface line
                {
                    LinearGradientBrush brush = new LinearGradientBrush(new Point(0, top), new Point(0, maxY), Color.CadetBlue, Color.LightBlue);
                    info.Graphics.FillPolygon(brush, points.ToArray());
                }
            }
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            GeometryPoint start = waterPolderBasin.StartPoint;
            GeometryPoint end = waterPolderBasin.EndPoint;
            if (start != null && end != null)
            {
                Point3D point1 = new Point3D();
                Point3D point2 = new Point3D();
                GetScaled3DPoint(info.Projection, start.GetPoint3D(), ref point1);
                GetScaled3DPoint(info.Projection, end.GetPoint3D(), ref point2);

                // The label sits horizontally midway between the scaled start and end, at the
                // start's scaled height.
                Point aPoint = info.Projection.ConvertToScreen(new Point2D((point1.X + point2.X) / 2, point1.Z));
                DrawingSupport.DrawLabelAtPoint(info, aPoint, "Water level", Brushes.CornflowerBlue, Brushes.White, Brushes.CornflowerBlue);
            }
        }
    }
}
