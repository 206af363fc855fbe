using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingHeadLine : DrawingWaternetPointString
    {
        #region Fields

        private HeadLine headLine;

        #endregion

        public DrawingHeadLine() :
            base(DragStyle.Internal, DashStyle.Dot, System.Drawing.Color.Blue, System.Drawing.Color.White, -11)
        {
        }
        
        public override void SetDataObject(object dataobject)
        {
            headLine = (HeadLine) dataobject;
            // Head lines of a generated waternet cannot be dragged.
            dragStyle = headLine.Waternet.IsGenerated ? DragStyle.Not : DragStyle.Internal;
            base.SetDataObject(dataobject);
        }

        /// <summary>
        /// Bounds are those of the head line's points (x, z) on the screen. A null or empty line
        /// falls back to the base class.
        /// </summary>
        public override Rectangle? GetExtents(IProjection projection)
        {
            if (headLine != null && headLine.Points.Count > 0)
            {
                Point first = projection.ConvertToScreen(headLine.Points[0].GetPointXz());
                int minX = first.X;
                int maxX = first.X;
                int minY = first.Y;
                int maxY = first.Y;
                foreach(GeometryPoint point in headLine.Points)
                {
                    Point screenPoint = projection.ConvertToScreen(point.GetPointXz());
                    minX = Math.Min(minX, screenPoint.X);
                    maxX = Math.Max(maxX, screenPoint.X);
                    minY = Math.Min(minY, screenPoint.Y);
                    maxY = Math.Max(maxY, screenPoint.Y);
                }
                // Example: with factors 10 and -10 and no offsets, points (x 0, z 2) and (x 10,
                // z -3) give the screen rectangle x 0, y -20, width 100, height 50.
                return new Rectangle(minX, minY, maxX - minX, maxY - minY);
            }
            return base.GetExtents(projection);
        }
    }
}
