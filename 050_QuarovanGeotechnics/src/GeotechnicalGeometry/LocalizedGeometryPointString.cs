using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics.GeotechnicalGeometry
{
    /// <summary>
    /// A LocalizedGeometryPointString is both a PointString and a IHasGeographic.
    /// In addition it has all kind of properties needed for converting local X-Z coordinates
    /// of a LocalizedGeometryPointString to WGS84 coordinates, for example
    /// for Google Earth representation.
    /// </summary>
    /// <see cref="GeometryPointString">
    /// <seealso cref="IHasGeographic">
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.LocalizedGeometryPointString")]
    public class LocalizedGeometryPointString : GeometryPointString, IHasGeographic, IVisibleEnabled
    {
        private double angle;
        private CoordinateSystemConverter coordinateSystemConverter;
        private bool isTimeDependent;
        private double offset;
        private GeographicPoint origin;
        private double sinLatitudeAngle;
        /// <summary>
        /// The cosine starts at 1 and the sine at 0, which matches the default angle of 0 degrees,
        /// so the conversions work before LatitudeAngle is set.
        /// </summary>
        private double cosLatitudeAngle = 1;
        private DateTime fromTime = new DateTime(2000, 1, 1);
        private DikeSideType leftDikeSideType = DikeSideType.Outside;
        /// <summary>
        /// OriginalXy holds the point at X = Offset along the line, as GetGeographicPointAtX shows.
        /// </summary>
        private GeographicPoint originalXY = new GeographicPoint();
        private DateTime untilTime = new DateTime(2000, 1, 1);

        /// <summary>
        /// Gets or sets the original xy-coordinates (base on WGS-84) of the geometry.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        public virtual GeographicPoint OriginalXy
        {
            get
            {
                return originalXY;
            }
            set
            {
                originalXY = value;
            }
        }
        
        /// <summary>
        /// Gets the origin (xy-coordinates at X = 0.0) belonging to the converter usies for conversion.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [ReadOnly(true)]
        public virtual GeographicPoint Origin
        {
            get
            {
                // The origin is worked out lazily and cached. LatitudeAngle and Offset reset it to
                // null so it is worked out again.
                if (origin == null)
                {
                    origin = new GeographicPoint();
                    // Stepping back by Offset along the line direction, e.g. original (100, 50),
                    // offset 10 and angle 0 give an origin of (90, 50).
                    origin.X = originalXY.X - (offset * cosLatitudeAngle);
                    origin.Y = originalXY.Y - (offset * sinLatitudeAngle);
                }

                return origin;
            }
        }

        /// <summary>
        /// Gets or sets the latitude-angle (degrees). Latitude angle is defined with 
        /// Z = 90 (- latitude-angle) in the Google earth space.
        /// </summary>
        [Label("Latitude angle"), Unit(UnitType.Angle), Format("F2")]
        public virtual double LatitudeAngle
        {
            get
            {
                return angle;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "LatitudeAngle");

                angle = value;
                // The sine and cosine are stored together with the angle, because the geometry
                // methods use them and not the angle.
                sinLatitudeAngle = Math.Sin((angle * Math.PI) / 180.0);
                cosLatitudeAngle = Math.Cos((angle * Math.PI) / 180.0);
                origin = null;

                DataEventPublisher.AfterChange(this, "LatitudeAngle");
            }
        }

        /// <summary>
        /// Gets or sets the Longitude-angle (degrees). Longitude-angle is defined with 
        /// Z = 90 (+ Longitude-angle) in the Google earth space.
        /// </summary>
        [Label("Longitude angle"), Unit(UnitType.Angle), Format("F2")]
        [XmlIgnore]
        [Browsable(false)]
        public double LongitudeAngle
        {
            get
            {
                // The longitude is only derived from LatitudeAngle, e.g. a latitude of 30 gives
                // 60. Setting it sets LatitudeAngle and raises its events.
                return 90 - LatitudeAngle;
            }

            set
            {
                LatitudeAngle = 90 - value;
            }
        }

        /// <summary>
        /// Gets or sets the offset of the origin along the axis.
        /// </summary>
        public virtual double Offset
        {
            get
            {
                return offset;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "Offset");
                offset = value;
                origin = null;
                DataEventPublisher.AfterChange(this, "Offset");
            }
        }

        /// <summary>
        /// Gets or sets the left dike side type. Left-dike-side-type must define when looking from left to right.
        /// </summary>
        public virtual DikeSideType LeftDikeSideType
        {
            get
            {
                return leftDikeSideType;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "LeftDikeSideType");
                leftDikeSideType = value;
                DataEventPublisher.AfterChange(this, "LeftDikeSideType");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is time dependent.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is time dependent; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        [XmlOmit(false)]
        public virtual bool IsTimeDependent
        {
            get
            {
                return isTimeDependent;
            }

            set
            {
                isTimeDependent = value;
            }
        }

        /// <summary>
        /// Gets or sets from time.
        /// </summary>
        /// <value>
        /// From time.
        /// </value>
        [Browsable(false)]
        public virtual DateTime FromTime
        {
            get
            {
                return fromTime;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "FromTime");
                fromTime = value;
                DataEventPublisher.AfterChange(this, "FromTime");
            }
        }

        /// <summary>
        /// Gets or sets until time.
        /// </summary>
        /// <value>
        /// Until time.
        /// </value>
        [Browsable(false)]
        public virtual DateTime UntilTime
        {
            get
            {
                return untilTime;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "UntilTime");
                untilTime = value;
                DataEventPublisher.AfterChange(this, "UntilTime");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is localized.
        /// </summary>
        /// <value>
        /// <c>true</c> if it is localized; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public virtual bool IsLocalized
        {
            get
            {
                // Localized only after ConvertGlobalToLocalXZSurfaceLine created a converter that
                // reports a local conversion.
                return coordinateSystemConverter != null && coordinateSystemConverter.ConvertedToLocal;
            }
        }

        /// <summary>
        /// Gets the <see cref="IHasGeographic"/>.
        /// </summary>
        /// <value>
        /// A <see cref="IGeographic"/>.
        /// </value>
        /// <see cref="IHasGeographic"/>
        /// <see cref="IGeographic"/>
        [Browsable(false)]
        public IGeographic Geographic
        {
            get
            {
                return GetGeograpicString();
            }
        }

        /// <summary>
        /// Gets the geographical string corresponding to this <see cref="LocalizedGeometryPointString"/>.
        /// It switches from the local coordinate system to the geographic one, using the (converted) original xy coordinates.
        /// </summary>
        /// <returns>Geographical string converted from the original local geometry.</returns>
        public virtual GeographicString GetGeograpicString()
        {
            GeographicString geographic = new GeographicString();

            // Only the first and last points are mapped, so the result is a straight line from end
            // to end. An empty string gives an empty GeographicString.
            if (Points.Count > 0)
            {
                geographic.Points.Add(GetGeographicPointAtX(Points[0].X));
                geographic.Points.Add(GetGeographicPointAtX(Points[Points.Count - 1].X));
            }

            return geographic;
        }

        /// <summary>
        /// Convert a geographicPoint to a point in the x,z plane. If you use this method for example in Google earth
        /// a geographicPoint will be part of a 3d space, defining (among others) x, y and z. Considering this 
        /// x and y space to transform the geographicPoint to a local x point a formula is used to get it from
        /// the 'angle'. If the angle is very small a different formula will be used, but the 
        /// result will be the same.
        /// </summary>
        /// <param name="geographicPoint">Point inside wgs-84 space</param>
        /// <returns>Equivalent point in x-z plane.</returns>
        public virtual GeometryPoint GetGeometryPoint(GeographicPoint geographicPoint)
        {
            GeometryPoint point = new GeometryPoint();

            double xDif = geographicPoint.X - Origin.X;
            double yDif = geographicPoint.Y - Origin.Y;
            // When either the sine or the cosine is below 0.4 in size it is not used as a divisor,
            // because small values magnify rounding errors. Otherwise both estimates are averaged.
            // Only X is set, and Z keeps the value GeometryPoint gives it.
            if (Math.Abs(sinLatitudeAngle) < 0.4)
            {
                // With a small sine the line runs mainly along X, e.g. angle 0, xDif 20 gives X =
                // 20.
                point.X = xDif / cosLatitudeAngle;
            }
            else if (Math.Abs(cosLatitudeAngle) < 0.4)
            {
                point.X = yDif / sinLatitudeAngle;
            }
            else
            {
                // At 45 degrees with xDif = yDif = 7.07 both estimates are about 10, and so is
                // their average.
                double xB1 = xDif / cosLatitudeAngle;
                double xB2 = yDif / sinLatitudeAngle;
                point.X = (xB1 + xB2) / 2.0;
            }
            
            return point;
        }

        /// <summary>
        /// With this method you will get the converter and all other
        /// properties that are needed to convert global X-Y-Z locations to
        /// local X-Z locations from the line itself. This way
        /// you are able to transform wgs84 values to local values.
        /// </summary>
        public virtual void ConvertGlobalToLocalXZSurfaceLine()
        {
            // A new converter is made on every call, even for an empty line, so IsLocalized gives
            // false until a conversion happens.
            coordinateSystemConverter = new CoordinateSystemConverter();
            if (Points.Count == 0)
            {
                return;
            }
            coordinateSystemConverter.DefineGlobalXYZBasedOnLine(this);
            // A line that starts at (0, 0) is taken as already local and is left unchanged, and so
            // are the stored angle and origin.
            if (!IsLocalLine(coordinateSystemConverter))
            {
                // The parameters must be copied before the points are converted, because the
                // converter's values describe the global line.
                CopyConversionParameters();
                coordinateSystemConverter.ConvertGlobalXYZToLocalXZ(this);
            }
        }

        /// <summary>
        /// Gets the local (Stix-) geometry point that is related to geometry point <paramref name="geometryPoint"/>
        /// according to this line.
        /// </summary>
        /// <param name="geometryPoint">Global geometry point.</param>
        /// <returns>Local geometry point.</returns>
        public virtual GeometryPoint GetLocalPoint(GeometryPoint geometryPoint)
        {
            if (coordinateSystemConverter == null || Points.Count == 0)
            {
                return null;
            }

            // The point is cloned so the caller's global point is not changed by the conversion.
            GeometryPoint localLocation = (GeometryPoint)geometryPoint.Clone();
            coordinateSystemConverter.ConvertGlobalXYZToLocalXZ(localLocation);
            return localLocation;
        }

        /// <summary>
        /// Clone the localized geometry string.
        /// </summary>
        /// <returns>A deep clone of the localized geometry string.</returns>
        public virtual LocalizedGeometryPointString Clone()
        {
            var clone = new LocalizedGeometryPointString();
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                this.CloneProperties(clone);

                clone.Points.Clear();
                foreach (var e in Points)
                {
                    clone.Points.Add(new GeometryPoint(e));
                }
            });
            return clone;
        }

        /// <summary>
        /// Copies this LocalizedGeometryPointString to a new one.
        /// </summary>
        /// <param name="pointString">Empty string to copied to.</param>
        public virtual void CopyTo(LocalizedGeometryPointString pointString)
        {
            pointString.name = name;
            pointString.description = description;
            pointString.angle = angle;
            // The converter and the origin and OriginalXy points are shared by reference, not
            // copied, so both strings then use the same objects. Points are not copied.
            pointString.coordinateSystemConverter = coordinateSystemConverter;
            pointString.cosLatitudeAngle = cosLatitudeAngle;
            pointString.fromTime = fromTime;
            pointString.isTimeDependent = isTimeDependent;
            pointString.leftDikeSideType = leftDikeSideType;
            pointString.offset = offset;
            pointString.origin = origin;
            pointString.originalXY = originalXY;
            pointString.sinLatitudeAngle = sinLatitudeAngle;
            pointString.untilTime = untilTime;
        }

        /// <summary>
        /// Determines whether the specified property is visible.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   <c>true</c> if the specified property is visible; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsVisible(string property)
        {
            switch (property)
            {
                case "FromTime":
                    // The time window only matters for time-dependent strings, so it is hidden
                    // otherwise.
                    return IsTimeDependent;
                case "UntilTime":
                    return IsTimeDependent;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified property is enabled.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   <c>true</c> if the specified property is enabled; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsEnabled(string property)
        {
            return true;
        }

        private GeographicPoint GetGeographicPointAtX(double x)
        {
            double x1 = OriginalXy.X + (cosLatitudeAngle * (x - Offset));
            double y1 = OriginalXy.Y + (sinLatitudeAngle * (x - Offset));
            return new GeographicPoint(x1, y1);
        }

        private bool IsLocalLine(CoordinateSystemConverter converter)
        {
            return converter.XStart.AlmostEquals(0) && converter.YStart.AlmostEquals(0);
        }

        private void CopyConversionParameters()
        {
            sinLatitudeAngle = coordinateSystemConverter.SinAlpha;
            cosLatitudeAngle = coordinateSystemConverter.CosAlpha;
            // Atan2 keeps the quadrant, e.g. a sine of 1 and a cosine of 0 give 90 degrees. The
            // cached origin is reset so it is worked out again.
            angle = (Math.Atan2(sinLatitudeAngle, cosLatitudeAngle) * 180.0) / Math.PI;
            origin = null;
            originalXY = new GeographicPoint { X = coordinateSystemConverter.XEnd, Y = coordinateSystemConverter.YEnd };
            // Offset becomes the line length, and the end point of the line becomes OriginalXy, so
            // the local X of that end point equals the length.
            offset = coordinateSystemConverter.Length;
        }
    }

    /// <summary>
    /// A TimeGeometryPointString is a collection of LocalizedGeometryPointStrings that determine the
    /// stroke of a dike wall during time. It begins with the default geometry, the physical state of
    /// the geometry in f=0. The CurrentTime signals the front progression in time. The base class still defines an
    /// array of Geometry point strings of which now of which Points of the one with CurrentTime is taken when Points are asked.
    /// Time intervals that do not match are filled with the last matching one or, when it doesn't match,
    /// the Default value.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.TimeGeometryPointString")]
    public class TimeGeometryPointString : LocalizedGeometryPointString
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeGeometryPointString"/> class.
        /// </summary>
        public TimeGeometryPointString()
        {
            // DefaultGeometryPointString has no setter, so it is set only here.
            DefaultGeometryPointString = new LocalizedGeometryPointString();
            CurrentTime = new DateTime(2000, 1, 1);
            TimeGeometryPoints = new System.Collections.Generic.List<LocalizedGeometryPointString>();
        }

        /// <summary>
        /// Gets the property that holds the geometry points.
        /// </summary>
        /// <value>
        /// The points.
        /// </value>
        public override System.Collections.Generic.IList<GeometryPoint> Points
        {
            get
            {
                return GetCurrentGeometryString().Points;
            }
        }

        /// <summary>
        /// Gets the list (time series) of LocalizedGeometryPointstrings.
        /// </summary>
        public System.Collections.Generic.List<LocalizedGeometryPointString> TimeGeometryPoints { get; }

        /// <summary>
        /// Gets or sets the 'currend' time of the time series of LocalizedGeometryPointstrings.
        /// </summary>
        public DateTime CurrentTime { get; set; }

        /// <summary>
        /// Gets the DefaultGeometryPointString, which is the state of the stroke on the dikewall in f = 0.
        /// </summary>
        public LocalizedGeometryPointString DefaultGeometryPointString { get; }

        private LocalizedGeometryPointString GetCurrentGeometryString()
        {
            foreach (LocalizedGeometryPointString localizedGeometryPointString in TimeGeometryPoints)
            {
                // The first match in list order wins. A string that is not time dependent matches
                // at any time, so entries after it are never used. Both ends of the window are
                // included.
                if (!localizedGeometryPointString.IsTimeDependent || (localizedGeometryPointString.FromTime <= CurrentTime && localizedGeometryPointString.UntilTime >= CurrentTime))
                {
                    return localizedGeometryPointString;
                }
            }

            // Used when the list is empty or no window contains CurrentTime.
            return DefaultGeometryPointString;
        }
    }
}
