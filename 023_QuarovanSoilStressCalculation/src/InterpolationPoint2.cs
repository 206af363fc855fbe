/*
 * Holds one grid point's x and z position and the list of data values that the grid appends to
 * when it fills area corners.
 */
using System.Collections.Generic;

namespace Quarovan.SoilStress.Calculation 
{
    public class InterpolationPoint2
    {
        public InterpolationPoint2()
        {
            DataValue = new List<double>();
        }

        /// <summary>
        /// Copies the coordinates but shares the DataValue list with the source, so values added
        /// through one point show in the other.
        /// </summary>
        public InterpolationPoint2(InterpolationPoint2 point)
        {
           XCoordinate = point.XCoordinate;
           ZCoordinate = point.ZCoordinate;
           DataValue = point.DataValue;
        }

        public double XCoordinate { get; set; }
        public double ZCoordinate { get; set; }
        public List<double> DataValue { get; set; }
    }
}
