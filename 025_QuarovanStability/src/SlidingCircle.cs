/*
 * Stores the result for one circular slip surface: its center, its radius and the separate moment
 * contributions set by the calculation. Setters assign directly and publish no change events. The
 * moment properties are marked ReadOnly for property grids but can still be set in code. Name is
 * rebuilt from the center and radius on every read and is excluded from XML.
 */
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.Stability
{
    public class SlidingCircle : SlidingCurve
    {
        /// <summary>
        /// The Center setter replaces this object as a whole, and CircleCenterX and CircleCenterY
        /// read through whatever object is stored here.
        /// </summary>
        Point2D center;
        /// <summary>
        /// Each moment field holds a value supplied from outside; nothing in this class adds them
        /// up or relates them to one another.
        /// </summary>
        double drivingMoment;
        double endSectionMoment;
        double horizontalQuakeMoment;
        double loadMoment;
        double nailMoment;
        double radius;
        double resistingMoment;
        double resistingMomentUniterated;
        double soilMoment;
        double textileMoment;
        double watermoment;
        public SlidingCircle()
        {
            center = new Point2D();
            // Goes through the overridden setter to base.Name, but the Name getter does not read
            // that stored value and formats the geometry instead.
            Name = "Sliding Circle";
        }
        public Point2D Center
        {
            get { return center; }
            set { center = value; }
        }
        [Label("Circle center x-coordinate")]
        [Unit(UnitType.LengthCoordinate)]
        [Format("F2")]
        public double CircleCenterX
        {
            get { return center.X; }
        }
        [Unit(UnitType.LengthCoordinate)]
        [Label("Circle center y-coordinate")]
        [Format("F2")]
        public double CircleCenterY
        {
            get { return center.Y; }
        }
        /// <summary>
        /// No check is made on the radius, so zero or negative values are stored and appear in Name
        /// as given.
        /// </summary>
        [Format("F2")]
        [Unit(UnitType.LengthCoordinate)]
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        [Format("F2")]
        [ReadOnly(true)]
        [Unit(UnitType.Moment)]
        [Label("Driving moment")]
        public double DrivingMoment
        {
            get
            {
                return drivingMoment;
            }
            set
            {
                drivingMoment = value;
            }
        }
        [Format("F2")]
        [ReadOnly(true)]
        [Label("End section moment")]
        [Unit(UnitType.Moment)]
        public double EndSectionMoment
        {
            get
            {
                return endSectionMoment;
            }
            set
            {
                endSectionMoment = value;
            }
        }
        [ReadOnly(true)]
        [Format("F2")]
        [Label("Horizontal quake moment")]
        [Unit(UnitType.Moment)]
        public double HorizontalQuakeMoment
        {
            get
            {
                return horizontalQuakeMoment;
            }
            set
            {
                horizontalQuakeMoment = value;
            }
        }
        [ReadOnly(true)]
        [Label("Load moment")]
        [Format("F2")]
        [Unit(UnitType.Moment)]
        public double LoadMoment
        {
            get
            {
                return loadMoment;
            }
            set
            {
                loadMoment = value;
            }
        }
        [Label("Nail moment")]
        [Unit(UnitType.Moment)]
        [ReadOnly(true)]
        [Format("F2")]
        public double NailMoment
        {
            get
            {
                return nailMoment;
            }
            set
            {
                nailMoment = value;
            }
        }
        [Format("F2")]
        [ReadOnly(true)]
        [Unit(UnitType.Moment)]
        [Label("Resisting moment")]
        public double ResistingMoment
        {
            get
            {
                return resistingMoment;
            }
            set
            {
                resistingMoment = value;
            }
        }
        [Label("Resisting moment uniterated")]
        [Unit(UnitType.Moment)]
        [ReadOnly(true)]
        [Format("F2")]
        public double ResistingMomentUniterated
        {
            get
            {
                return resistingMomentUniterated;
            }
            set
            {
                resistingMomentUniterated = value;
            }
        }
        [Unit(UnitType.Moment)]
        [ReadOnly(true)]
        [Label("Soil moment")]
        [Format("F2")]
        public double SoilMoment
        {
            get
            {
                return soilMoment;
            }
            set
            {
                soilMoment = value;
            }
        }
        [Format("F2")]
        [Label("Textile moment")]
        [Unit(UnitType.Moment)]
        [ReadOnly(true)]
        public double TextileMoment
        {
            get
            {
                return textileMoment;
            }
            set
            {
                textileMoment = value;
            }
        }
        [Label("Water moment")]
        [Format("F2")]
        [Unit(UnitType.Moment)]
        [ReadOnly(true)]
        public double WaterMoment
        {
            get
            {
                return watermoment;
            }
            set
            {
                watermoment = value;
            }
        }
        /// <summary>
        /// XmlIgnore keeps the derived text out of serialized output. ReadOnly blocks editing in
        /// property grids, while the setter still forwards to the base class.
        /// </summary>
        [ReadOnly(true)]
        [XmlIgnore]
        public override string Name
        {
            get
            {
                // Formats center X, center Y and center Y minus the radius with three decimals in
                // the current culture; center (10, 5) with radius 12 gives "(10.000, 5.000) /
                // -7.000".
                return string.Format("({0:F3}, {1:F3}) / {2:F3}", CircleCenterX, CircleCenterY, CircleCenterY - Radius);
            }
            set
            {
                base.Name = value;
            }
        }
    }
}
