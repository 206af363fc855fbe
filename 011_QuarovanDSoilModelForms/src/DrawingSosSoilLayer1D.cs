using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.DSoilModel.Data;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;
using PointInPolygon = Quarovan.Mathematics.PointInPolygon;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;

// ReSharper disable once CheckNamespace
namespace Quarovan.DSoilModel.Forms
{
    public class DrawingSosSoilLayer1D: DrawingObject
    {
        private SosSoilLayer1D soilLayer;
        private readonly List<Point2D> points = new List<Point2D>();
        private GeometryPoint insertionPoint = new GeometryPoint(0, 0, 0);
        private double width = 10;

        /// <summary>
        ///  Default Constructor, which set Layer
        /// </summary>
        public DrawingSosSoilLayer1D()
        {
            // The handler is attached to a static publisher here and never detached in this class,
            // so the publisher keeps a reference to every instance.
            Layer = 10;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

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

        /// <summary>
        /// Sets the soil layer this drawing object is linked to
        /// </summary>
        /// <param name="dataObject">The soil layer</param>
        public override void SetDataObject(object dataObject)
        {
            soilLayer = (SosSoilLayer1D) dataObject;
        }

        /// <summary>
        /// Gets the soil layer this drawing object is linked to
        /// </summary>
        /// <returns>The soil layer</returns>
        public override object GetDataObject()
        {
            return soilLayer;
        }

        /// <summary>
        /// Only for drag and drop: 
        /// can anything be dropped on this object
        /// </summary>
        /// <param name="data">The data or object that gets dropped</param>
        /// <returns><c>true</c> if some data can be dropped via drag and drop, <c>false</c> otherwise</returns>
        public override bool AllowDrop(object data)
        {
            return (data is Soil);
        }

        /// <summary>
        /// Only for drag and drop: 
        /// Drop an object on this DrawingModel
        /// </summary>
        /// <param name="data">The object to drop</param>
        public override void Drop(object data)
        {
            UndoRedoManager.Instance.BeginAction();
            // The soil is assigned between BeginAction and EndAction, so the drop can be undone as
            // one step.
            soilLayer.Soil = (Soil) data;
            UndoRedoManager.Instance.EndAction();
        }

        /// <summary>
        /// Getting the extents (a rectangle) of this 3D drawing object,
        /// it is used for instance to define if a mouse coordinate
        /// points to this object
        /// </summary>
        /// <param name="projection">A projection object which
        /// handles the conversion between the world and screen
        /// coordinate system (needed for 3D) </param>
        /// <returns>The rectangle which contains this object</returns>
        public override Rectangle? GetExtents(IProjection projection)
        {
            if (points.Count > 0)
            {
                // calculate extents
                double minX = points[0].X;
                double maxX = points[0].X;
                double minY = points[0].Y;
                double maxY = points[0].Y;
                foreach (var point in points)
                {
                    minX = Math.Min(minX, point.X);
                    maxX = Math.Max(maxX, point.X);
                    minY = Math.Min(minY, point.Y);
                    maxY = Math.Max(maxY, point.Y);
                }

                // Adapt extects if Best Case and/or Worst Case is shown
                GetExtentsForSosInfo(projection, ref minX, ref maxX, ref minY, ref maxY);

                return new Rectangle(Convert.ToInt32(minX), Convert.ToInt32(minY),
                    Convert.ToInt32(maxX - minX), Convert.ToInt32(maxY - minY));
            }
            else
            {
                // Before the first paint there are no screen corners yet, so the box is built from
                // the layer's own top and bottom levels around InsertionPoint, and then projected.
                Point2D topLeft = new Point2D(InsertionPoint.X - width / 2, soilLayer.TopLevel);
                Point2D bottomRight = new Point2D(InsertionPoint.X + width / 2, soilLayer.BottomLevel);
                Point topLeftScreen = projection.ConvertToScreen(topLeft);
                Point bottomRightScreen = projection.ConvertToScreen(bottomRight);
                return new Rectangle(topLeftScreen.X, topLeftScreen.Y,
                    bottomRightScreen.X - topLeftScreen.X,
                    bottomRightScreen.Y - topLeftScreen.Y);
            }
        }

        /// <summary>
        /// Getting the extents (a rectangle) of this 3D drawing object,
        /// it is used for instance to define if a mouse coordinate
        /// points to this object
        /// </summary>
        /// <param name="projection">A projection object which
        /// handles the conversion between the world and screen
        /// coordinate system (needed for 3D) </param>
        /// <param name="point">Point containing the coordinate to test for</param>
        /// <returns><c>true</c> if the given point is contained within this object, <c>false</c> otherwise</returns>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            // The hit test uses the screen-space corners from the last Draw3D, so the point is
            // compared in screen pixels and the projection is not used.
            var piipResult = Routines2D.CheckIfPointIsInPolygon(points, point.X, point.Y);
            return PointInPolygon.Outside != piipResult;
        }

        /// <summary>
        /// Draws the shape of the polygon in 3D
        /// </summary>
        /// <param name="info">Class which contains the calling parameters
        ///  (like graphic, projection, etc)</param>
        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);
            short drawingThickness = (short)(info.Selected ? 3 : 1);
            DrawingSupport.Pen3D(DashStyle.Solid, drawingThickness, Color.Black);
            Color fillColor = Color.WhiteSmoke;
            if (soilLayer.Soil != null)
            {
                fillColor = soilLayer.Soil.Color;
            }
            // Pure white gets nudged to 253,253,253, so a white soil is drawn with a colour that
            // is not exactly Color.White; the alpha value is kept.
            if (fillColor == Color.White)
            {
                fillColor = Color.FromArgb(fillColor.A, 253, 253, 253);
            }

            if (info.Selected)
            {
                DrawingSupport.Material3D(new HatchBrush(
                    HatchStyle.LargeCheckerBoard,
                    DrawingSupport.GetDarkerColor(fillColor),
                    fillColor));
            }
            else
            {
                DrawingSupport.Material3D(new SolidBrush(fillColor));
            }

            // Draw3D rebuilds the screen-space corners on every paint, and GetExtents,
            // ContainsPoint and DrawLabel all read them, so before the first paint those methods
            // see an empty list.
            points.Clear();

            double topLevel = soilLayer.TopLevel;
            // The bottom comes from the profile, not from the layer's own BottomLevel, so the
            // column reaches down to wherever the profile says this layer ends.
            double bottomLevel = soilLayer.SoilProfile.GetBottomLevel(soilLayer);
            double left = insertionPoint.X - width / 2;
            Point2D soilLayer1PointTopLeftXZ = GetScreenPoint(info.Projection, left, topLevel).GetPointXZ();
            Point2D soilLayer1PointTopRightXZ = GetScreenPoint(info.Projection, left + width, topLevel).GetPointXZ();
            Point2D soilLayer1PointBottomLeftXZ = GetScreenPoint(info.Projection, left, bottomLevel).GetPointXZ();
            Point2D soilLayer1PointBottomRightXZ = GetScreenPoint(info.Projection, left + width, bottomLevel).GetPointXZ();

            points.Clear();
            // Corner order is top-left, top-right, bottom-right, bottom-left, going round the box;
            // DrawLabelsForSosInfo reads points[0] and points[1] as the top edge.
            points.AddRange(new[]
            {
                soilLayer1PointTopLeftXZ,
                soilLayer1PointTopRightXZ,
                soilLayer1PointBottomRightXZ,
                soilLayer1PointBottomLeftXZ
            });
            DrawingSupport.CreateConvexPolygonBox(points);

            // Draw WorstCase (if present)
            DrawSosInformation(info, drawingThickness, soilLayer1PointTopLeftXZ, soilLayer1PointTopRightXZ);
        }

        /// <summary>
        /// Draws the label and possible other text of the 3D object
        /// </summary>
        /// <param name="info">Class which contains the calling parameters
        ///  (like graphic, projection, etc)</param>
        public override void DrawLabel(GraphicsInfo info)
        {
            Color bgcolor = Color.WhiteSmoke;
            if (soilLayer.Soil != null)
            {
                bgcolor = soilLayer.Soil.Color;
            }
            string text = "No soil assigned";
            Brush brush = Brushes.Red;
            Brush brush1 = new SolidBrush(DrawingSupport.GetLighterColor(bgcolor));
            Brush brush2 = new SolidBrush(DrawingSupport.GetDarkerColor(bgcolor));

            if (soilLayer.Soil != null)
            {
                brush = Brushes.Black;
                text = soilLayer.Soil.Name;
            }

            // The label sits at the average of the four corners. With an empty list the division
            // by zero gives NaN, so this relies on Draw3D having run first.
            double centerX = 0, centerY = 0;
            foreach (Point2D point in points)
            {
                centerX += point.X;
                centerY += point.Y;
            }
            centerX /= points.Count;
            centerY /= points.Count;

            DrawingSupport.DrawLabelAtPoint(info,
                new Point(Convert.ToInt32(centerX), Convert.ToInt32(centerY)),
                text,
                brush, brush1, brush2
            );

            // Label WorstCase
            DrawLabelsForSosInfo(info);
        }

        #region Drawing Best and Worst Case SoilInfos

        /// <summary>
        /// Adapts the extensions if Best Case Soil and/or Worst Case Soil exist(s) 
        /// </summary>
        /// <param name="minX">Minimal X value of this 3D drawing object (probably updated)</param>
        /// <param name="maxX">Maximum X value of this 3D drawing object (probably updated)</param>
        /// <param name="minY">Minimal Y value of this 3D drawing object (not used in method)</param>
        /// <param name="maxY">Maximum Y value of this 3D drawing object (not used in method)</param>
        /// <param name="projection">A projection object which
        /// handles the conversion between the world and screen
        /// coordinate system (needed for 3D) </param>
        private void GetExtentsForSosInfo(IProjection projection, ref double minX, ref double maxX, ref double minY,
            ref double maxY)
        {
            if (soilLayer.MaximumTopLevel != null)
            {
                if (soilLayer.MinimumTopLevel != null)
                {
                    Point2D minPoint = GetScreenPoint(projection, 0, (double) soilLayer.MinimumTopLevel).GetPointXZ();
                    Point2D maxPoint = GetScreenPoint(projection, 0, (double) soilLayer.MaximumTopLevel).GetPointXZ();
                    // Screen Y grows downwards, so the maximum top level gives the smaller Y and
                    // the minimum top level gives the larger Y.
                    minY = Math.Min(minY, maxPoint.Y);
                    maxY = Math.Max(maxY, minPoint.Y);
                    // The box is widened to the right by 75% of its width, which matches xEnd in
                    // DrawSosInformation. Example: minX 100, maxX 140 gives a new maxX of 170.
                    maxX = maxX + (maxX - minX) * 0.75;
                }
            }
        }

        /// <summary>
        /// Draws the info on Best Case and/or Worst Case for 3D drawing object
        /// </summary>
        /// <param name="info">Class which contains the calling parameters
        ///  (like graphic, projection, etc)</param>
        /// <param name="thickness">Width off probably drawn line</param>
        /// <param name="topLeft">Top Left origin of the drawn object</param>
        /// <param name="topRight">Top Right origin of the drawn object</param>
        private void DrawSosInformation(GraphicsInfo info, short thickness, Point2D topLeft, Point2D topRight)
        {
            if (soilLayer.MaximumTopLevel != null)
            {
                if (soilLayer.MinimumTopLevel != null)
                {
                    if (info.Selected)
                    {
                        // The lime pen only replaces the black pen set in Draw3D, and only when
                        // the item is selected. Otherwise the markers reuse the black pen.
                        DrawingSupport.Pen3D(DashStyle.Solid, thickness, Color.Lime);
                    }

                    // Offsets are fractions of the column's screen width. Example: a width of 40
                    // puts xFrom 2, xTop 8 and xEnd 30 pixels to the right of the column.
                    double width = topRight.X - topLeft.X;
                    double xFrom = topRight.X + width * 0.05;
                    double xTop = topRight.X + width * 0.20;
                    double xEnd = topRight.X + width * 0.75;
                    DrawingSupport.Line3D(xFrom, topLeft.Y, xTop, topRight.Y);

                    //Information: Max
                    double maxInformation = GetScreenPoint(info.Projection, 0, (double) soilLayer.MaximumTopLevel)
                        .GetPointXZ().Y;
                    DrawingSupport.Line3D(xTop, topRight.Y, xTop, maxInformation);
                    DrawingSupport.Line3D(xTop, maxInformation, xEnd, maxInformation);

                    //Information: Min
                    double minInformation = GetScreenPoint(info.Projection, 0, (double) soilLayer.MinimumTopLevel)
                        .GetPointXZ().Y;
                    DrawingSupport.Line3D(xTop, topRight.Y, xTop, minInformation);
                    DrawingSupport.Line3D(xTop, minInformation, xEnd, minInformation);
                }
            }
        }

        /// <summary>
        /// Draws the labels of the Best and/or Worst Case for 3D drawing object
        /// </summary>
        /// <param name="info">Class which contains the calling parameters
        ///  (like graphic, projection, etc)</param>
        private void DrawLabelsForSosInfo(GraphicsInfo info)
        {
            if (soilLayer.MaximumTopLevel != null)
            {
                if (soilLayer.MinimumTopLevel != null)
                {
                    Color bgcolor = Color.WhiteSmoke;
                    Brush brush = Brushes.Black;
                    Brush brush1 = new SolidBrush(DrawingSupport.GetLighterColor(bgcolor));
                    Brush brush2 = new SolidBrush(DrawingSupport.GetDarkerColor(bgcolor));

                    double width = points[1].X - points[0].X;
                    // The labels sit 80% of the column width to the right of it, which is past the
                    // marker lines ending at 75%.
                    double xLabel = points[1].X + width * 0.80;
                    double yMaxLabel = GetScreenPoint(info.Projection, 0, (double) soilLayer.MaximumTopLevel).GetPointXZ().
                        Y;
                    DrawingSupport.DrawLabelAtPoint(info,
                        new Point(Convert.ToInt32(xLabel), Convert.ToInt32(yMaxLabel)),
                        @"Max",
                        brush, brush1, brush2
                    );

                    double yMinLabel = GetScreenPoint(info.Projection, 0, (double) soilLayer.MinimumTopLevel).GetPointXZ().
                        Y;
                    // If the Max and Min markers are closer together than one label height, Min is
                    // moved right by the width of "Max" so the two labels do not overlap.
                    if (Math.Abs(yMaxLabel - yMinLabel) < DrawingSupport.GetLabelTextHeigt(@"Max", info.Graphics))
                    {
                        xLabel = xLabel + DrawingSupport.GetLabelTextWidth(@"Max", info.Graphics);
                    }
                    DrawingSupport.DrawLabelAtPoint(info,
                        new Point(Convert.ToInt32(xLabel), Convert.ToInt32(yMinLabel)),
                        @"Min",
                        brush, brush1, brush2
                    );
                }
            }
        }

        #endregion

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only changes to this layer's own soil object cause a redraw, for example a new soil
            // colour or name.
            if (ReferenceEquals(sender, soilLayer.Soil))
            {
                //trigger paint of drawing so idle view references of layer will be updated
                DataEventPublisher.DoRefreshView();
            }
        }
    }
}
