/*
 * Draws a soil layer as a coloured band between its top and bottom levels, placed at XPosition and
 * as wide as Probability (at least 1), and accepts a soil dropped onto it. Draw3D stores the
 * band's screen corners. GetExtents, ContainsPoint and DrawLabel all work from those stored
 * corners, so they reflect the last drawn state. A change event for the layer's soil triggers a
 * view refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;
using PointInPolygon = Quarovan.Mathematics.PointInPolygon;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using GeometryObject = Quarovan.Geometry.GeometryObject;

namespace Quarovan.DSoilModel.Forms
{
    public class DrawingLayerObsolete : Geometry.Forms.DrawingObject
    {
        /// <summary>
        /// SetDataObject fills this through a direct cast, so a non-null object of another type
        /// throws there.
        /// </summary>
        private SoilLayer1D soilLayer;
        private double xPosition;
        /// <summary>
        /// Screen corners of the band from the last Draw3D call, in the order top left, top right,
        /// bottom right, bottom left.
        /// </summary>
        private List<Point2D> points = new List<Point2D>();
        /// <summary>
        /// Band width along world X; Draw3D uses at least 1, so a value of 0 still draws a band 1
        /// wide.
        /// </summary>
        private double probability = 100;

        public DrawingLayerObsolete()
        {
            Layer = 10;
            // Listens to every after-change event; the handler reacts only to this layer's soil.
            DataEventPublisher.OnAfterChange += new EventHandler<PublishEventArgs>(DataEventPublisher_OnAfterChange);
        }

        public double XPosition
        {
            get { return xPosition; }
            set { xPosition = value; }
        }

        public double Probability
        {
            get { return probability; }
            set { probability = value; }
        }

        #region DataObject

        public override void SetDataObject(object dataObject)
        {
            soilLayer = (SoilLayer1D)dataObject;
        }

        public override object GetDataObject()
        {
            return soilLayer;
        }

        #endregion

        #region Drag Drop

        public override bool AllowDrop(object data)
        {
            return (data is Soil);
        }

        /// <summary>
        /// The soil assignment is wrapped in a single undo action.
        /// </summary>
        public override void Drop(object data)
        {
            UndoRedoManager.Instance.BeginAction();
            soilLayer.Soil = (Soil)data;
            UndoRedoManager.Instance.EndAction();
        }

        #endregion

        #region Extents

        public override Rectangle? GetExtents(IProjection projection)
        {
            // Bounding box of the stored screen corners, rounded to whole pixels; null before the
            // first draw.
            if (points.Count > 0)
            {
                double minX = points[0].X; double maxX = points[0].X; double minY = points[0].Y; double maxY = points[0].Y;
                foreach (Point2D p in points)
                {
                    minX = Math.Min(minX, p.X);
                    maxX = Math.Max(maxX, p.X);
                    minY = Math.Min(minY, p.Y);
                    maxY = Math.Max(maxY, p.Y);
                }
                return new Rectangle(Convert.ToInt32(minX), Convert.ToInt32(minY), Convert.ToInt32(maxX - minX), Convert.ToInt32(maxY - minY));
            }
            else
            {
                return null;
            }
        }

        #endregion

        public override bool ContainsPoint(IProjection projection, Point point)
        {
            // The screen point is tested against the stored corners, and points on the edge count
            // as inside.
            return Routines2D.CheckIfPointIsInPolygon(points, point.X, point.Y) != PointInPolygon.Outside;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);

            var thickness = (short)(info.Selected ? 3 : 1);
            DrawingSupport.Pen3D(System.Drawing.Drawing2D.DashStyle.Solid, thickness, Color.Black);

            var color = Color.WhiteSmoke;

            if (soilLayer.Soil != null)
            {
                color = soilLayer.Soil.Color;
            }

            // Pure white is replaced by a near-white with the same alpha.
            if (color == Color.White)
            {
                color = Color.FromArgb(color.A, 253, 253, 253);
            }

            if (info.Selected)
            {
                DrawingSupport.Material3D(new HatchBrush(HatchStyle.LargeCheckerBoard, DrawingSupport.GetDarkerColor(color), color));
            }
            else
            {
              DrawingSupport.Material3D(new SolidBrush(color));
            }

            points.Clear();
            double topLevel = soilLayer.TopLevel;
            double bottomLevel = soilLayer.BottomLevel;
            double tempXPosition = xPosition;
            // Each corner comes from the base class's screen projection of an x position and
            // level, reduced to its X and Z.
            Point2D upPointLeft = base.GetScreenPoint(info.Projection, tempXPosition, topLevel).GetPointXZ();
            Point2D upPointRight = base.GetScreenPoint(info.Projection, tempXPosition + Math.Max(1, probability), topLevel).GetPointXZ();
            Point2D downPointLeft = base.GetScreenPoint(info.Projection, tempXPosition, bottomLevel).GetPointXZ();
            Point2D downPointRight = base.GetScreenPoint(info.Projection, tempXPosition + Math.Max(1, probability), bottomLevel).GetPointXZ();
            points.Clear();

            points.AddRange(new[] { upPointLeft, upPointRight, downPointRight, downPointLeft });
                            
            DrawingSupport.CreateConvexPolygonBox(points);
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            var color = Color.WhiteSmoke;

            if (soilLayer.Soil != null)
            {
                color = soilLayer.Soil.Color;
            }

            // Without a soil the label reads in red; with one it shows the soil's name in black.
            string sLabel = "No soil assigned";
            Brush labelBrush = Brushes.Red;
            Brush backLineBrush = new SolidBrush(DrawingSupport.GetLighterColor(color));
            Brush backLineLineBrush = new SolidBrush(DrawingSupport.GetDarkerColor(color));

            if (soilLayer.Soil != null)
            {
                labelBrush = Brushes.Black;
                sLabel = soilLayer.Soil.Name;
            }

            // The label sits at the average of the stored corners, which is the centre of the
            // rectangular band.
            double totalX = 0;
            double totalY = 0;
            foreach (Point2D p in points)
            {
                totalX += p.X;
                totalY += p.Y;
            }
            totalX /= points.Count;
            totalY /= points.Count;

            DrawingSupport.DrawLabelAtPoint(info, new Point(Convert.ToInt32(totalX), Convert.ToInt32(totalY)), sLabel, labelBrush, backLineBrush, backLineLineBrush);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // if the soil of the layer has been changed then refresh the view to update the label
            if (sender == soilLayer.Soil)
            {
                DataEventPublisher.DoRefreshView(null, null);
            }
        }
    }
}
