/*
 * Stores a point as an offset along a dike line, with X and Y always recomputed from that offset.
 * X, Y and SetCoordinate convert coordinates into an offset through the line and then go through
 * the Offset setter. That setter range-checks the value and writes the matching coordinates to the
 * base point. The line must be non-null and have points before any position is set.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Geographic;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using DataEventPublisher = Quarovan.Standard.EventPublisher.DataEventPublisher;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// This point type enables setting the x and y coordinates, based on the offset (m) from 
    /// the start point of the dike line.
    /// </summary>
    public sealed class DikeLinePoint : GeographicPoint, IComparable<DikeLinePoint>
    {
        /// <summary>
        /// The dike line on which the cross section is laying.
        /// </summary>
        [XmlIgnore]
        [PropertyOrder(1, 4)]
        public DikeLine DikeLine
        {
            get { return dikeLine; }
            // Rejects null and lines without points, since Offset and SetCoordinate both read this
            // line.
            set { dikeLine = NotNullOrEmpty(value); }
        }

        [PropertyOrder(1, 5)]
        [Format("F3")]
        [Unit(UnitType.Length)]
        [XmlIgnore]
        public double Offset
        {
            get { return offset; }
            set 
            {
                // Values up to 1e-6 beyond Length are clamped, and anything below 0 or further
                // beyond throws. Example: with Length 250, the value 250.0000005 becomes 250,
                // while 250.01 and -0.1 throw.
                if (value > DikeLine.Length && value <= (DikeLine.Length + 1e-6))
                {
                    value = DikeLine.Length;
                }
                else if(value < 0 || value > DikeLine.Length)
                {
                    throw new ArgumentException(String.Format("Offset should be in range [0, {0}].", DikeLine.Length));
                }
                
                // Coordinates are written to base.X and base.Y because the overrides would call
                // SetCoordinate and re-enter this setter. They are written before the offset, so
                // listeners of the Offset notification see matching coordinates.
                var point = DikeLine.GetPointAtOffset(value);
                base.X = point.X;
                base.Y = point.Y;

                DataEventPublisherHelper.SetAndNotify2(this, out offset, value, dlp => dlp.Offset, true, true);
            }
        }

        /// <summary>
        /// The X coordinate of the dike line.
        /// </summary>
        [PropertyOrder(1, 2)]
        [Format("F2")]
        [XmlIgnore]
        [ReadOnly(true)]
        [Unit(UnitType.Length)]
        public override double X
        {
            get{ return base.X; }
            // A new X is combined with the current Y and converted to an offset, so the stored X
            // is whatever the line yields at that offset.
            set{ SetCoordinate(value, Y);}
        }

        /// <summary>
        /// The Y coordinate of the dike line.
        /// </summary>
        [ReadOnly(true)]
        [PropertyOrder(1, 3)]
        [Format("F2")]
        [Unit(UnitType.Length)]
        [XmlIgnore]
        public override double Y
        {
            get { return base.Y; }
            set{SetCoordinate(X, value);}
        }

        /// <summary>
        /// Gets or sets the name of the dike line.
        /// </summary>
        [Label("Name")]
        [PropertyOrder(0, 1)]
        public string Name
        {
            get { return name; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out name, value, dlp => dlp.Name, true, true); }
        }

        private DikeLine dikeLine;

        private double offset;
        private string name = "Dike line point";

        #region Constructors

        /// <summary>
        /// Do not use this constructor. This is required for serialization.
        /// </summary>
        [Obsolete("Only to be used in serialization", true)]
        public DikeLinePoint() { }

        public DikeLinePoint(IGeographicPoint point, DikeLine dikeLine) : this(NotNull(point).X, NotNull(point).Y, dikeLine) { }

        /// <summary>
        /// Contructor with the X, Y coordinates and the DikeLine.
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="dikeLine">DikeLine</param>
        public DikeLinePoint(double x, double y, DikeLine dikeLine)
        {
            // DikeLine must be assigned first, because SetCoordinate reads it.
            DikeLine = dikeLine;
            SetCoordinate(x, y);
        }

        /// <summary>
        /// Contructor with the offset and the DikeLine.
        /// </summary>
        /// <param name="offset">Offset</param>
        /// <param name="dikeLine">DikeLine</param>
        public DikeLinePoint(double offset, DikeLine dikeLine)
        {
            DikeLine = dikeLine;
            Offset = offset;
        }

        /// <summary>
        /// Only the line and offset are copied, so a Clone carries the default name "Dike line
        /// point".
        /// </summary>
        private DikeLinePoint(DikeLinePoint point) : this(point.offset, point.DikeLine) { }

        #endregion

        #region Methods

        public override void SetCoordinate(double x, double y)
        {
            // Any negative offset is taken to mean the point is not on the line.
            var offset = DikeLine.GetOffset(new GeographicPoint(x, y));

            if (offset < 0)
            {
                throw new ArgumentException(String.Format("Point ({0},{1}) is not on the dike line; could not determine offset.", x, y));
            }

            Offset = offset;
        }

        public override IGeographicPoint Clone()
        {
            return new DikeLinePoint(this);
        }

        public override string ToString()
        {
            return String.Format("{0} {1}", Name, Offset);
        }

        public override bool Equals(object obj)
        {
            var other = obj as DikeLinePoint;
            // Points are equal when they share the same DikeLine instance and have an equal
            // Offset. Name is ignored.
            return other != null && other.DikeLine == DikeLine && CompareTo(other) == 0;
        }

        public int CompareTo(DikeLinePoint other)
        {
            // Orders by dike line name first, then by offset.
            var result = DikeLine.CompareTo(other.DikeLine);
            if (result != 0)
            {
                return result;
            }
            return Offset.CompareTo(other.Offset);
        }

        public override int GetHashCode()
        {
            // The cast applies before the division, so 57.9 becomes 57 and then 5. Equal offsets
            // always give equal hashes.
            return (int)Offset / 10;
        }

        #endregion

        #region HelperStuff

        [Obsolete("Only used for serialization", true)]
        private SerializedDikeLinePoint State
        {
            get { return new SerializedDikeLinePoint(this); }
            // DikeLine is restored before Offset because the Offset setter checks against
            // DikeLine.Length.
            set { DikeLine = value.DikeLine; Offset = value.Offset; Name = value.Name; }
        }

        /// <summary>
        /// Used for serialization in own element, because the serializer has no support for recursive serialization.
        /// </summary>
        private class SerializedDikeLinePoint
        {
            /// <summary>
            /// Reads the fields directly, so no validation runs.
            /// </summary>
            public SerializedDikeLinePoint(DikeLinePoint point)
            {
                DikeLine = point.dikeLine;
                Offset = point.offset;
                Name = point.name;
            }

            private SerializedDikeLinePoint() { }

            public DikeLine DikeLine { get; private set; }
            public double Offset { get; private set; }
            public string Name { get; private set; }
        }

        private static IGeographicPoint NotNull(IGeographicPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point", "Cannot initialize DikeLinePoint from a null point.");
            }
            return point;
        }

        private static DikeLine NotNullOrEmpty(DikeLine dikeLine)
        {
            if (dikeLine == null)
            {
                throw new ArgumentNullException("dikeLine", "Cannot set a null dike line for a DikeLinePoint.");
            }
            if (dikeLine.Points.Count == 0)
            {
                throw new ArgumentException("Cannot set an empty dike line for a DikeLinePoint.", "dikeLine");
            }
            return dikeLine;
        }

        #endregion
    }
}
