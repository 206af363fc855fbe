using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Represents a boundary with direction, length and bottom.
    /// </summary>
    public class WindHydraulicBoundary : IGeographicString
    {
        /// <summary>
        /// Converts degrees to radians for Math.Sin and Math.Cos.
        /// </summary>
        private const double deg2rad = (Math.PI / 180.0);
        /// <summary>
        /// Initializes a new instance of the <see cref="WindHydraulicBoundary"/> class.
        /// </summary>
        public WindHydraulicBoundary()
        {
            // This subscription is never removed; the publisher holds its handlers weakly, so a
            // discarded instance is still collected and then dropped from the publisher.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindHydraulicBoundary"/> class with the given angle.
        /// </summary>
        public WindHydraulicBoundary(double angle)
            : this()
        {
            this.angle = angle;
        }

        private double angle;
        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        [Minimum(0, true, 1e-06)]
        [ReadOnly(true)]
        [Unit(UnitType.AngularDegree)]
        [Maximum(360, true, 1e-06)]
        [Format("F2")]
        [Label("WindDirection")]
        [Description("WindDirection")]
        [PropertyOrder(0, 0)]
        public double Angle
        {
            get { return angle; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Angle");

                angle = value;
                UpdateEndPoint();

                DataEventPublisher.AfterChange(this, "Angle");
            }
        }

        private Quarovan.Standard.Reflection.BindPropertyInfo angleProperty = PropertyInfoSupport.GetPropertyInfo(typeof(WindHydraulicBoundary), "Angle");

        private double fetchLength = double.NaN;

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        [Unit(UnitType.Length2)]
        [Label("Length")]
        [Clearable]
        [Minimum(0, true, 1e-06)]
        [Maximum(1000000, true, 1e-06)]
        [Format("F2")]
        [Description("Length")]
        [PropertyOrder(1, 0)]
        public double FetchLength
        {
            get { return fetchLength; }
            set
            {
                DataEventPublisher.BeforeChange(this, "FetchLength");

                // A length of zero is stored as NaN, the same value as an unset length, and it
                // clears the bottom as well, since a bottom level has no meaning without a fetch.
                if (value == 0.0)
                {
                    fetchLength = double.NaN;
                    fetchBottom = double.NaN;
                }
                else
                    fetchLength = value;
                UpdateEndPoint();

                DataEventPublisher.AfterChange(this, "FetchLength");
            }
        }

        private double fetchBottom = double.NaN;

        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        [Unit(UnitType.AltitudeDatum)]
        [Clearable]
        [Minimum(-1000000, true, 1e-06)]
        [Maximum(1000000, true, 1e-06)]
        [Format("F2")]
        [Label("Bottom")]
        [Description("Bottom")]
        [PropertyOrder(1, 1)]
        public double FetchBottom
        {
            get { return fetchBottom; }
            set
            {
                DataEventPublisher.BeforeChange(this, "FetchBottom");

                fetchBottom = value;

                DataEventPublisher.AfterChange(this, "FetchBottom");
            }
        }

        private IGeographicPoint startPoint = new GeographicPoint(0, 0);
        /// <summary>
        /// The start point of the fetch.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IGeographicPoint StartPoint
        {
            get { return startPoint; }
            set
            {
                // Assigning a new start point publishes no change events, unlike the other
                // setters.
                startPoint = value;
                if (points != null)
                    points[0] = value;
                UpdateEndPoint();
            }
        }

        private List<IGeographicPoint> points;
        private IGeographicPoint endPoint;
        /// <summary>
        /// The geo points to represent this geostring.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IList<IGeographicPoint> Points
        {
            get
            {
                if(null == points)
                {
                    endPoint = new GeographicPoint(StartPoint.X, StartPoint.Y);
                    // The list holds the current start point object itself, not a copy. If
                    // StartPoint is replaced later, its setter puts the new object in this list.
                    points = new List<IGeographicPoint>() { StartPoint, endPoint }; //StartPoint == startPoint
                    UpdateEndPoint();
                }
                return points;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(this.GetType(), "Fetch at") + angleProperty.GetUserValue(this) + " " + angleProperty.GetUnitString(this);
        }

        private void UpdateEndPoint()
        {
            // The end point exists only after Points has been read once. Until then, changes to
            // the angle, length or start point move nothing.
            if (endPoint == null)
                return;

            // With no length, the end point sits on the start point, so the line is drawn with
            // zero length.
            if (double.IsNaN(FetchLength))
            {
                endPoint.X = startPoint.X;
                endPoint.Y = startPoint.Y;
            }
            else
            {
                // Angle is measured clockwise from the +Y axis, so X takes the sine and Y the
                // cosine. Example: Angle 90 and FetchLength 100 put the end point 100 to the right
                // of the start point (X+100, Y+0).
                endPoint.X = startPoint.X + Math.Sin(Angle*deg2rad)*FetchLength;
                endPoint.Y = startPoint.Y + Math.Cos(Angle*deg2rad)*FetchLength;
            }
        }

        /// <summary>
        /// The constructor subscribes to the global publisher, so this handler is called for every
        /// change to any object. It reacts only when the changed object is the current start point,
        /// so that moving that point also moves the end point.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if( sender == StartPoint )
            {
                UpdateEndPoint();
                // Reports a change on this boundary, so listeners redraw the line after its start
                // point has moved.
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
