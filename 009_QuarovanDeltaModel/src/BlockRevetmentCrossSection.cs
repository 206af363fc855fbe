/*
 * Models a dike cross section built from block revetment segments lying between a begin and an end
 * point on a dike line, and keeps a surface line in step with those segments. Segments is a
 * DelegatedList whose add and delete hooks call AddSegment and RemoveSegment; these link
 * neighbouring segments through ConnectTo and then rebuild the surface line by clearing it and
 * letting each segment append itself in list order. Most property setters route through
 * DataEventPublisherHelper.SetAndNotify. Points is built once, lazily, from the begin point, the
 * dike line points between the two offsets and the end point. Dispose clears the list hooks that
 * the constructor set.
 */
namespace Quarovan.DeltaModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    using Quarovan.Geographic;
    using Quarovan.Geometry;
    using Quarovan.Geotechnics;
    using Quarovan.Geotechnics.GeotechnicalGeometry;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Data;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Extensions;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Units;
    using Quarovan.Standard.Validation;

    /// <summary>
    /// The cross section for block revetments. This is a full cross section,
    /// for the purpose of block revetments.
    /// Multiple segments are possible.
    /// </summary>
    public class BlockRevetmentCrossSection : IGeographicString, IComparable<BlockRevetmentCrossSection>, IHasSelectedSubObject, IDisposable
    {
        /// <summary>
        /// Flag which indicates that we should only apply water level above the toets peil.
        /// </summary>
        private bool applyAboveToetsPeilCriteria;

        /// <summary>
        /// Flag which indicates that we should only apply the lower period criteria.
        /// </summary>
        private bool applyLowerPeriodCriteria;

        /// <summary>
        /// The dike line begin point
        /// </summary>
        private DikeLinePoint beginPoint;

        /// <summary>
        /// The beta dijk this is for calculation only.
        /// </summary>
        private double betaDijk;

        private YesNoQuestionMark breedteKering;

        /// <summary>
        /// The dike line end point
        /// </summary>
        private DikeLinePoint endPoint;

        private object selectedSubObject;

        /// <summary>
        /// Holds the object returned by the provider's SurfaceLine, or a new empty string when no
        /// provider is given; UpdateSurfaceLine clears and refills its points from the segments.
        /// </summary>
        private LocalizedGeometryPointString surfaceLine;

        private double tanaBottom;

        /// <summary>
        /// The bottom of the block revetment.
        /// </summary>
        private double zbodem;

        /// <summary>
        /// Cache behind Points; it is filled only while it is empty and begin point, end point and
        /// dike line are all set.
        /// </summary>
        private readonly List<IGeographicPoint> points = new List<IGeographicPoint>();

        /// <summary>
        /// NaN marks the level as not yet given; CopyTo carries it over unchanged.
        /// </summary>
        private double averageHighWaterLevel = double.NaN;

        private double averageLowWaterLevel = double.NaN;

        private string name = "";

        /// <summary>
        /// Constructor to initialize a new instance of the <see cref="BlockRevetmentCrossSection"/> class
        /// </summary>
        public BlockRevetmentCrossSection(IHasSurfaceLine surfaceLineProvider)
        {
            // AddSegment reads the new segment's index in Segments to find its neighbours, and
            // RemoveSegment searches Segments for connected neighbours.
            this.Segments = new DelegatedList<BlockRevetmentSegment>
                                {
                                    AddMethod = this.AddSegment, 
                                    DeleteMethod = this.RemoveSegment
                                };

            // A null provider, as passed by the parameterless deserialization constructor, gives
            // an empty surface line.
            this.surfaceLine = surfaceLineProvider != null ? surfaceLineProvider.SurfaceLine : new LocalizedGeometryPointString();
        }

        public BlockRevetmentCrossSection(BlockRevetmentCrossSection blockRevetmentCrossSection, IHasSurfaceLine surfaceLineProvider) : this(surfaceLineProvider)
        {
            // CopyTo copies the scalar settings, shares DikeLine and clones the begin and end
            // points, but copies no segments, so the new section starts with an empty Segments
            // list and a surface line from the given provider.
            blockRevetmentCrossSection.CopyTo(this);
        }

        /// <summary>
        /// Constructor to initialize a new instance of the <see cref="BlockRevetmentCrossSection"/> class
        /// </summary>
        [Obsolete("Only use this for deserialization")]
        public BlockRevetmentCrossSection()
            : this(null)
        {
        }

        /// <summary>
        /// Gets the segments of the revetments.
        /// </summary>
        public DelegatedList<BlockRevetmentSegment> Segments { get; private set; }

        /// <summary>
        /// Gets or sets the name of the cross section.
        /// </summary>
        [PropertyOrder(0, 1)]
        [Data]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.name, value, x => x.Name);
            }
        }

        /// <summary>
        /// Gets the dike line.
        /// </summary>
        [ReadOnly(true)]
        [PropertyOrder(1, 1)]
        public DikeLine DikeLine { get; set; }

        /// <summary>
        /// Gets or sets the begin point.
        /// </summary>
        [Browsable(false)]
        public DikeLinePoint BeginPoint
        {
            get
            {
                return this.beginPoint;
            }

            set
            {
                // Assigning the same instance again is skipped, so no change notification is
                // raised for it.
                if (!ReferenceEquals(value, this.beginPoint))
                {
                    DataEventPublisherHelper.SetAndNotify(this, out this.beginPoint, value, x => x.BeginPoint);
                }
            }
        }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        [Browsable(false)]
        public DikeLinePoint EndPoint
        {
            get
            {
                return this.endPoint;
            }

            set
            {
                if (!ReferenceEquals(value, this.endPoint))
                {
                    DataEventPublisherHelper.SetAndNotify(this, out this.endPoint, value, x => x.EndPoint);
                }
            }
        }

        /// <summary>
        /// Derived from BeginPoint and NaN while no begin point is set, so it has no setter and is
        /// left out of XML.
        /// </summary>
        [PropertyOrder(1, 2)]
        [Unit(UnitType.Meter)]
        [XmlIgnore]
        [Format("F2")]
        public double BeginOffset
        {
            get
            {
                return this.BeginPoint == null ? double.NaN : this.BeginPoint.Offset;
            }
        }

        /// <summary>
        /// Same as BeginOffset, but read from EndPoint.
        /// </summary>
        [Unit(UnitType.Meter)]
        [Format("F2")]
        [XmlIgnore]
        [PropertyOrder(1, 3)]
        public double EndOffset
        {
            get
            {
                return this.EndPoint == null ? double.NaN : this.EndPoint.Offset;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to apply lower period criteria.
        /// </summary>
        [PropertyOrder(2, 0)]
        [Category("Properties")]
        public bool ApplyLowerPeriodCriteria
        {
            get
            {
                return this.applyLowerPeriodCriteria;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.applyLowerPeriodCriteria, value, x => x.ApplyLowerPeriodCriteria);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to apply above toets peil criteria.
        /// </summary>
        [PropertyOrder(2, 1)]
        [Category("Properties")]
        public bool ApplyAboveToetsPeilCriteria
        {
            get
            {
                return this.applyAboveToetsPeilCriteria;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.applyAboveToetsPeilCriteria, value, x => x.ApplyAboveToetsPeilCriteria);
            }
        }

        /// <summary>
        /// Gets or sets the beta dijk. This is a calculation result, and not for input
        /// </summary>
        [Format("F3")]
        [Unit(UnitType.Angle, GeometryAngleUnit.deg)]
        [Category("Properties")]
        [Clearable]
        [PropertyOrder(2, 2)]
        public double BetaDijk
        {
            get
            {
                return this.betaDijk;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.betaDijk, value, x => x.BetaDijk);
            }
        }

        /// <summary>
        /// Gets or sets the tangent of the Angle of the bottom slope below the construction level
        /// </summary>
        [Unit(UnitType.None, GeometryAngleUnit.tan)]
        [Clearable]
        [Category("Properties")]
        [Format("F3")]
        [ReadOnly(true)]
        [PropertyOrder(2, 3)]
        public double TanaBottom
        {
            get
            {
                return this.tanaBottom;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.tanaBottom, value, x => x.TanaBottom);
            }
        }

        /// <summary>
        /// Gets or sets the breedte kering value.
        /// </summary>
        [Category("Properties")]
        [PropertyOrder(2, 4)]
        public YesNoQuestionMark BreedteKering
        {
            get
            {
                return this.breedteKering;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.breedteKering, value, x => x.BreedteKering);
            }
        }

        /// <summary>
        /// Gets or sets the depth of the revetment (def. wzm)
        /// </summary>
        [PropertyOrder(2, 5)]
        [Clearable]
        [Category("Properties")]
        [ReadOnly(true)]
        [Format("F3")]
        [Unit(UnitType.MeterAboveReferenceLevel)]
        public double Zbodem
        {
            get
            {
                return this.zbodem;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.zbodem, value, x => x.Zbodem);
            }
        }

        /// <summary>
        /// Gets or sets the average low water level of the estuary.
        /// </summary>
        [Format("F2")]
        [NotClear]
        [Clearable]
        [Unit(UnitType.MeterAboveReferenceLevel)]
        public double AverageLowWaterLevel
        {
            get
            {
                return this.averageLowWaterLevel;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.averageLowWaterLevel, value, x => x.AverageLowWaterLevel);
            }
        }

        /// <summary>
        /// Gets or sets the average high water level of the estuary.
        /// </summary>
        [Format("F2")]
        [Unit(UnitType.MeterAboveReferenceLevel)]
        [Clearable]
        [NotClear]
        public double AverageHighWaterLevel
        {
            get
            {
                return this.averageHighWaterLevel;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.averageHighWaterLevel, value, x => x.AverageHighWaterLevel);
            }
        }

        [Browsable(false)]
        public LocalizedGeometryPointString SurfaceLine
        {
            get
            {
                return this.surfaceLine;
            }

            private set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.surfaceLine, value, s => s.SurfaceLine);
            }
        }

        /// <summary>
        /// Orders sections by begin offset; double.CompareTo places NaN before every number, so
        /// sections without a begin point sort first.
        /// </summary>
        public int CompareTo(BlockRevetmentCrossSection other)
        {
            return this.BeginOffset.CompareTo(other.BeginOffset);
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<IGeographicPoint> Points
        {
            get
            {
                // The list is built only on the first read after begin point, end point and dike
                // line are all set; later reads return the cached list as it stands.
                if (this.points.Count == 0 && this.BeginPoint != null && this.EndPoint != null && this.DikeLine != null)
                {
                    this.points.Add(this.BeginPoint);
                    for (int i = 0; i < this.DikeLine.Points.Count; i++)
                    {
                        var point = this.DikeLine.Points[i];
                        // Offset of this dike line vertex measured along the dike line, comparable
                        // with the begin and end offsets.
                        double offset = GeographicHelper.Instance.GetOffsetOnGeographicLineString(point, this.DikeLine);
                        // Stopping at the first vertex at or past the end offset takes for granted
                        // that dike line vertices come in increasing offset. Example: begin 10,
                        // end 40, vertices at 0, 15, 30, 45 give begin, 15, 30, end.
                        if (offset >= this.EndPoint.Offset)
                        {
                            break;
                        }
                        // Strictly greater, so a vertex exactly at the begin offset is not added
                        // next to the begin point.
                        if (offset > this.BeginPoint.Offset)
                        {
                            this.points.Add(point);
                        }
                    }

                    this.points.Add(this.EndPoint);
                }
                return this.points;
            }
        }


        [Browsable(false)]
        [XmlIgnore]
        public object SelectedSubObject
        {
            get
            {
                return this.selectedSubObject;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.selectedSubObject, value, x => x.SelectedSubObject);
            }
        }

        /// <summary>
        /// Moves every surface line point horizontally by shift, visiting points from the side the
        /// shift moves toward. Example: shift +2 on X 0, 5, 10 updates 10 to 12, then 5 to 7, then
        /// 0 to 2. OrderBy sorts once when the loop starts, so changing X inside the loop does not
        /// alter the visiting order. A shift of 0 takes the ascending branch and changes nothing.
        /// </summary>
        public void ShiftSurfaceLinePoints(double shift)
        {
            var orderedSlp = shift > 0 ?
                surfaceLine.Points.OrderByDescending(slp => slp.X) :
                surfaceLine.Points.OrderBy(slp => slp.X);

            foreach (var slp in orderedSlp)
            {
                slp.X += shift;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Clears the AddMethod and DeleteMethod hooks set in the constructor, so they no longer
        /// refer to AddSegment and RemoveSegment.
        /// </summary>
        public void Dispose()
        {
            Segments.AddMethod = null;
            Segments.DeleteMethod = null;
        }

        /// <summary>
        /// Writes most fields directly, so no change notifications are raised for them; only
        /// BeginPoint and EndPoint go through their setters. Segments, surface line, selection and
        /// the Points cache are not copied.
        /// </summary>
        private void CopyTo(BlockRevetmentCrossSection target)
        {
            target.name = this.Name;
            target.DikeLine = this.DikeLine;
            target.applyLowerPeriodCriteria = this.applyLowerPeriodCriteria;
            target.applyAboveToetsPeilCriteria = this.applyAboveToetsPeilCriteria;
            target.betaDijk = this.betaDijk;
            target.tanaBottom = this.tanaBottom;
            target.breedteKering = this.breedteKering;
            target.zbodem = this.zbodem;
            target.averageLowWaterLevel = this.averageLowWaterLevel;
            target.averageHighWaterLevel = this.averageHighWaterLevel;

            if (this.BeginPoint != null)
            {
                target.BeginPoint = this.BeginPoint.Clone() as DikeLinePoint;
            }

            if (this.EndPoint != null)
            {
                target.EndPoint = this.EndPoint.Clone() as DikeLinePoint;
            }
        }

        /// <summary>
        /// Add a segment at the back
        /// </summary>
        /// <param name="newSegment">The new segment.</param>
        private void AddSegment(BlockRevetmentSegment newSegment)
        {
            // Owner is set before any neighbour lookup or connection, so the segment belongs to
            // this section during the rest of the method.
            newSegment.Owner = this;

            // Both X values being NaN means the segment arrived without coordinates, so it is
            // placed from its list position; otherwise its given coordinates are kept and only
            // links to matching neighbours are made.
            if (double.IsNaN(newSegment.StartX) && double.IsNaN(newSegment.EndX))
            {
                var index = this.Segments.IndexOf(newSegment);
                var previous = this.GetSegmentAt(index - 1);
                var next = this.GetSegmentAt(index + 1);

                bool hasPrevious = previous != null;
                bool hasNext = next != null;

                // When inserting between two segments, previous is unlinked from next and cut at
                // its midpoint to make room. Example: previous from (0,0) to (10,4) now ends at
                // (5,2), and the new segment spans (5,2) to next's start.
                if (hasPrevious && hasNext)
                {
                    previous.DisconnectFrom(next);
                    previous.EndX = (previous.StartX + previous.EndX) / 2;
                    previous.EndZ = (previous.StartZ + previous.EndZ) / 2;
                }

                if (hasPrevious)
                {
                    // previous.CopyTo runs before the start is set, and the new segment then
                    // starts where the possibly shortened previous one ends and is linked after
                    // it.
                    previous.CopyTo(newSegment);
                    newSegment.StartX = previous.EndX;
                    newSegment.StartZ = previous.EndZ;
                    previous.ConnectTo(newSegment);
                }
                else
                {
                    // A segment with no previous neighbour starts at the origin.
                    newSegment.StartX = 0;
                    newSegment.StartZ = 0;
                }

                if (hasNext)
                {
                    // next.CopyTo is used only when BlockRevetmentProfile is still null after the
                    // previous branch, so a profile already taken from previous is kept.
                    if (newSegment.BlockRevetmentProfile == null)
                    {
                        next.CopyTo(newSegment);
                    }
                    newSegment.EndX = next.StartX;
                    newSegment.EndZ = next.StartZ;
                    newSegment.ConnectTo(next);
                }
                else
                {
                    // The last segment gets a default horizontal length of 5 and ends at Z 0.
                    // Example: starting at (5,2) with no next, it spans (5,2) to (10,0).
                    newSegment.EndX = newSegment.StartX + 5.0;
                    newSegment.EndZ = 0.0;
                }
            }
            else
            {
                //we select existing points for begin and end.
                GeometryPoint existingStartPoint = this.surfaceLine.GetPointAt(newSegment.StartX, newSegment.StartZ);
                // GetPointAt looks for an existing surface line point at the given coordinates;
                // without one, that side gets no neighbour.
                GeometryPoint existingEndPoint = this.surfaceLine.GetPointAt(newSegment.EndX, newSegment.EndZ);

                // The segment whose EndX matches the start point's X within AlmostEquals is taken
                // as the left neighbour, and only the first such match is used.
                var previous = existingStartPoint == null ? null
                        : this.Segments.FirstOrDefault(s => s.EndX.AlmostEquals(existingStartPoint.X));

                var next = existingEndPoint == null ? null
                        : this.Segments.FirstOrDefault(s => s.StartX.AlmostEquals(existingEndPoint.X));

                if (previous != null)
                {
                    previous.ConnectTo(newSegment);
                }

                if (next != null)
                {
                    newSegment.ConnectTo(next);
                }
            }
            // Runs in both branches, so the surface line reflects the new segment and any
            // shortened neighbour.
            this.UpdateSurfaceLine();
        }

        /// <summary>
        /// Returns null outside the list, so index minus one at the front and index plus one at the
        /// end mean no neighbour.
        /// </summary>
        private BlockRevetmentSegment GetSegmentAt(int index)
        {
            if ((index >= 0) && (index < this.Segments.Count))
            {
                return this.Segments[index];
            }

            return null;
        }

        private void UpdateSurfaceLine()
        {
            // Cleared and refilled in Segments order, so the point order follows the list order
            // rather than X.
            this.SurfaceLine.Points.Clear();

            foreach (var segment in this.Segments)
            {
                segment.AddTo(this.SurfaceLine);
            }

            // One list-modified event is raised after the whole rebuild, not one per appended
            // point.
            DataEventPublisher.DataListModified(this.SurfaceLine.Points);
        }

        /// <summary>
        /// The left neighbour is the segment that connects to the removed one and the right
        /// neighbour is the one it connects to. Only when both exist are they linked directly,
        /// closing the gap.
        /// </summary>
        private void RemoveSegment(BlockRevetmentSegment removedSegment)
        {
            BlockRevetmentSegment segmentToLeft = this.Segments.FirstOrDefault(s => s.IsConnectedTo(removedSegment));
            BlockRevetmentSegment segmentToRight = this.Segments.FirstOrDefault(s => removedSegment.IsConnectedTo(s));

            if (segmentToLeft != null && segmentToRight != null)
            {
                // both neighbours
                segmentToLeft.ConnectTo(segmentToRight);
            }

            // Selection moves to the left neighbour, else the right one, and becomes null when the
            // removed segment had neither.
            this.SelectedSubObject = segmentToLeft ?? segmentToRight;

            UpdateSurfaceLine();
        }
    }
}
