using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// The points clicked while a shape is being inserted, in world coordinates. The spatial editor
    /// draws it while inserting and hands it on with <see cref="ShapeAction.Insert"/> once complete.
    /// </summary>
    public class InsertShape : Shape
    {
        public List<Point2D> Points { get; } = new List<Point2D>();

        /// <summary>
        /// Draws the clicked points joined by lines, and a line from the last point to the mouse.
        /// </summary>
        public override void Draw(GraphicsInfo info)
        {
            var screenPoints = Points.Select(p => info.Projection.ConvertToScreen(p)).ToList();
            if (screenPoints.Count == 0)
            {
                return;
            }
            screenPoints.Add(info.MousePosition);
            using (var pen = new Pen(ForeColor, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
            {
                info.Graphics.DrawLines(pen, screenPoints.ToArray());
            }
            foreach (var point in screenPoints.Take(screenPoints.Count - 1))
            {
                info.Graphics.FillRectangle(Brushes.Black, point.X - 2, point.Y - 2, 5, 5);
            }
        }
    }
}
