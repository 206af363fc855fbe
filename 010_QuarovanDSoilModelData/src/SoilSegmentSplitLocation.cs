using Quarovan.Geographic;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// Where a soil segment is to be split: XCoordinate is the offset along the segment. As a geographic
    /// point it lies on the segment at that offset; moving the point moves the offset to the nearest place
    /// on the segment. SoilProfile2D is the profile it is shown in.
    /// </summary>
    public class SoilSegmentSplitLocation : IGeographicPoint
    {
        private double xCoordinate = double.NaN;

        public SoilSegment SoilSegment { get; set; }

        public SoilProfile2D SoilProfile2D { get; set; }

        /// <summary>
        /// The offset along the segment, from its first point.
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F3")]
        public double XCoordinate
        {
            get { return xCoordinate; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(XCoordinate));
                xCoordinate = value;
                DataEventPublisher.AfterChange(this, nameof(XCoordinate));
            }
        }

        public double X
        {
            get { return PointOnSegment()?.X ?? double.NaN; }
            set { MoveTo(value, Y); }
        }

        public double Y
        {
            get { return PointOnSegment()?.Y ?? double.NaN; }
            set { MoveTo(X, value); }
        }

        private IGeographicPoint PointOnSegment()
        {
            if (SoilSegment == null || SoilSegment.Points.Count < 2 || double.IsNaN(xCoordinate))
            {
                return null;
            }
            double offset = System.Math.Max(0, System.Math.Min(xCoordinate, SoilSegment.GetSegmentLength()));
            return GeographicHelper.Instance.FindGeographicPointByOffsetOnLine(offset, SoilSegment);
        }

        private void MoveTo(double x, double y)
        {
            if (SoilSegment != null && SoilSegment.Points.Count > 1)
            {
                var nearest = GeographicHelper.Instance.GetNearestCoordinatesOnGeographicString(SoilSegment, x, y);
                XCoordinate = GeographicHelper.Instance.GetOffsetOnGeographicLineString(nearest, SoilSegment);
            }
        }
    }
}
