/*
 * Draws a legend near the top-right corner: a colored 12-pixel square and a text label for each
 * item, stacked downward on a semi-transparent white panel that is sized to the widest label.
 * LegendItem pairs a color with its text, and the item list is also read and replaced through
 * DataObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
namespace Quarovan.Standard.Forms
{
    public class LegendShape : Shape
    {
        public List<LegendItem> LegendItems { get; set; }

        public override bool ContainsPoint(IProjection projection, Point point)
        {
            return false;
        }

        public override Rectangle? GetExtents(IProjection projection)
        {
            return null;
        }
        
        /// <summary>
        /// LegendItems must be set before drawing; each row is 19 pixels tall, a 12-pixel swatch
        /// plus a 7-pixel gap.
        /// </summary>
        public override void Draw(GraphicsInfo info)
        {
            Pen pen = new Pen(Color.Black);
            Brush brush = new SolidBrush(Color.Black);
            Font font = new Font(FontFamily.GenericSansSerif, 8);

            int width = 0;
            foreach (LegendItem item in LegendItems)
            {
                width = Math.Max(width, GetTextSize(item.Text, info.Graphics, font));
            }

            var x = 10;
            // Here y is the horizontal swatch position and x the vertical one. The panel's right
            // edge lands 10 pixels inside info.Width: with a width of 60 and info.Width of 400, y
            // is 317, and the panel starts at 314 with width 76, ending at 390.
            var y = info.Width - 10 - width - 10 - 3;
            var originX = y - 3;
            var originY = x - 3;
            var legendWidth = (12 + 1) + width + 3;
            // The panel starts at 7 and ends at 19n+7, while the last swatch ends at 19n+3,
            // leaving 4 pixels below it.
            var legendHeight = LegendItems.Count * (12 + 6 + 1);

            var background = new Rectangle(originX, originY, legendWidth, legendHeight);
            // Alpha 192 of 255 lets the content underneath show partly through.
            var backgroundBrush = new SolidBrush(Color.FromArgb(192, Color.White));
            info.Graphics.FillRectangle(backgroundBrush, background);
            info.Graphics.DrawRectangle(pen, background);

            for (int i = 0; i < LegendItems.Count; i++)
            {
                Brush itemBrush = new SolidBrush(LegendItems[i].Color);
                info.Graphics.FillRectangle(itemBrush, y, x, 12, 12);
                info.Graphics.DrawRectangle(pen, y, x, 12, 12);

                // The label starts 1 pixel right of its swatch and shares its top edge.
                info.Graphics.DrawString(LegendItems[i].Text, font, brush, Convert.ToSingle(y + 12+1), Convert.ToSingle(x));
                x = x + 12+6+1;
            }
        }

        private int GetTextSize(string text, Graphics graphics, Font font)
        {
            return Convert.ToInt32(graphics.MeasureString(text, font).Width);
        }

        public override object DataObject
        {
            get
            {
                return LegendItems;
            }
            set
            {
                // Any value that is not a List<LegendItem> throws InvalidCastException; null
                // clears the list.
                LegendItems = (List<LegendItem>) value;
            }
        }
    }



    public class LegendItem
    {
        public LegendItem()
        {
        }

        public LegendItem(Color color, string text)
        {
            Color = color;
            Text = text;
        }

        public Color Color { get; set; }
        public string Text { get; set; }
    }
}
