/*
 * Maps between world and screen coordinates per axis as screen = offset + factor × world, and
 * inverts that mapping for points and sizes. The default factors 10 and -10 scale by ten and flip
 * the Y axis. Apply raises CoordinateSystemChanged so listeners such as shapes can recompute their
 * screen positions after the factors or offsets change.
 */
using System;
using System.Drawing;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    public class Projection : IProjection
    {
        #region IProjection Members

        public event EventHandler CoordinateSystemChanged;

        public float XFactor { get; set; } = 10f;
        public float YFactor { get; set; } = -10f;

        public float XOffset { get; set; }
        public float YOffset { get; set; }

        /// <summary>
        /// Changing factors or offsets raises nothing by itself; call this afterwards.
        /// </summary>
        public void Apply()
        {
            RaiseCoordinateSystemChangedEvent();
        }

        public Point ConvertToScreen(Point2D worldPoint)
        {
            //Round to closest int to prevent unintentional offset
            var x = XOffset + (XFactor * worldPoint.X);
            var y = YOffset + (YFactor * worldPoint.Y);

            // Values are clamped to the int range, then rounded to nearest: world X 2.36 at factor
            // 10 gives 23.6 and screen X 24. A NaN coordinate yields (0, 0).
            if (!double.IsNaN(x) && !double.IsNaN(y))
            {
                x = Math.Min(x, int.MaxValue);
                y = Math.Min(y, int.MaxValue);
                x = Math.Max(x, int.MinValue);
                y = Math.Max(y, int.MinValue);
                return new Point(Convert.ToInt32(x), Convert.ToInt32(y));
            }

            return new Point();
        }

        public Point2D ConvertToWorld(Point screenPoint)
        {
            return new Point2D((Convert.ToSingle(screenPoint.X) - XOffset) / XFactor,
                               (Convert.ToSingle(screenPoint.Y) - YOffset) / YFactor);
        }

        /// <summary>
        /// Converts a size in world coordinates to screen coordinates
        /// </summary>
        public Size ConvertToScreen(SizeF worldSize)
        {
            // Offsets are ignored for sizes, and the default Y factor makes heights negative, so
            // 40×40 becomes 400×-400.
            return new Size(Convert.ToInt32(XFactor * worldSize.Width),
                            Convert.ToInt32(YFactor * worldSize.Height));
        }

        /// <summary>
        /// Converts a size in screen coordinates to world coordinates
        /// </summary>
        public SizeF ConvertToWorld(Size screenSize)
        {
            return new SizeF(Convert.ToSingle(screenSize.Width) / XFactor,
                             Convert.ToSingle(screenSize.Height) / YFactor);
        }

        #endregion

        private void RaiseCoordinateSystemChangedEvent()
        {
            if (CoordinateSystemChanged != null)
                CoordinateSystemChanged(this, new EventArgs());
        }
    }
}
