/*
 * Abstract segment of a revetment spanning two surface-line points, from StartX to EndX, with its
 * data in an ISegmentDescription. Next to each other, segments can share a point: ConnectTo makes
 * this segment's end the same object as the next segment's start, so moving one moves the other,
 * and DisconnectFrom gives this segment a private copy again. Name is passed through to the
 * description. Bounds come from whichever end points have an X set. Sorting orders segments by
 * StartX, then EndX.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    public abstract class RevetmentSegment : GeometryObject, IComparable<RevetmentSegment>
    {
        private ISegmentDescription segmentDescription;

        /// <summary>
        /// Both points start with NaN X and Z and Y = 0; a NaN X marks an end as unset, and
        /// GetGeometryBounds leaves such an end out.
        /// </summary>
        protected SurfaceLineGeometryPoint firstPoint = new SurfaceLineGeometryPoint(double.NaN, 0.0, double.NaN) {SendEvents = true};
        protected SurfaceLineGeometryPoint lastPoint = new SurfaceLineGeometryPoint(double.NaN, 0.0, double.NaN){ SendEvents = true };

        /// <summary>
        /// Links the two own points to each other with Next and Previous, so every new segment
        /// starts as a standalone pair.
        /// </summary>
        protected RevetmentSegment()
        {
            firstPoint.Next = lastPoint;
            lastPoint.Previous = firstPoint;
        }

        /// <summary>
        /// This constructor runs the parameterless one first, so firstPoint and lastPoint are
        /// linked here too.
        /// </summary>
        protected RevetmentSegment(ISegmentDescription segmentDescription) : this()
        {
            // Assigning through the property, not the field, makes the change go through
            // SetAndNotify2 and its notification.
            SegmentDescription = segmentDescription;
        }

        /// <summary>
        /// The x coordinate of the start point
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [FormatAttribute("F2")]
        [PropertyOrderAttribute(1, 1)]
        [Category("Position")]
        [XmlIgnore]
        public double StartX
        {
            get
            {
                return firstPoint.X;
            }
            set
            {
                // The X is written to the shared point object, so when this segment is connected
                // the previous segment's end moves as well.
                DataEventPublisher.BeforeChange(this, x => x.StartX);
                firstPoint.X = value;
                DataEventPublisher.AfterChange(this, x => x.StartX);
            }
        }

        /// <summary>
        /// The x coordinate of the end point
        /// </summary>
        [FormatAttribute("F2")]
        [PropertyOrderAttribute(1, 3)]
        [XmlIgnore]
        [UnitAttribute(UnitType.Length)]
        [Category("Position")]
        public double EndX
        {
            get
            {
                return lastPoint.X;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.EndX);
                // After ConnectTo, lastPoint is the next segment's firstPoint, so this setter also
                // changes that segment's StartX.
                lastPoint.X = value;
                DataEventPublisher.AfterChange(this, x => x.EndX);
            }
        }

        [Browsable(false)]
        [Validate]
        public virtual ISegmentDescription SegmentDescription
        {
            get
            {
                return segmentDescription;
            }
            set
            {
                // SetAndNotify2 stores the description in the field and notifies under the
                // SegmentDescription name; the two true flags are passed through unchanged.
                DataEventPublisherHelper.SetAndNotify2(this, out segmentDescription, value, x => x.SegmentDescription, true, true);
            }
        }

        [PropertyOrderAttribute(1, 0)]
        [Mechanism(Mechanism.MacroStability, Mechanism.Piping)]
        [XmlIgnore]
        [ReadOnly(false)]
        public override string Name
        {
            get
            {                
                // With no description the name is an empty string. With a description whose Name
                // is null, null comes back, and ToString then falls back to "UnknownSegment".
                return SegmentDescription == null ? "" : SegmentDescription.Name;
            }
            set
            {
                // Setting Name with no description is silently dropped, and no events fire.
                if (SegmentDescription != null)
                {
                    DataEventPublisher.BeforeChange(this, x => x.Name);
                    SegmentDescription.Name = value;
                    DataEventPublisher.AfterChange(this, x => x.Name);
                }
            }
        }

        /// <summary>
        /// Check if this segment uses the specified point (at start or at end) 
        /// </summary>
        /// <param name="point">The point to check</param>
        /// <returns>True if this segment has the point specified</returns>
        public bool HasPoint(GeometryPoint point)
        {
            // Compares against the two points this segment currently holds, so after ConnectTo the
            // shared point counts for both segments.
            return (firstPoint == point || lastPoint == point);
        }

        public void ConnectTo(RevetmentSegment nextSegment)
        {
            // Drops this segment's own end point and uses the next segment's start point in its
            // place, so both segments hold one object from now on. For example, setting this.EndX
            // = 5 afterwards also makes nextSegment.StartX 5.
            lastPoint = nextSegment.firstPoint;
            // Rebuilds the Next and Previous links so that this segment's start and the shared
            // point refer to each other.
            lastPoint.Previous = firstPoint;
            firstPoint.Next = lastPoint;
        }

        public void DisconnectFrom(RevetmentSegment nextSegment)
        {
            // Nothing happens unless the two segments currently share a point, so a repeated call
            // is harmless.
            if (IsConnectedTo(nextSegment))
            {
                // This segment gets its own copy of the shared point, keeping the same position
                // but no longer moving with the next segment. The copy's Next link is cleared and
                // the next segment's start loses its Previous link.
                lastPoint = (SurfaceLineGeometryPoint)lastPoint.Clone();
                lastPoint.Next = null;
                firstPoint.Next = lastPoint;
                nextSegment.firstPoint.Previous = null;
            }
        }

        public bool IsConnectedTo(RevetmentSegment nextSegment)
        {
            return lastPoint == nextSegment.firstPoint;
        }

        public override GeometryBounds GetGeometryBounds()
        {
            // Both X values set: the two point bounds are combined with +. Only one set: that
            // point's bounds alone. Both NaN: null, so callers must handle a missing bounds
            // object.
            if (!double.IsNaN(StartX) && !double.IsNaN(EndX))
                return firstPoint.GetGeometryBounds() + lastPoint.GetGeometryBounds();
            if (double.IsNaN(StartX) && !double.IsNaN(EndX))
                return lastPoint.GetGeometryBounds();
            if (double.IsNaN(EndX) && !double.IsNaN(StartX))
                return firstPoint.GetGeometryBounds();

            return null;
        }

        public override string ToString()
        {
            return Name ?? "UnknownSegment";
        }

        public int CompareTo(RevetmentSegment other)
        {
            // Orders by StartX and breaks ties with EndX; for example (0, 3) sorts before (0, 5).
            // double.CompareTo treats NaN as smaller than any number, so segments with unset ends
            // sort first.
            int compareTo = StartX.CompareTo(other.StartX);
            if (compareTo == 0)
                compareTo = EndX.CompareTo(other.EndX);
            return compareTo;
        }

        /// <summary>
        /// The second Obsolete argument, true, turns any reference to these properties in compiled
        /// code into an error, leaving them to reflection-based serialization.
        /// </summary>
        [Obsolete("Used only for serialization.", true)]
        protected SurfaceLineGeometryPoint FirstPoint
        {
            get { return firstPoint; }
            set { firstPoint = value; }
        }

        [Obsolete("Used only for serialization.", true)]
        protected SurfaceLineGeometryPoint LastPoint
        {
            get { return lastPoint; }
            set { lastPoint = value; }
        }
    }
}
