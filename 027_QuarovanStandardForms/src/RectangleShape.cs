/*
 * A semi-transparent rectangle spanned by two screen points, drawn only while Visible is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// A Rectangle that can be drawn on the map
    /// </summary>
    public class RectangleShape : Shape
    {
        public Color Color { get; set; } = Color.Teal;

        public RectangleShape(Color color)
        {
            Color = color;
        }

        public Point StartPoint { get; set; }
        
        public Point EndPoint { get; set; }
        
        public bool Visible { get; set; }

        public override bool ContainsPoint(IProjection projection, Point point)
        {
            return false;
        }

        public override Rectangle? GetExtents(IProjection projection)
        {
            return null;
        }

        public override void Draw(GraphicsInfo info)
        {
            if (!Visible) return;

            // fill in the rectangle and make it semi transparent
            info.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Normalizes the corners so any drag direction works: start (50, 30) and end (10, 70)
            // give x 10, y 30, width 40, height 40.
            var rectangle = new Rectangle(
                Math.Min(StartPoint.X, EndPoint.X), 
                Math.Min(StartPoint.Y, EndPoint.Y), 
                Math.Abs(EndPoint.X - StartPoint.X), 
                Math.Abs(EndPoint.Y - StartPoint.Y));

            // The path is kept in the inherited field, but the overrides above report no hit and
            // no extents regardless of it.
            path = new GraphicsPath();
            path.AddRectangle(rectangle);
            info.Graphics.DrawPath(new Pen(Color, 1), path);
            // Alpha 25 of 255 makes the fill about ten percent opaque over the one-pixel outline.
            info.Graphics.FillPath(new SolidBrush(Color.FromArgb(25, Color)), path);
        }
    }
}
