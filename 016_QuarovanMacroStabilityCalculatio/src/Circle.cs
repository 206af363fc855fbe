using Quarovan.MacroStability.Data;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// Plain holder of a circular slip surface; nothing here keeps XleftSide and XrightSide
    /// consistent with the centre and radius, so callers must set all five together.
    /// </summary>
    public class Circle
    {
        #region Public Properties
        /// <summary>
        /// Get or set the X coordinate of the circle center.
        /// </summary>
        public double Xcentre { get; set; }

        /// <summary>
        /// Get or set the Z coordinate of the circle center.
        /// </summary>
        public double Zcentre { get; set; }

        /// <summary>
        /// Get or set the radius of the circle.
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Get or set the X coordinate of the left side of the circle.
        /// </summary>
        public double XleftSide { get; set; }

        /// <summary>
        /// Get or set the X coordinate of the right side of the circle.
        /// </summary>
        public double XrightSide { get; set; }
        #endregion
    }
}
