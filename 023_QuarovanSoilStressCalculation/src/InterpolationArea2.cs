/*
 * Holds one quadrilateral cell of an interpolation column: four corner points carrying z and data
 * values, with the left corners at the column's XLeft and the right corners at its XRight. The
 * column's GetArea sets HorizontalInterpolationFactor and VerticalInterpolationFactor for a query
 * point, and Interpolate then blends the four corner values bilinearly. GetTop and GetBottom give
 * the edge z at a horizontal factor. InspectSameValues records data indices whose four corners are
 * equal, and GetFixedValue reads them back.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    public class InterpolationArea2
    {
        /// <summary>
        /// Corner weights; for any pair of factors the four weights sum to 1.
        /// </summary>
        private struct InterpolationFactors
        {
            public double interBottomLeft;
            public double interBottomRight;
            public double interTopLeft;
            public double interTopRight;
        }

        /// <summary>
        /// Data index to value, for indices whose four corner values were exactly equal.
        /// </summary>
        private Dictionary<int, double> fixedValues = new Dictionary<int, double>();
        public InterpolationArea2()
        {

        }

        /// <summary>
        /// Copies only the four corner points through InterpolationPoint2's copy constructor; help
        /// z values, factors, fixed values and Data start at their defaults.
        /// </summary>
        public InterpolationArea2(InterpolationArea2 aArea)
        {
            this.TopLeftPoint = new InterpolationPoint2(aArea.TopLeftPoint);
            this.TopRightPoint = new InterpolationPoint2(aArea.TopRightPoint);
            this.BottomLeftPoint = new InterpolationPoint2(aArea.BottomLeftPoint);
            this.BottomRightPoint = new InterpolationPoint2(aArea.BottomRightPoint);
        }

        /// <summary>
        /// The column's zTop
        /// </summary>
        public double ZCoordinate { get; set; }

        /// <summary>
        /// The Top of the area at the area's left 1/3 position
        /// </summary>
        public double HelpZTopLeft { get; set; }

        /// <summary>
        /// The Bottom of the area at the area's left 1/3 position
        /// </summary>
        public double HelpZBottomLeft { get; set; }

        /// <summary>
        /// The Top of the area at the area's right 1/3 position
        /// </summary>
        public double HelpZTopRight { get; set; }
        
        /// <summary>
        /// The Bottom of the area at the area's right 1/3 position
        /// </summary>
        public double HelpZBottomRight { get; set; }
        
        /// <summary>
        /// The area's upper left point
        /// </summary>
        public InterpolationPoint2 TopLeftPoint { get; set; }
        
        /// <summary>
        /// The area's upper right point
        /// </summary>
        public InterpolationPoint2 TopRightPoint { get; set; }
        
        /// <summary>
        /// The area's bottom left point
        /// </summary>
        public InterpolationPoint2 BottomLeftPoint { get; set; }
        
        /// <summary>
        /// the area's bottom right point
        /// </summary>
        public InterpolationPoint2 BottomRightPoint { get; set; }
        
        /// <summary>
        /// The areas horizontal interpolation factor
        /// </summary>
        public double HorizontalInterpolationFactor { get; set; }
        
        /// <summary>
        /// The areas vertical interpolation factor
        /// </summary>
        public double VerticalInterpolationFactor { get; set; }

        /// <summary>
        /// Bilinear weights with h the horizontal factor (0 left, 1 right) and v the vertical
        /// factor (0 top, 1 bottom). Example: h=0.5 and v=0.25 give weights 0.375, 0.375, 0.125 and
        /// 0.125. With corners 10, 20, 30 and 40 the result is 3.75+7.5+3.75+5=20.
        /// </summary>
        public double Interpolate(int dataIdentifier)
        {
            InterpolationFactors factors;

            // Expanded form of (1-h)(1-v).
            factors.interTopLeft = 1 - this.HorizontalInterpolationFactor - this.VerticalInterpolationFactor + this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor;
            factors.interTopRight = this.HorizontalInterpolationFactor - this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor;
            factors.interBottomLeft = this.VerticalInterpolationFactor - this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor;
            factors.interBottomRight = this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor;

            return DetermineInterpolation(this.TopLeftPoint.DataValue[dataIdentifier],
                                            this.TopRightPoint.DataValue[dataIdentifier],
                                            this.BottomLeftPoint.DataValue[dataIdentifier],
                                            this.BottomRightPoint.DataValue[dataIdentifier],
                                            factors);
        }

        
        private double DetermineInterpolation(double topLeftValue, double topRightValue,
                                              double bottomLeftValue, double bottomRightValue,
                                              InterpolationFactors interpolationFactors)
        {
            return interpolationFactors.interTopLeft*topLeftValue +
                   interpolationFactors.interTopRight*topRightValue +
                   interpolationFactors.interBottomLeft*bottomLeftValue +
                   interpolationFactors.interBottomRight*bottomRightValue;
        }

        /// <summary>
        /// Linear in the factor between the top-left and top-right z; for example, 2 and 4 at 0.5
        /// give 3.
        /// </summary>
        public double GetTop(double interpolation)
        {
            return this.TopLeftPoint.ZCoordinate + interpolation * (this.TopRightPoint.ZCoordinate - this.TopLeftPoint.ZCoordinate);
        }

        public double GetBottom(double interpolation)
        {
            return this.BottomLeftPoint.ZCoordinate + interpolation * (this.BottomRightPoint.ZCoordinate - this.BottomLeftPoint.ZCoordinate);
        }

        public object[] Data { get; set; }

        /// <summary>
        /// NaN means the index has no fixed value.
        /// </summary>
        public double GetFixedValue(int identifier)
        {
            if (fixedValues.ContainsKey(identifier))
            {
                return fixedValues[identifier];
            }

            return double.NaN;
        }

        /// <summary>
        /// Uses exact equality and only adds entries; the corner DataValue lists must already be
        /// filled.
        /// </summary>
        public void InspectSameValues()
        {
            for(int index = 0; index < TopLeftPoint.DataValue.Count; index++)
            {
                if(TopLeftPoint.DataValue[index] == TopRightPoint.DataValue[index] &&
                    TopLeftPoint.DataValue[index] == BottomRightPoint.DataValue[index] &&
                    TopLeftPoint.DataValue[index] == BottomLeftPoint.DataValue[index])
                {
                    fixedValues[index] = TopLeftPoint.DataValue[index];
                }
            }
        }
    }
}
