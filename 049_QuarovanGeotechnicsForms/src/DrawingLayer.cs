/*
 * Draws a SoilLayer1D as a filled rectangle in the layer's soil colour. It spans Width in x,
 * centred on InsertionPoint.X, and runs from the layer's top level to the bottom level the profile
 * gives it. Draw3D caches the four screen corners in points, and GetExtents, ContainsPoint and
 * DrawLabel all reuse them, so those results follow the last draw. Dropping a Soil on the layer
 * assigns it as one undoable action. A change event raised by the layer's own soil triggers a view
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using Quarovan.Standard.EventPublisher;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Language;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingLayer : DrawingObject
    {
        /// <summary>
        /// Set by SetDataObject and dereferenced without a check by drawing, extents and the change
        /// handler.
        /// </summary>
        protected SoilLayer1D soilLayer;

        /// <summary>
        /// Only its X is used here, as the horizontal centre of the rectangle.
        /// </summary>
        protected GeometryPoint insertionPoint = new GeometryPoint(0.0, 0.0, 0.0);

        /// <summary>
        /// Screen corners from the last Draw3D, and empty until the first draw.
        /// </summary>
        protected List<Point2D> points = new List<Point2D>();

        /// <summary>
        /// Model x units, added before projection; for example, InsertionPoint.X 5 with width 10
        /// spans x 0 to 10.
        /// </summary>
        protected double width = 10.0;

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public GeometryPoint InsertionPoint
        {
            get { return insertionPoint; }
            set { insertionPoint = value; }
        }

        public DrawingLayer()
        {
            Layer = 10;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        public override void SetDataObject(object dataObject)
        {
            soilLayer = (SoilLayer1D) dataObject;
        }

        public override object GetDataObject()
        {
            return soilLayer;
        }

        public override bool AllowDrop(object data)
        {
            // Accepts only Soil objects, including derived types, so the cast in Drop succeeds for
            // anything let through here.
            return data is Soil;
        }

        public override void Drop(object data)
        {
            // Bracketing the assignment makes it a single undo step.
            UndoRedoManager.Instance.BeginAction();
            soilLayer.Soil = (Soil) data;
            UndoRedoManager.Instance.EndAction();
        }

        public override Rectangle? GetExtents(IProjection projection)
        {
            // After a draw, the bounds come from the cached corners; corners (10,20), (110,20),
            // (110,80) and (10,80) give the rectangle x 10, y 20, width 100, height 60.
            if (points.Count > 0)
            {
                double minX = points[0].X;
                double maxX = points[0].X;
                double minY = points[0].Y;
                double maxY = points[0].Y;
                foreach(Point2D point in points)
                {
                    minX = Math.Min(minX, point.X);
                    maxX = Math.Max(maxX, point.X);
                    minY = Math.Min(minY, point.Y);
                    maxY = Math.Max(maxY, point.Y);
                }
                return new Rectangle(Convert.ToInt32(minX), Convert.ToInt32(minY), Convert.ToInt32(maxX - minX), Convert.ToInt32(maxY - minY));
            }

            // Before any draw, the bounds are projected from model values, using the layer's own
            // BottomLevel.
            Point2D point1 = new Point2D(InsertionPoint.X - width / 2.0, soilLayer.TopLevel);
            Point2D point2 = new Point2D(InsertionPoint.X + width / 2.0, soilLayer.BottomLevel);
            Point first = projection.ConvertToScreen(point1);
            Point second = projection.ConvertToScreen(point2);
            return new Rectangle(first.X, first.Y, second.X - first.X, second.Y - first.Y);
        }

        public override bool ContainsPoint(IProjection projection, Point point)
        {
            // A point on the edge is neither outside nor inside, so it still counts as a hit.
            return Routines2D.CheckIfPointIsInPolygon(points, point.X, point.Y) != Mathematics.PointInPolygon.Outside;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);

            // Selected layers get a 3-pixel outline; all others get a 1-pixel outline.
            short penWidth = (short) (info.Selected ? 3 : 1);
            DrawingSupport.Pen3D(DashStyle.Solid, penWidth, Color.Black);
            Color color = Color.WhiteSmoke;
            if (soilLayer.Soil != null)
            {
                color = soilLayer.Soil.Color;
            }
            if(color == Color.White)
            {
                // Accept a very light white, it otherwise will not display
                color = Color.FromArgb(color.A, 253, 253, 253);
            }

            if (info.Selected)
            {
                // The selected look is a checkerboard of the soil colour and a darker shade of it.
                DrawingSupport.Material3D(new HatchBrush(HatchStyle.LargeCheckerBoard, DrawingSupport.GetDarkerColor(color), color));
            }
            else
            {
                DrawingSupport.Material3D(new SolidBrush(color));
            }

            points.Clear();
            double topLevel = soilLayer.TopLevel;
            // The bottom comes from the profile's GetBottomLevel for this layer, not from
            // BottomLevel as in GetExtents.
            double bottomLevel = soilLayer.SoilProfile.GetBottomLevel(soilLayer);
            double screenX = insertionPoint.X - width / 2.0;
            Point2D point1 = GetScreenPoint(info.Projection, screenX, topLevel).GetPointXZ();
            Point2D point2 = GetScreenPoint(info.Projection, screenX + width, topLevel).GetPointXZ();
            Point2D point3 = GetScreenPoint(info.Projection, screenX, bottomLevel).GetPointXZ();
            Point2D point4 = GetScreenPoint(info.Projection, screenX + width, bottomLevel).GetPointXZ();
            points.Clear();
            // This order runs round the rectangle, top-left, top-right, bottom-right, bottom-left,
            // so the polygon does not cross itself.
            points.AddRange(new Point2D[]
                {
                    point1, 
                    point2, 
                    point4, 
                    point3
                });
            DrawingSupport.CreateConvexPolygonBox(points);
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            Color color = Color.WhiteSmoke;
            if(soilLayer.Soil != null)
            {
                color = soilLayer.Soil.Color;
            }

            // With no soil, the label shows translated "NoSoilAssigned" text in red; otherwise it
            // shows the soil name in black.
            string text = LocalizationManager.GetTranslatedText(this, "NoSoilAssigned");
            Brush foreBrush = Brushes.Red;
            Brush backBrush = new SolidBrush(DrawingSupport.GetLighterColor(color));
            Brush penBrush = new SolidBrush(DrawingSupport.GetDarkerColor(color));

            if(soilLayer.Soil != null)
            {
                foreBrush = Brushes.Black;
                text = soilLayer.Soil.Name;
            }

            // The label is centred on the average of the cached corners, which relies on Draw3D
            // having filled them; corners at x 10 and 110 and y 20 and 80 give (60, 50).
            double x = 0.0, y = 0.0;
            foreach(Point2D point in points)
            {
                x += point.X;
                y += point.Y;
            }
            x /= points.Count;
            y /= points.Count;

            DrawingSupport.DrawLabelAtPoint(info, new Point(Convert.ToInt32(x), Convert.ToInt32(y)), text, foreBrush, backBrush, penBrush);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Compares references, so only events raised by this exact soil instance refresh the
            // view.
            if(sender == soilLayer.Soil)
            {
                DataEventPublisher.DoRefreshView(null, null);
            }
        }
    }
}
