/*
 * Draws a geometry surface as a filled polygon of its outer loop, with the drawing object's name
 * at the loop's centroid. Each instance gets a light colour chosen at random. Dragging moves each
 * outer-loop point through DrawingPoint.Move, so points shared with other drawn objects are
 * translated once per drag start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;

namespace Quarovan.Geometry.Forms
{
    public class DrawingSurface : DrawingObject
    {
        /// <summary>
        /// Shared by all instances and created on the first construction.
        /// </summary>
        private static Random randomColor;
        private GeometrySurface dataSurface;

        public DrawingSurface()
        {
            Layer = 10;

            if (randomColor == null)
            {
                randomColor = new Random();
            }

            // Next's upper bound is exclusive, so each component falls between 128 and 179, which
            // keeps the fill light, for example 150, 140, 170.
            Red = (byte) randomColor.Next(128, 180);
            Green = (byte) randomColor.Next(128, 180);
            Blue = (byte) randomColor.Next(128, 180);
        }

        internal byte Red { get; set; }

        internal byte Green { get; set; }

        internal byte Blue { get; set; }

        public override void SetDataObject(object aDataObject)
        {
            dataSurface = (GeometrySurface) aDataObject;
        }

        public override object GetDataObject()
        {
            return dataSurface;
        }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            // Skips the move entirely when HasBeenUpdated is set.
            if (HasBeenUpdated)
            {
                return;
            }

            var pointList = dataSurface.OuterLoop;
            var loopCount = pointList.CurveList.Count;

            // Treats the CurveList count as the number of loop points and reads point i through
            // GetPointAtLoopIndex.
            for (var pointIndex = 0; pointIndex < loopCount; pointIndex++)
            {
                DrawingPoint.Move(pointList.GetPointAtLoopIndex(pointIndex), vector, beginDragPoint);
            }
        }

        #region Drawing

        public override void Draw3D(GraphicsInfo info)
        {
            var penColor = Color.FromArgb(Red, Green, Blue);

            DrawingSupport.Pen3D(DashStyle.Solid, 1, penColor);
            DrawingSupport.Brush3D(penColor);
            DrawingSupport.ColorMaterial3D(penColor);
            
            // do Outer loop
            var coords = new List<Point3D>();

            GeometryPoint point;
            var pointList = dataSurface.OuterLoop;
            var loopCount = pointList.CurveList.Count;

            for (var pointIndex = 0; pointIndex < loopCount; pointIndex++)
            {
                point = pointList.GetPointAtLoopIndex(pointIndex);
                var newPoint = new Point3D();
                GetScaled3DPoint(info.Projection, point.GetPoint3D(), ref newPoint);
                // Adds a fresh copy of the scaled coordinates to the polygon list.
                coords.Add(new Point3D(newPoint.X, newPoint.Y, newPoint.Z));
            }

            // Only the outer loop's scaled points go into the filled polygon.
            DrawingSupport.CreateConvexPolygonBox(coords);

            // only add the text here, inner loops do not matter here
            var desiredPoint = Routines2D.DeterminePolygonCentroid(dataSurface.OuterLoop.GetLocalPoint2DList());
            DrawingSupport.Font3D("Arial", 3, 1);
            DrawingSupport.Text3D(Name, desiredPoint.X, desiredPoint.Y);

            var innerLoopCount = dataSurface.InnerLoops.Count;

            if (innerLoopCount > 0)
            {
                var newPoint = new Point3D();

                for (var innerLoopIndex = 0; innerLoopIndex < innerLoopCount; innerLoopIndex++)
                {
                    pointList = dataSurface.InnerLoops[innerLoopIndex];
                    loopCount = pointList.CurveList.Count;

                    for (var pointIndex = 0; pointIndex < loopCount; pointIndex++)
                    {
                        point = pointList.GetPointAtLoopIndex(pointIndex);
                        GetScaled3DPoint(info.Projection, point.GetPoint3D(), ref newPoint);
                        newPoint.Init(point.X, point.Y, point.Z);
                    }
                }
            }
        }

        #endregion
    }
}
