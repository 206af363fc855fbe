/*
 * Holds one grid cell defined by four corner points, each carrying a list of data values, and
 * interpolates bilinearly over them. A caller sets the corners and the two interpolation factors,
 * then calls Interpolate with a data index. GetTop and GetBottom give the z of the top and bottom
 * edges at a horizontal fraction. InspectSameValues records the indices where all four corners
 * agree exactly, and GetFixedValue returns those values or NaN.
 */
namespace Quarovan.SoilStress.Calculation
{
    using System.Collections.Generic;

    public class InterpolationArea2
    {
        /// <summary>
        /// Filled only by InspectSameValues and keyed by data index.
        /// </summary>
        private readonly Dictionary<int, double> fixedValues = new Dictionary<int, double>();

        public InterpolationArea2()
        {
        }

        /// <summary>
        /// Copies only the four corners; the Z values, factors, Data and fixed values keep their
        /// defaults.
        /// </summary>
        public InterpolationArea2(InterpolationArea2 aArea)
        {
            this.TopLeftPoint = new InterpolationPoint2(aArea.TopLeftPoint);
            this.TopRightPoint = new InterpolationPoint2(aArea.TopRightPoint);
            this.BottomLeftPoint = new InterpolationPoint2(aArea.BottomLeftPoint);
            this.BottomRightPoint = new InterpolationPoint2(aArea.BottomRightPoint);
        }

        public double ZCoordinate { get; set; }

        public double HelpZTopLeft { get; set; }

        public double HelpZBottomLeft { get; set; }

        public double HelpZTopRight { get; set; }

        public double HelpZBottomRight { get; set; }

        public InterpolationPoint2 TopLeftPoint { get; set; }

        public InterpolationPoint2 TopRightPoint { get; set; }

        public InterpolationPoint2 BottomLeftPoint { get; set; }

        public InterpolationPoint2 BottomRightPoint { get; set; }

        public double HorizontalInterpolationFactor { get; set; }

        public double VerticalInterpolationFactor { get; set; }

        public object[] Data { get; set; }

        /// <summary>
        /// With h the horizontal and v the vertical factor, the corner weights are (1-h)(1-v),
        /// h(1-v), (1-h)v and hv, and they sum to 1. For example, h 0.25 and v 0.5 give 0.375,
        /// 0.125, 0.375 and 0.125 for top-left, top-right, bottom-left and bottom-right.
        /// </summary>
        public double Interpolate(int dataIdentifier)
        {
            InterpolationFactors factors;
            factors.interTopLeft = 1.0 - this.HorizontalInterpolationFactor - this.VerticalInterpolationFactor + (this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor);
            factors.interTopRight = this.HorizontalInterpolationFactor - (this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor);
            factors.interBottomLeft = this.VerticalInterpolationFactor - (this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor);
            factors.interBottomRight = this.HorizontalInterpolationFactor * this.VerticalInterpolationFactor;
            return DetermineInterpolation(TopLeftPoint.DataValue[dataIdentifier], TopRightPoint.DataValue[dataIdentifier], BottomLeftPoint.DataValue[dataIdentifier], BottomRightPoint.DataValue[dataIdentifier], factors);
        }

        /// <summary>
        /// Linear along the top edge: 0 gives the top-left z and 1 gives the top-right z.
        /// </summary>
        public double GetTop(double interpolation)
        {
            return this.TopLeftPoint.ZCoordinate + (interpolation * (this.TopRightPoint.ZCoordinate - this.TopLeftPoint.ZCoordinate));
        }

        public double GetBottom(double interpolation)
        {
            return this.BottomLeftPoint.ZCoordinate + (interpolation * (this.BottomRightPoint.ZCoordinate - this.BottomLeftPoint.ZCoordinate));
        }

        public double GetFixedValue(int identifier)
        {
            if (this.fixedValues.ContainsKey(identifier))
            {
                return this.fixedValues[identifier];
            }

            return double.NaN;
        }

        /// <summary>
        /// Uses exact equality and loops over the top-left point's value count, so the other
        /// corners need at least that many values.
        /// </summary>
        public void InspectSameValues()
        {
            for (int i = 0; i < this.TopLeftPoint.DataValue.Count; i++)
            {
                if ((this.TopLeftPoint.DataValue[i] == this.TopRightPoint.DataValue[i]) &&
                    (this.TopLeftPoint.DataValue[i] == this.BottomRightPoint.DataValue[i]) &&
                    (this.TopLeftPoint.DataValue[i] == this.BottomLeftPoint.DataValue[i]))
                {
                    this.fixedValues[i] = this.TopLeftPoint.DataValue[i];
                }
            }
        }

        private double DetermineInterpolation(double topLeftValue, double topRightValue, double bottomLeftValue, double bottomRightValue, InterpolationFactors interpolationFactors)
        {
            return (interpolationFactors.interTopLeft * topLeftValue) +
                   (interpolationFactors.interTopRight * topRightValue) +
                   (interpolationFactors.interBottomLeft * bottomLeftValue) +
                   (interpolationFactors.interBottomRight * bottomRightValue);
        }

        /// <summary>
        /// Value type holding the four corner weights computed in Interpolate.
        /// </summary>
        private struct InterpolationFactors
        {
            public double interBottomLeft;
            public double interBottomRight;
            public double interTopLeft;
            public double interTopRight;
        }
    }
}
