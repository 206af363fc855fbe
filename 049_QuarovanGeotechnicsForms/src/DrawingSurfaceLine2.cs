/*
 * Draws a surface line as a 3D polyline through its geometry points, optionally extended
 * horizontally far out to either side, and labels it with its text at mid-span. Dragging moves
 * every geometry point by the drag vector. This happens inside a suspended publishing block that
 * sends a before-change event first and a list-modified event afterwards. The horizon flags are
 * static, so they switch the extensions on or off for all instances at once.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingSurfaceLine2 : DrawingObject
    {
        /// <summary>
        /// The world X that horizon extensions reach on either side.
        /// </summary>
        public const double HorizonDistance = 40e6;
        private int lineDefaultThickness;
        private SurfaceLine2 surfaceLine;

        static DrawingSurfaceLine2()
        {
            // Both extensions start switched off.
            DrawToNegativeInfinity = false;
            DrawToPositiveInfinity = false;
        }

        public static bool DrawToPositiveInfinity { get; set; }
        public static bool DrawToNegativeInfinity { get; set; }

        public DrawingSurfaceLine2()
        {
            Layer = (int)DrawingObjectLayerIndex.SurfaceLine;

            lineDefaultThickness = 2;
            LineColor = Color.Firebrick;
        }

        public override void SetDataObject(object dataobject)
        {
            surfaceLine = dataobject as SurfaceLine2;
        }

        public override object GetDataObject()
        {
            return surfaceLine;
        }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            // Nothing moves when the base reports that the drag was already applied or when the
            // vector is zero.
            if (HasBeenUpdated || vector.IsZero())
            {
                return;
            }

            Translate(surfaceLine, vector);
        }

        public override void Draw3D(GraphicsInfo info)
        {
            if (!surfaceLine.Geometry.Points.Any())
            {
                return;
            }

            info.Graphics.SetIEPDraw3D();

            DrawingSupport.ColorMaterial3D(Color.CornflowerBlue);
            DrawingSupport.Brush3D(Color.Black);

            // The width is at least the field value, which is 2 by default. Draw3D reads the field
            // directly, so overriding the LineDefaultThickness property does not change this
            // minimum.
            DrawingSupport.Pen3D(DashStyle.Solid, Math.Max(lineDefaultThickness, GetThickness(info)), LineColor);

            // toPoint starts at the scaled first point and the loop visits the first point again,
            // so the first segment has zero length: points A, B, C give the segments A-A, A-B and
            // B-C.
            var fromPoint = surfaceLine.Geometry.Points[0].GetPoint3D();
            var toPoint = GetScaled3DPoint(info.Projection, fromPoint);

            foreach (GeometryPoint point in surfaceLine.Geometry.Points)
            {
                var from = toPoint;
                toPoint = GetScaled3DPoint(info.Projection, point.GetPoint3D());
                DrawingSupport.Line3D(from.X, from.Y, from.Z, toPoint.X, toPoint.Y, toPoint.Z);
            }

            if (DrawToPositiveInfinity)
            {
                DrawToHorizon(info.Projection, true);
            }

            if (DrawToNegativeInfinity)
            {
                DrawToHorizon(info.Projection, false);
            }
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            if (!surfaceLine.Geometry.Points.Any())
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(surfaceLine.ToString()))
            {
                return;
            }

            // The label X is the mean of the first and last point X, whatever their order, so 0
            // and 20 give 10; Z is then read from the line at that X.
            double xMax = surfaceLine.Geometry.Points.First().X;
            double xMin = surfaceLine.Geometry.Points.Last().X;
            var xLabel = Convert.ToSingle((xMax + xMin)*0.5);
            
            float zLabel = Convert.ToSingle(surfaceLine.Geometry.GetZAtUnsortedX(xLabel));
            var refPointInScreen = info.Projection.ConvertToScreen(new Point2D(xLabel, zLabel));
            DrawingSupport.DrawLabelAtPoint(info, refPointInScreen, surfaceLine.ToString(), Brushes.DarkSlateGray, Brushes.White, Brushes.DarkSlateGray);
        }

        protected virtual int LineDefaultThickness
        {
            get { return lineDefaultThickness; }
            set { lineDefaultThickness = value; }
        }

        protected Color LineColor { get; set; }

        private void Translate(SurfaceLine2 surfaceline, Vector3D vector)
        {
            // The after-change event sits in the finally block, so listeners receive
            // DataListModified even when a point's translation throws partway through.
            DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
            {
                try
                {
                    // send before event to let undo system store what it needs to store 
                    DataEventPublisher.BeforeChange(surfaceline.Geometry.Points);

                    // translate every point
                    foreach (GeometryPoint point in surfaceline.Geometry.Points)
                    {
                        point.Translate(vector);
                    }
                }
                finally
                {
                    // send after event to let undo system store what it needs to store
                    DataEventPublisher.DataListModified(surfaceline.Geometry.Points);
                }
            });
        }

        private void DrawToHorizon(IProjection projection, bool positive)
        {
            GeometryPoint refPoint;
            double x;
            if (positive)
            {
                // The positive side runs from the last point to X = +40e6 and the negative side
                // from the first point to X = -40e6. Each keeps the reference point's Y and Z, so
                // the extension is horizontal.
                refPoint = surfaceLine.Geometry.Points.Last();
                x = HorizonDistance;
            }
            else
            {
                refPoint = surfaceLine.Geometry.Points.First();
                x = -HorizonDistance;
            }
            var hPoint = new GeometryPoint(x, refPoint.Y, refPoint.Z);
            var p1 = GetScaled3DPoint(projection, refPoint.GetPoint3D());
            var p2 = GetScaled3DPoint(projection, hPoint.GetPoint3D());

            DrawingSupport.Line3D(p1.X, p1.Y, p1.Z, p2.X, p2.Y, p2.Z);
        }
    }
}
