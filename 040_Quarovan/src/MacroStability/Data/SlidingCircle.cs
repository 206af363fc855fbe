using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// A circular sliding curve defined by Center and Radius, with its moments taken about that
    /// center.
    /// </summary>
    public class SlidingCircle : SlidingCurve
    {
        /// <summary>
        /// Initialize an empty instance of <see cref="SlidingCircle"/>.
        /// </summary>
        public SlidingCircle()
        {
            // Center starts as a point, so CircleCenterX, CircleCenterY and Name can be read
            // before a center is set. Setting Center to null makes them throw.
            Center = new GeometryPoint();
            // Stored in the base class, but the getter here never returns it.
            Name = "Sliding Circle";
        }
    

        /// <summary>
        /// Gets the name of this circle as its center and the level of its lowest point.
        /// </summary>
        [XmlIgnore]
        public override string Name
        {
            // Built from the geometry. A center at (10, 5) with radius 8 gives "(10.000, 5.000) /
            // -3.000", where the last number is the lowest point, CircleCenterY - Radius.
            get { return string.Format("({0:F3}, {1:F3}) / {2:F3}", CircleCenterX, CircleCenterY, CircleCenterY - Radius); }
            set { base.Name = value; }
        }

        /// <summary>
        /// Gets the center of <see cref="GeometryObject"/> 
        /// </summary>
        public GeometryPoint Center { get; set; }

        /// <summary>
        /// Gets the x-coordinate of the center of circle.
        /// </summary>
        [Unit(UnitType.Length)]
        public double CircleCenterX { get { return Center.X; } }

        /// <summary>
        /// Gets the y-coordinate of the center of circle.
        /// </summary>
        [Unit(UnitType.Length)]
        public double CircleCenterY { get { return Center.Z; } }

        /// <summary>
        /// Gets or sets the radius of this circle.
        /// </summary>
        [Unit(UnitType.Length)]
        public double Radius { get; set; }
        
        /// <summary>
        /// The driving moment around the center of the sliding circle. [kNm/m]
        /// </summary>
        [Unit(UnitType.Force)]
        public double DrivingMoment { get; set; }

        /// <summary>
        /// The load moment (dike load) around the center of the sliding circle. [kNm/m]
        /// </summary>
        [Unit(UnitType.Force)]
        public double LoadMoment { get; set; }

        /// <summary>
        /// The earthquake moment around the center of the sliding circle. [kNm/m]
        /// </summary>
        [Unit(UnitType.Moment)]
        public double EarthquakeMoment { get; set; }

        /// <summary>
        /// The horizontal earthquake moment around the center of the sliding circle. [kNm/m]
        /// </summary>
        [Unit(UnitType.Moment)]
        public double HorizontalEarthquakeMoment { get; set; }

        /// <summary>
        /// The vertical earthquake moment around the center of the sliding circle. [kNm/m]
        /// </summary>
        [Unit(UnitType.Moment)]
        public double VerticalEarthquakeMoment { get; set; }

        /// <summary>
        /// The free water earthquake moment around the center of the sliding circle. [kNm/m]
        /// </summary>
        [Unit(UnitType.Moment)]
        public double FreeWaterEarthquakeMoment { get; set; }

        /// <summary>
        /// The resisting moment around the center of the sliding circle. [kNm/m]
        /// </summary>
        [Unit(UnitType.Force)]
        public double ResistingMoment { get; set; }
        
        /// <summary>
        /// The resisting moment around the center of the sliding circle before iteration of the slip plane. [kNm/m]
        /// </summary>
        [Unit(UnitType.Force)]
        public double ResistingMomentUniterated { get; set; }

        /// <summary>
        /// The moment around the center caused by the soilforces only. [kNm/m]
        /// </summary>
        [Unit(UnitType.Force)]
        public double SoilMoment { get; set; }

        /// <summary>
        /// The moment around the center caused by the water forces only. [kNm/m]
        /// </summary>
        [Unit(UnitType.Force)]
        public double WaterMoment { get; set; }

        /// <summary>
        /// The sum of the moment which is created by the nails in the soil surface.
        /// </summary>
        public double NailMoment { get; set; }

        /// <summary>
        /// List of nail result of the simulation.
        /// </summary>
        public IList<NailOutput> Nails { get; set; }

        /// <summary>
        /// The sum of the moment which is created by the geotextiles in the soil surface.
        /// </summary>
        public double GeotextileMoment { get; set; }
      
        /// <summary>
        /// Returns the first slice whose center x is at or to the right of the circle center, which
        /// assumes the slices are sorted left to right, as SetSliceIndices leaves them. An empty
        /// list gives 0, and Count is returned when every slice lies left of the center, so the
        /// result is not always a valid index.
        /// </summary>
        public int GetCenterSliceIndex()
        {
            for (var i = 0; i < Slices.Count; i++)
            {
                if (Slices[i].XCenter >= Center.X)
                    return i;
            }
            return Slices.Count;
        }
    }
}
