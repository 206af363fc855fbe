/*
 * Draws a redesigned surface line as a dotted polyline, 3 wide, in Color (lime by default) on
 * layer -50; SetDataObject supplies the line and Draw3D joins each pair of consecutive points.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Mathematics;

namespace Quarovan.Dam.Forms
{
    public class RedesignedSurfaceLineDrawingObject : DrawingObject
    {
        private GeometryPointString redesignedSurfaceLine;

        public Color Color { get; set; } = Color.Lime;

        public RedesignedSurfaceLineDrawingObject()
        {
            Layer = -50;
        }

        public override void SetDataObject(object dataObject)
        {
            // Null is accepted and makes Draw3D draw nothing; any type other than
            // GeometryPointString throws InvalidCastException.
            redesignedSurfaceLine = (GeometryPointString)dataObject;
        }

        public override object GetDataObject()
        {
            return redesignedSurfaceLine;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            if (redesignedSurfaceLine != null)
            {
                DrawingSupport.SetIEPDraw3D(info.Graphics);
                DrawingSupport.ColorMaterial3D(Color.CornflowerBlue); // default material: frontcolor=color; backcolor=black; shininess=0
                DrawingSupport.Brush3D(Color.Black);

                var points = redesignedSurfaceLine.Points;

                DrawingSupport.Pen3D(DashStyle.Dot, 3, Color);
                // n points give n - 1 segments, so 4 points give 3; a line with fewer than two
                // points draws nothing.
                for (int i = 0; i < points.Count - 1; ++i)
                {
                    var startPoint3D = new Point3D();
                    var endPoint3D = new Point3D();
                    GetScaled3DPoint(info.Projection, points[i].GetPoint3D(), ref startPoint3D);
                    GetScaled3DPoint(info.Projection, points[i + 1].GetPoint3D(), ref endPoint3D);

                    DrawingSupport.Line3D(startPoint3D.X, startPoint3D.Y, startPoint3D.Z, endPoint3D.X, endPoint3D.Y, endPoint3D.Z);
                }
            }
        }
    }
}
