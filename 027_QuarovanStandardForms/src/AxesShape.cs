/*
 * Draws a light gray reference grid with world-coordinate labels over the part of the projected
 * view that is currently visible. Draw first picks a round world origin inside the visible clip
 * bounds, and a round world step worth about 80 screen pixels. It then walks 50 steps either side
 * of that origin along each axis. Each world position is converted back to screen space, and a
 * line is drawn only if it lands inside the clip. All the helpers share one rounding scheme,
 * Round, which snaps a value to a power of ten.
 */
using System.Drawing;
using System;
using System.Drawing.Drawing2D;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    public class AxesShape : Shape
    {
        #region Shape Members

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
            const int numberOfTicks = 50;
            const int pixelBetweenTicks = 80;

            const int lineWidth = 1;

            // Each axis gets 100 steps, from -50 to 49 around the start value; at 80-pixel spacing
            // that reaches about 4000 pixels either way, and the bounds checks below skip whatever
            // falls off screen.
            int visibleXTicks = numberOfTicks*2;
            int visibleYTicks = numberOfTicks*2;

            // Start values are round world numbers inside the visible area, so grid lines sit on
            // round values; for example, a visible X range of 3.2 to 18.7 gives 10.
            float startX = GetVisibleXCoordinate(info.Graphics.VisibleClipBounds, info.Projection);
            float startY = GetVisibleYCoordinate(info.Graphics.VisibleClipBounds, info.Projection);

            // Steps keep one significant digit; for example, 80 pixels worth 37 world units gives
            // a step of 40.
            float deltaX = GetXIncrement(pixelBetweenTicks, info.Projection);
            float deltaY = GetYIncrement(pixelBetweenTicks, info.Projection);

            Point absoluteStart = info.Projection.ConvertToScreen(new Point2D(startX, startY));
            info.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            Pen linePen = new Pen(Color.LightGray, lineWidth);
            Brush textBrush = new SolidBrush(Color.Gray);

            // This loop steps along Y and draws horizontal lines across the full clip width, each
            // labelled at the left edge.
            for (int i = -visibleXTicks/2; i < visibleXTicks/2; i++)
            {
                float worldY = startY + i*deltaY;
                Point absolutLine = info.Projection.ConvertToScreen(new Point2D(startX, worldY));

                // Off-screen lines are skipped rather than ending the loop, because the index
                // range produces lines on both sides of the visible band.
                if (absolutLine.Y < info.Graphics.VisibleClipBounds.Top)
                    continue;
                if (absolutLine.Y > info.Graphics.VisibleClipBounds.Bottom)
                    continue;

                Point pol = new Point(Convert.ToInt32(info.Graphics.VisibleClipBounds.Left), absolutLine.Y);
                Point por = new Point(Convert.ToInt32(info.Graphics.VisibleClipBounds.Right), absolutLine.Y);
                info.Graphics.DrawLine(linePen, pol, por);

                PointF pointText = new PointF(info.Graphics.VisibleClipBounds.Left, absolutLine.Y);
                info.Graphics.DrawString(worldY.ToString(), new Font(FontFamily.GenericSerif, 8), textBrush,
                                         pointText);
            }

            // This loop steps along X and draws vertical lines; labels sit 12 pixels above the
            // bottom edge so the text stays inside the clip.
            for (int i = -visibleYTicks/2; i < visibleYTicks/2; i++)
            {
                float worldX = startX + i*deltaX;
                Point absolutLine = info.Projection.ConvertToScreen(new Point2D(worldX, startY));

                if (absolutLine.X < info.Graphics.VisibleClipBounds.Left)
                    continue;
                if (absolutLine.X > info.Graphics.VisibleClipBounds.Right)
                    continue;

                Point por = new Point(absolutLine.X, Convert.ToInt32(info.Graphics.VisibleClipBounds.Top));
                Point pol = new Point(absolutLine.X, Convert.ToInt32(info.Graphics.VisibleClipBounds.Bottom));
                info.Graphics.DrawLine(linePen, pol, por);

                PointF pointText = new PointF(absolutLine.X, info.Graphics.VisibleClipBounds.Bottom - 12);
                info.Graphics.DrawString(worldX.ToString(), new Font(FontFamily.GenericSerif, 8), textBrush,
                                         pointText);
            }

            linePen.Dispose();
            textBrush.Dispose();
        }

        /// <summary>
        /// Converts the left and right ends of the clip's top edge to world space and picks a round
        /// X between them; the local rightTop holds the left corner and leftTop the right one.
        /// </summary>
        private float GetVisibleXCoordinate(RectangleF rectangle, IProjection projection)
        {
            Point2D rightTop = projection.ConvertToWorld(new Point(Convert.ToInt32(rectangle.Left), Convert.ToInt32(rectangle.Top)));
            Point2D leftTop = projection.ConvertToWorld(new Point(Convert.ToInt32(rectangle.Right), Convert.ToInt32(rectangle.Top)));

            return GetNiceCoordinate(Convert.ToSingle(rightTop.X), Convert.ToSingle(leftTop.X));
        }

        /// <summary>
        /// Converts the top and bottom ends of the clip's left edge to world space and picks a
        /// round Y between them.
        /// </summary>
        private float GetVisibleYCoordinate(RectangleF rectangle, IProjection projection)
        {
            Point2D rightTop = projection.ConvertToWorld(new Point(Convert.ToInt32(rectangle.Left), Convert.ToInt32(rectangle.Top)));
            Point2D leftBottom = projection.ConvertToWorld(new Point(Convert.ToInt32(rectangle.Left), Convert.ToInt32(rectangle.Bottom)));

            return GetNiceCoordinate(Convert.ToSingle(rightTop.Y), Convert.ToSingle(leftBottom.Y));
        }

        /// <summary>
        /// Scans from the finest scale (decimals -10) toward coarser ones and stops at the first
        /// one where rounding gives zero, returning the rounding one scale finer. For 37, tens give
        /// 40 and hundreds give 0, so 40 is returned; for 0.37, ones give 0, so 0.4 is returned. A
        /// zero increment returns zero.
        /// </summary>
        private float GetXIncrement(int screenIncrement, IProjection projection)
        {
            Size distance = new Size(screenIncrement, screenIncrement);
            double increment = projection.ConvertToWorld(distance).Width;
            for (int i = -10; i < 10; i++)
                if (Round(increment, i) == 0d)
                    return Convert.ToSingle(Round(increment, i - 1));
            return Convert.ToSingle(Round(increment, 9));
        }

        /// <summary>
        /// Same as GetXIncrement, but it measures the height of the converted size.
        /// </summary>
        private float GetYIncrement(int screenIncrement, IProjection projection)
        {
            Size distance = new Size(screenIncrement, screenIncrement);
            double increment = projection.ConvertToWorld(distance).Height;
            for (int i = -10; i < 10; i++)
                if (Round(increment, i) == 0d)
                    return Convert.ToSingle(Round(increment, i - 1));
            return Convert.ToSingle(Round(increment, 9));
        }

        /// <summary>
        /// Scans roundings of the midpoint from finest to coarsest and returns the last one that
        /// still lies strictly between the bounds. For 3.2 and 18.7 the midpoint is 10.95; ones
        /// give 11 and tens give 10, both inside, while hundreds give 0, which is outside, so 10 is
        /// returned. The bounds may arrive in either order. If they are equal, nothing lies between
        /// them, so the midpoint rounded to 11 decimals is returned.
        /// </summary>
        private float GetNiceCoordinate(float low, float high)
        {
            double granular = (low + high)/2;
            for (int i = -10; i < 10; i++)
                if (!IsBetween(Round(granular, i), Math.Min(low, high), Math.Max(low, high)))
                    return Convert.ToSingle(Round(granular, i - 1));
            return Convert.ToSingle(Round(granular, 9));
        }

        /// <summary>
        /// Both ends are exclusive, so a rounding that lands exactly on a bound counts as outside.
        /// </summary>
        private bool IsBetween(double value, float low, float high)
        {
            return value > low && value < high;
        }

        /// <summary>
        /// Positive decimals round to a multiple of 10^decimals (1 gives tens, 2 gives hundreds);
        /// negative values go to Math.Round with -decimals fractional digits, so -2 rounds to
        /// hundredths. Midpoints go to the even neighbour, so 25 at tens becomes 20. Callers only
        /// pass values from -11 to 9, which Math.Round accepts.
        /// </summary>
        private double Round(double value, int decimals)
        {
            switch (decimals)
            {
                case 0:
                    return Math.Round(value);
                case 1:
                    return Math.Round(value/10)*10;
                case 2:
                    return Math.Round(value/100)*100;
                case 3:
                    return Math.Round(value/1000)*1000;
                case 4:
                    return Math.Round(value/10000)*10000;
                case 5:
                    return Math.Round(value/100000)*100000;
                case 6:
                    return Math.Round(value/1000000)*1000000;
                case 7:
                    return Math.Round(value/10000000)*10000000;
                case 8:
                    return Math.Round(value/100000000)*100000000;
                case 9:
                    return Math.Round(value/1000000000)*1000000000;
                default:
                    return Math.Round(value, -decimals);
            }
        }

        #endregion
    }
}
