using System.Collections.Generic;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// The Point Type of the InterpolationGrid
    /// It has points coordinates and a value
    /// </summary>
    public class InterpolationPoint2
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public InterpolationPoint2()
        {
            DataValue = new List<double>();
        }

        /// <summary>
        /// Initializer
        /// </summary>
        /// <param name="point"></param>
        public InterpolationPoint2(InterpolationPoint2 point)
        {
            XCoordinate = point.XCoordinate;
            ZCoordinate = point.ZCoordinate;
            // The list is shared, not copied, so changing one point's values also changes the
            // copy's.
            DataValue = point.DataValue;
        }

        /// <summary>
        /// Gets or sets the x coordinate of the point
        /// </summary>
        public double XCoordinate { get; set; }

        /// <summary>
        /// Gets or sets the z coordinate of the point
        /// </summary>
        public double ZCoordinate { get; set; }

        /// <summary>
        /// Gets or sets the DataValue of the point
        /// Values: Head, Pseudo Head, Horizontal Permeability,
        /// Vertical Permeability, Layer Number, normal stress, Rock or not
        /// </summary>
        public List<double> DataValue { get; set; }
    }
}
