/*
 * Draws a surface line as a solid polyline, 3 wide, in Color (salmon by default) on layer -20,
 * projecting each point with GetScaled3DPoint and joining consecutive pairs.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Mathematics;

namespace Quarovan.Dam.Forms
{
    public class SurfaceLineDrawingObject : DrawingObject
    {
        private GeometryPointString surfaceLine;

        public Color Color { get; set; } = Color.Salmon;

        public SurfaceLineDrawingObject()
        {
            Layer = -20;
        }

        public override void SetDataObject(object dataObject)
        {
            // The cast accepts null but throws InvalidCastException for any type other than
            // GeometryPointString.
            surfaceLine = (GeometryPointString)dataObject;
        }

        public override object GetDataObject()
        {
            return surfaceLine;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);
            DrawingSupport.ColorMaterial3D(Color.CornflowerBlue); // default material: frontcolor=color; backcolor=black; shininess=0
            DrawingSupport.Brush3D(Color.Black);
            var points = surfaceLine.Points;

            DrawingSupport.Pen3D(DashStyle.Solid, 3, Color);
            // n points give n - 1 segments: 5 points draw 4 lines, and a single point draws none.
            for (int i = 0; i < points.Count - 1; ++i)
            {
                var startPoint3D = new Point3D();
                var endPoint3D = new Point3D();

               GetScaled3DPoint(info.Projection, points[i].GetPoint3D(), ref startPoint3D);
               GetScaled3DPoint(info.Projection, points[i + 1].GetPoint3D(), ref endPoint3D);

               DrawingSupport.Line3D(startPoint3D, endPoint3D);
            }
        }   
    }
}
