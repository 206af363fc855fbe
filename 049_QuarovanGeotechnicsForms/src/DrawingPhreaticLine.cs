using System;
using System.Drawing;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;

namespace Quarovan.Geotechnics.Forms
{
    /// <summary>
    /// Drawing for Phreatic Lines
    /// </summary>
    /// <seealso cref="DrawingWaternetPointString" />
    public class DrawingPhreaticLine : DrawingWaternetPointString
    {
        private PhreaticLine phreaticLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingPhreaticLine"/> class.
        /// </summary>
        public DrawingPhreaticLine() : base(Geometry.Forms.DragStyle.CalculateHorizontal, Color.Blue, Color.White, -19)
        {
        }

        /// <summary>
        /// Sets the data object.
        /// </summary>
        /// <param name="dataobject">The data object.</param>
        public override void SetDataObject(object dataobject)
        {
            // The cast throws on an object that is not a PhreaticLine, and the Waternet access
            // below throws when it is null.
            phreaticLine = (PhreaticLine) dataobject;

            // Lines of a generated waternet cannot be dragged; other lines are dragged with
            // horizontal calculation.
            dragStyle = phreaticLine.Waternet.IsGenerated
                ? Geometry.Forms.DragStyle.None
                : Geometry.Forms.DragStyle.CalculateHorizontal;

            // The drag style is set before the base call so the base sees the chosen style.
            base.SetDataObject(dataobject);
        }

        /// <summary>
        /// Gets the extents.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <returns></returns>
        public override Rectangle? GetExtents(IProjection projection)
        {
            // Without a line or points, the extents come from the base class.
            if (phreaticLine != null && phreaticLine.Points.Count > 0)
            {
                // Extents start from the first point so the min and max are taken over real
                // points, not from zero. The points (x, z) are taken in screen coordinates.
                var first = projection.ConvertToScreen(phreaticLine.Points[0].GetPointXz());
                var xright = first.X;
                var xleft = first.X;
                var ytop = first.Y;
                var ybottom = first.Y;
                foreach (var point in phreaticLine.Points)
                {
                    var screenPoint = projection.ConvertToScreen(point.GetPointXz());
                    xleft = Math.Min(xleft, screenPoint.X);
                    xright = Math.Max(xright, screenPoint.X);
                    ytop = Math.Min(ytop, screenPoint.Y);
                    ybottom = Math.Max(ybottom, screenPoint.Y);
                }

                return new Rectangle(xleft, ytop, xright - xleft, ybottom - ytop);
            }

            return base.GetExtents(projection);
        }
    }
}
