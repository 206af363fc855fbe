/*
 * Describes one circular slip surface by its centre and radius, and adds the moment results for
 * that circle to the slices and safety factor kept by SlidingCurve. The name is rebuilt from the
 * geometry on every read. GetCenterSliceIndex relies on the slices already being in ascending X
 * order, as SetSliceIndices leaves them.
 */
using System;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class SlidingCircle : SlidingCurve
    {
        public SlidingCircle()
        {
            Center = new GeometryPoint();
            Name = "Sliding Circle";
        }

        [Unit(UnitType.Length)]
        public double CircleCenterX
        {
            get { return Center.X; }
        }

        [Unit(UnitType.Length)]
        public double CircleCenterY
        {
            get { return Center.Z; }
        }

        /// <summary>
        /// Naam van deze cirkel
        /// </summary>
        [XmlIgnore]
        public override String Name
        {
            get
            {
                // The vertical value comes from Center.Z, and the third number is the circle's
                // lowest level, centre minus radius. For example, centre (10, 5) with radius 8
                // gives "(10.000, 5.000) / -3.000" in the current culture. A value passed to the
                // setter is stored on the base but never shown here.
                return String.Format("({0:F3}, {1:F3}) / {2:F3}", CircleCenterX, CircleCenterY, CircleCenterY - Radius);
            }
            set { base.Name = value; }
        }

        public GeometryPoint Center { get; set; }

        [Unit(UnitType.Length)]
        public double Radius { get; set; }

        [Unit(UnitType.Force)]
        public double DrivingMoment { get; set; }

        [Unit(UnitType.Force)]
        public double LoadMoment { get; set; }

        [Unit(UnitType.Moment)]
        public double EarthquakeMoment { get; set; }

        [Unit(UnitType.Moment)]
        public double HorizontalEarthquakeMoment { get; set; }

        [Unit(UnitType.Moment)]
        public double VerticalEarthquakeMoment { get; set; }

        [Unit(UnitType.Moment)]
        public double FreeWaterEarthquakeMoment { get; set; }

        [Unit(UnitType.Force)]
        public double ResistingMoment { get; set; }

        [Unit(UnitType.Force)]
        public double ResistingMomentUniterated { get; set; }

        [Unit(UnitType.Force)]
        public double SoilMoment { get; set; }

        [Unit(UnitType.Force)]
        public double WaterMoment { get; set; }

        #region AddedPropertyForNails

        /// <summary>
        /// Extra moment needed to satisfy limit criteria due to a nail.
        /// </summary>
        public double NailMoment { get; set; }

        /// <summary>
        /// Extra moment needed to satisfy limit criteria due to a geotextile.
        /// </summary>
        public double GeotextileMoment { get; set; }

        #endregion

        /// <summary>
        /// Returns the first slice whose middle X lies at or to the right of the centre X. For
        /// slice middles 1, 3 and 5 with centre X 4, the result is 2. When no slice matches, or the
        /// list is empty, it returns Slices.Count, one past the last valid index.
        /// </summary>
        public int GetCenterSliceIndex()
        {
            for (var i = 0; i < Slices.Count; i++)
            {
                if (Slices[i].XCenter >= Center.X)
                {
                    return i;
                }
            }
            return Slices.Count;
        }
    }
}
