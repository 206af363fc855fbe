/*
 * Draws a sensor as a cross placed by its RelativeLocation horizontally and its Depth vertically.
 * The projected position from the last Draw3D is kept so ContainsPoint and DrawLabel can use it
 * without projecting again.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Mathematics;

namespace Quarovan.Dam.Forms
{
    public class SensorDrawingObject : DrawingObject
    {
        private Sensor sensor;
        private Point2D point;

        public Color Color { get; set; } = Color.Coral;

        public SensorDrawingObject()
        {
            Layer = -50;
        }

        public override void SetDataObject(object dataObject)
        {
            sensor = (Sensor)dataObject;
        }

        public override object GetDataObject()
        {
            return sensor;
        }
        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);

            DrawingSupport.Pen3D(DashStyle.Solid, 3, Color);

            if(sensor != null)
            {
                var point3D = new Point3D();
                // The sensor lies in the X–Z plane: Y is fixed at 0 and Depth becomes the vertical
                // Z coordinate.
                var sensorPoint3D = new Point3D(sensor.RelativeLocation, 0, sensor.Depth);
                GetScaled3DPoint(info.Projection, new Point3D(sensorPoint3D.X, sensorPoint3D.Y, sensorPoint3D.Z), ref point3D);
                DrawingSupport.Cross_Symbol3D(point3D.X, point3D.Z, 10);

                // Stores the projected X and Z as the screen position used later for hit testing
                // and for anchoring the label.
                point = new Point2D(point3D.X, point3D.Z);
            }

        }

        /// <summary>
        /// Returns false until Draw3D has stored a point; after that, a click is a hit when it lies
        /// within a tolerance of 3 of that point.
        /// </summary>
        public override bool ContainsPoint(IProjection projection, Point screenPoint)
        {
            var screenHit = new Point2D(screenPoint.X, screenPoint.Y);
            if (point != null)
            {
                if (Routines2D.DetermineIfPointsCoincide(point, screenHit, 3))
                {
                    return true;
                }
            }
            return false;
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            var point3DLabel = new Point(System.Convert.ToInt32(point.X), System.Convert.ToInt32(point.Y));
            // The label box is offset 20 to the right of the sensor's screen point and 20 above
            // it.
            var point3DDisplaced = new Point(point3DLabel.X + 20, point3DLabel.Y - 20);
            DrawingSupport.DrawLabelAtPoint(info, point3DLabel, point3DDisplaced, sensor.Name, Brushes.Black, Brushes.LemonChiffon, Brushes.DarkSlateGray);
        }
    }
}
