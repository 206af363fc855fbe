using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// A Polygon that can be drawn on the map
    /// </summary>
    public class PolygonShape : Shape
    {
        public Color Color { get; set; } = Color.Teal;

        /// <summary>
        /// These are screen points, drawn as they stand and not converted through a projection.
        /// </summary>
        public List<Point> Points { get; } = new List<Point>();

        public PolygonShape(Color color)
        {
            Color = color;
        }

        public bool Visible { get; set; }

        /// <summary>
        /// Returns no hit or extents, so the polygon is never selected.
        /// </summary>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            return false;
        }

        public override Rectangle? GetExtents(IProjection projection)
        {
            return null;
        }

        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="info">The graphics info.</param>
        public override void Draw(GraphicsInfo info)
        {
            if (!Visible) return;

            // fill in the polygon and make it semi transparent
            info.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Two points give a degenerate polygon that shows as a single line.
            if (Points.Count > 1)
            {
                info.Graphics.DrawPolygon(new Pen(Color, 1), Points.ToArray());
                info.Graphics.FillPolygon(new SolidBrush(Color.FromArgb(25, Color)), Points.ToArray());
            }
        }
    }
}
