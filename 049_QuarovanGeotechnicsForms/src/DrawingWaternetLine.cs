/*
 * Draws a waternet line through the shared point-string base and, when a head line is attached,
 * adds a dashed blue arrow from the line to the head level. Lines that belong to a generated
 * waternet are made non-draggable when the data object is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingWaternetLine : DrawingWaternetPointString
    {
        private WaternetLine waternetLine;

        public DrawingWaternetLine() : base(DragStyle.Line, DashStyle.Dash, Color.Blue, Color.White, (int)DrawingObjectLayerIndex.SurfaceLine) { }

        public override void SetDataObject(object dataObject)
        {
            waternetLine = (WaternetLine)dataObject;
            // Lines of a generated waternet cannot be dragged; all others drag as a line.
            dragStyle = waternetLine.Waternet.IsGenerated ? DragStyle.NoDrag : DragStyle.Line;

            base.SetDataObject(dataObject);
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            if (waternetLine.HeadLine != null)
            {
                // The arrow sits at the midpoint of the first and last point X, or at the mouse's
                // world X while hovered. It runs from the line's Z to the head line's Z at that X
                // and is skipped when the head line returns NaN. The base label is drawn in every
                // case.
                var loc = (waternetLine.Points[0].X + waternetLine.Points[waternetLine.Points.Count - 1].X)/2;
                if (info.Hovered)
                {
                    loc = info.Projection.ConvertToWorld(info.MousePosition).X;
                }

                var zRef = waternetLine.GetZAtX(loc);
                var z = waternetLine.HeadLine.GetZAtX(loc);

                if (!double.IsNaN(z))
                {
                    var p1 = info.Projection.ConvertToScreen(new Point2D(loc,zRef));
                    var p2 = info.Projection.ConvertToScreen(new Point2D(loc, z));
                    var p = new Pen(Color.Blue, 2) { DashStyle = DashStyle.Dash, StartCap = LineCap.Round, EndCap = LineCap.Custom, CustomEndCap = new AdjustableArrowCap(4, 6, true) };
                    info.Graphics.DrawLine(p, p1, p2);
                }
            }
            base.DrawLabel(info);
        }

        public override Nullable<Rectangle> GetExtents(IProjection projection)
        {
            // Uses point X and Z without the projection. Convert.ToInt32 rounds to even, so xMin
            // 0.4 and xMax 10.6 give X 0 and width 10. A missing or empty line falls back to the
            // base extents.
            if (waternetLine != null && waternetLine.Points.Count > 0)
            {
                // The rectangle's Y is the lowest Z and its height is the Z range, so Z values
                // from -3 to 2 give a Y of -3 and a height of 5.
                var xMin = waternetLine.Points[0].X;
                var xMax = waternetLine.Points[0].X;
                var yMin = waternetLine.Points[0].Z;
                var yMax = waternetLine.Points[0].Z;

                foreach (var point in waternetLine.Points)
                {
                    xMin = Math.Min(xMin, point.X);
                    xMax = Math.Max(xMax, point.X);

                    yMin = Math.Min(yMin, point.Z);
                    yMax = Math.Max(yMax, point.Z);
                }

                return new Rectangle(Convert.ToInt32(xMin), Convert.ToInt32(yMin),
                    Convert.ToInt32(xMax - xMin), Convert.ToInt32(yMax - yMin));
            }

            return base.GetExtents(projection);
        }
    }
}
