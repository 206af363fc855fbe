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
        /// Bounds come from the head line's own point coordinates. A null or empty line falls back
        /// to the base class.
        /// </summary>
        public override Rectangle? GetExtents(IProjection projection)
        {
            if (headLine != null && headLine.Points.Count > 0)
            {
                double minX = headLine.Points[0].X;
                double maxX = headLine.Points[0].X;
                double minY = headLine.Points[0].Y;
                double maxY = headLine.Points[0].Y;
                foreach(GeometryPoint point in headLine.Points)
                {
                    minX = Math.Min(minX, point.X);
                    maxX = Math.Max(maxX, point.X);
                    minY = Math.Min(minY, point.Y);
                    maxY = Math.Max(maxY, point.Y);
                }
                // Example: points (0, 2) and (10, -3) give the rectangle x 0, y -3, width 10,
                // height 5.
                return new Rectangle(Convert.ToInt32(minX), Convert.ToInt32(minY), Convert.ToInt32(maxX - minX), Convert.ToInt32(maxY - minY));
            }
            return base.GetExtents(projection);
        }
    }
}
