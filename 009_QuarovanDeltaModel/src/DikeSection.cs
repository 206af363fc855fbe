/*
 * Represents a stretch of a dike line between two points and exposes the data of one chosen
 * representative cross section as if it were the section's own. The begin and end points are
 * DikeLinePoint objects whose offsets along the dike line bound the stretch. The DikeLine setter
 * and the point setters keep both points bound to the section's line. Nearly every geotechnical
 * and hydraulic property delegates to RepresentativeDikeCrossSection, falling back to null or a
 * default when none is chosen and dropping writes in that case. A handler on DataEventPublisher,
 * attached in the constructor and removed in Dispose, keeps the begin offset before the end offset
 * and re-publishes changes made on the points and on the representative cross section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quarovan.Geographic;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System.Xml.Serialization;


namespace Quarovan.DeltaModel
{
    public class DikeSection : DikeLocation, IGeographicString
    {
        #region private fields

        /// <summary>
        /// Begin and end of the section; their Offset values along DikeLine bound it. When the end
        /// offset is below the begin offset, Offset, Length and GetDistance treat the section as
        /// running past the end of the line back to its start.
        /// </summary>
        private DikeLinePoint beginPoint;
        private DikeLinePoint endPoint;
        /// <summary>
        /// Read only through DikeCrossSections, which hands out this same list instance, so callers
        /// change it in place.
        /// </summary>
        private readonly List<DikeCrossSection> dikeCrossSections = new List<DikeCrossSection>();
        /// <summary>
        /// Source for almost all overridden data properties; null leaves the section with nothing
        /// to delegate to.
        /// </summary>
        private DikeCrossSection representativeDikeCrossSection;

        #endregion

        #region Constructors

        public DikeSection() : base()
        {
            // Subscribes to every after-change notification of the publisher, and the handler
            // filters by sender. The subscription keeps this section referenced until Dispose
            // removes it.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        #endregion

        #region properties 

        [XmlIgnore]
        [Label("")]
        [Description("")]
        public DikeLinePoint BeginPoint
        {
            get
            {
                return beginPoint;
            }

            set
            {
                // Publishing before and after the store lets listeners see the swap as one change.
                // The incoming point is then rebound to this section's DikeLine, replacing
                // whatever line it had.
                DataEventPublisher.BeforeChange(this, dikeSection => dikeSection.BeginPoint);
                beginPoint = value;
                // A null point is stored as is, but OffsetBeginPoint, Length, Offset and the
                // offset restriction dereference it and need it set.
                if(beginPoint!=null)
                {
                    beginPoint.DikeLine = this.DikeLine;
                }
                DataEventPublisher.AfterChange(this, dikeSection => dikeSection.BeginPoint);
            }
        }

        [XmlIgnore]
        [Label("")]
        [Description("")]
        public DikeLinePoint EndPoint
        {
            get
            {
                return endPoint;
            }

            set
            {
                // Same pattern as BeginPoint: notify, store, bind to this section's DikeLine,
                // notify.
                DataEventPublisher.BeforeChange(this, dikeSection => dikeSection.EndPoint);
                endPoint = value;
                if (endPoint != null)
                {
                    endPoint.DikeLine = this.DikeLine;
                }
                DataEventPublisher.AfterChange(this, dikeSection => dikeSection.EndPoint);
            }
        }

        [Domain]
        [XmlIgnore]
        [Category("Location")]
        public DikeCrossSection RepresentativeDikeCrossSection
        {
            get
            {
                return representativeDikeCrossSection;
            }
            set
            {
                // SetAndNotify stores the value and publishes the change. From then on, every
                // delegating property below reads from the new cross section, and
                // DataEventPublisher_OnAfterChange forwards that cross section's changes.
                DataEventPublisherHelper.SetAndNotify(this, out representativeDikeCrossSection, value, x => x.RepresentativeDikeCrossSection);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [PropertyOrder(1, 14)]
        [Format("F2")]
        [Unit(UnitType.Length)]
        [Category("Location")]
        public double OffsetEndPoint
        {
            get
            {
                // Reads and writes the end point's Offset directly, so EndPoint must be set.
                return EndPoint.Offset;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, ds => ds.OffsetEndPoint);
                EndPoint.Offset = value;
                DataEventPublisher.AfterChange(this, ds => ds.OffsetEndPoint);
            }
        }

        [XmlIgnore]
        [Unit(UnitType.Length)]
        [PropertyOrder(1, 13)]
        [Browsable(false)]
        [Category("Location")]
        [Format("F2")]
        public double OffsetBeginPoint
        {
            get
            {
                // Reads and writes the begin point's Offset directly, so BeginPoint must be set.
                return BeginPoint.Offset;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, ds => ds.OffsetBeginPoint);
                BeginPoint.Offset = value;
                DataEventPublisher.AfterChange(this, ds => ds.OffsetBeginPoint);
            }
        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                // A blank own name (null, empty or whitespace) falls back to the representative
                // cross section's name; with no representative, the blank base name is returned
                // unchanged.
                return string.IsNullOrWhiteSpace(base.Name) 
                    ? RepresentativeDikeCrossSection == null 
                        ? base.Name : RepresentativeDikeCrossSection.Name 
                    : base.Name;
            }

        }
        [XmlIgnore]
        public override DikeLine DikeLine
        {
            get
            {
                return base.DikeLine;
            }

            set
            {
                // Pushes the new line to each point that exists. Together with the point setters,
                // this leaves both points on the section's line whichever is assigned first.
                base.DikeLine = value;
                if(beginPoint!=null)
                {
                    beginPoint.DikeLine = value;
                }
                if(endPoint!=null)
                {
                    endPoint.DikeLine = value;
                }
            }
        }

        [XmlIgnore]
        public override double Offset
        {
            get
            {
                // Plain midpoint: begin 20 and end 60 give 40.
                if (EndPoint.Offset >= BeginPoint.Offset)
                {
                    return (BeginPoint.Offset+EndPoint.Offset)/2;
                }
                // Wrapped section: Length is negative here, so DikeLine.Length + Length is the
                // distance from begin past the line's end to the end point. With a line of 100,
                // begin 90 and end 10, Length is -80, half of 20 is 10, and (90 + 10) % 100 gives
                // 0, the middle of the wrapped stretch.
                return (BeginPoint.Offset + (DikeLine.Length + Length)/2)%DikeLine.Length;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override DikeLocation OriginalDikeLocation
        {
            get
            {
                // With no representative cross section the getter returns null and the setter
                // discards the value. Unlike most delegating setters below, this one publishes no
                // change from the section.
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.OriginalDikeLocation;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    RepresentativeDikeCrossSection.OriginalDikeLocation = value;
                }
            }
        }

        [XmlIgnore]
        public override BlockRevetmentCrossSection BlockRevetmentCrossSection
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.BlockRevetmentCrossSection;
            }

            set
            {
                // Before and after notifications are raised on the section, so its listeners see
                // the change even though the value is stored on the cross section. With no
                // representative, nothing is stored and nothing is published.
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, x => x.BlockRevetmentCrossSection);
                    RepresentativeDikeCrossSection.BlockRevetmentCrossSection = value;
                    DataEventPublisher.AfterChange(this, x => x.BlockRevetmentCrossSection);
                }

            }
        }

        [XmlIgnore]
        public override BlockRevetmentRegion BlockRevetmentRegion
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.BlockRevetmentRegion;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, ds => ds.BlockRevetmentRegion);
                    RepresentativeDikeCrossSection.BlockRevetmentRegion = value;
                    DataEventPublisher.AfterChange(this, ds => ds.BlockRevetmentRegion);
                }
            }
        }

        [XmlIgnore]
        public override RoughnessCrossSection RoughnessCrossSection
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.RoughnessCrossSection;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, ds => ds.RoughnessCrossSection);
                    RepresentativeDikeCrossSection.RoughnessCrossSection = value;
                    DataEventPublisher.AfterChange(this, ds => ds.RoughnessCrossSection);
                }
            }
        }

        [XmlIgnore]
        public override AsphaltCrossSection AsphaltCrossSection 
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.AsphaltCrossSection;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, ds => ds.AsphaltCrossSection);
                    RepresentativeDikeCrossSection.AsphaltCrossSection = value;
                    DataEventPublisher.AfterChange(this, ds => ds.AsphaltCrossSection);
                }
            }
        }

        [XmlIgnore]
        public override AsphaltRegion AsphaltRegion
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.AsphaltRegion;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, ds => ds.AsphaltRegion);
                    RepresentativeDikeCrossSection.AsphaltRegion = value;
                    DataEventPublisher.AfterChange(this, ds => ds.AsphaltRegion);
                }
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        [Description("Length of the section")]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Length")]
        [PropertyOrder(1, 15)]
        public override double Length
        {
            get
            {
                // Signed difference of the offsets, negative when the section wraps, which Offset
                // relies on. The setter ignores any value, so the length always follows the
                // points.
                return EndPoint.Offset - BeginPoint.Offset;
            }
            set
            {
            }
        }

        #region Overrides of DikeLocation

        [XmlIgnore]
        public override Dictionary<Mechanism, SoilSegment> SoilSegments
        {
            get
            {

                if (RepresentativeDikeCrossSection == null)
                {
                    // Unlike most delegating getters, this falls back to the base class value
                    // instead of null.
                    return base.SoilSegments;
                }
                return RepresentativeDikeCrossSection.SoilSegments;
            }
        }

        [XmlIgnore]
        public override BreakWater BreakWater
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return  null;
                }
                return RepresentativeDikeCrossSection.BreakWater;
            }
            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, ds => ds.BreakWater);
                    RepresentativeDikeCrossSection.BreakWater = value;
                    DataEventPublisher.AfterChange(this, ds => ds.BreakWater);
                }
            }
        }

        [XmlIgnore]
        public override bool IsAutoLinkedToBreakWater
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    // Falls back to the base class value when no cross section is chosen.
                    return base.IsAutoLinkedToBreakWater;
                }
                return RepresentativeDikeCrossSection.IsAutoLinkedToBreakWater;
            }
            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, ds => ds.IsAutoLinkedToBreakWater);
                    RepresentativeDikeCrossSection.IsAutoLinkedToBreakWater = value;
                    DataEventPublisher.AfterChange(this, ds => ds.IsAutoLinkedToBreakWater);
                }
            }
        }

        [XmlIgnore]
        public override HydraulicBoundary HydraulicBoundary1
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.HydraulicBoundary1;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, x => x.HydraulicBoundary1);
                    RepresentativeDikeCrossSection.HydraulicBoundary1 = value;
                    DataEventPublisher.AfterChange(this, x => x.HydraulicBoundary1);
                }
            }
        }

        [XmlIgnore]
        public override HydraulicBoundary HydraulicBoundary2
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.HydraulicBoundary2;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, x => HydraulicBoundary2);
                    RepresentativeDikeCrossSection.HydraulicBoundary2 = value;
                    DataEventPublisher.AfterChange(this, x => HydraulicBoundary2);
                }
            }
        }

        [XmlIgnore]
        [Validate]
        public override SurfaceLine2 SchematizedSurfaceLine
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.SchematizedSurfaceLine;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, ds => ds.SchematizedSurfaceLine);
                    RepresentativeDikeCrossSection.SchematizedSurfaceLine = value;
                    DataEventPublisher.AfterChange(this, ds => ds.SchematizedSurfaceLine);
                }
            }
        }

        [XmlIgnore]
        public override Geotechnics.GeotechnicalGeometry.LocalizedGeometryPointString SurfaceLine
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.SurfaceLine;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
   
                        DataEventPublisher.BeforeChange(this, ds => ds.SurfaceLine);
                        RepresentativeDikeCrossSection.SurfaceLine = value;
                        DataEventPublisher.AfterChange(this, ds => ds.SurfaceLine);
                }
            }
        }

        [XmlIgnore]
        public override PiezometricHeads PiezometricHeads
        {
            get
            {
                if (RepresentativeDikeCrossSection == null)
                {
                    return null;
                }
                return RepresentativeDikeCrossSection.PiezometricHeads;
            }

            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    DataEventPublisher.BeforeChange(this, x => x.PiezometricHeads);
                    RepresentativeDikeCrossSection.PiezometricHeads = value;
                    DataEventPublisher.AfterChange(this, x => x.PiezometricHeads);
                }
            }
        }

        public override double AssessmentLevel
        {
            get
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    return RepresentativeDikeCrossSection.AssessmentLevel;
                }
                // NaN marks the level as unknown without a cross section, and any arithmetic with
                // it also yields NaN.
                return double.NaN;
            }
        }

        [XmlIgnore]
        public override double FlowSpeed
        {
            get
            {
                // Defaults to 1.0 without a cross section. The setter stores on the cross section
                // without publishing a change from the section.
                return RepresentativeDikeCrossSection == null 
                    ? 1.0 
                    : RepresentativeDikeCrossSection.FlowSpeed;
            }
            set
            {
                if (RepresentativeDikeCrossSection != null)
                {
                    RepresentativeDikeCrossSection.FlowSpeed = value;
                }
            }
        }

        [XmlIgnore]
        public override List<DesignValue> DesignValues
        {
            get
            {
                // Falls back to the base class list when no cross section is chosen.
                return RepresentativeDikeCrossSection == null
                           ? base.DesignValues
                           : RepresentativeDikeCrossSection.DesignValues;
            }
        }

        #endregion

        #region Implementation of IGeographicString

        [XmlIgnore]
        public IList<IGeographicPoint> Points
        {
            get
            {
                // Null without a begin point or a dike line. Otherwise the result is the begin
                // point, then what DikeLine.GetPointBetweenOffsets returns for the two offsets,
                // then the end point, so EndPoint must be set too.
                if (BeginPoint == null || DikeLine == null)
                {
                    return null;
                }
                List<IGeographicPoint> points = new List<IGeographicPoint> { BeginPoint };
                points.AddRange(DikeLine.GetPointBetweenOffsets(BeginPoint.Offset, EndPoint.Offset));
                points.Add(EndPoint);
                return points;
            }
        }

        #endregion

        #endregion

        #region Static Methods

        [Browsable(false)]
        [XmlIgnore]
        public static Func<DikeSection, IEnumerable<DikeCrossSection>> GetCrossSections { get; set; }

        public static DikeSection Create(DikeLine dikeLine, DikeLinePoint begin)
        {
            // Ends the section at offset dikeLine.Length, so it runs from begin to the end of the
            // line.
            var end = new DikeLinePoint(dikeLine.Length, dikeLine);
            DikeSection dikeSection = Create(dikeLine, begin, end);

            return dikeSection;
        }

        public static DikeSection Create(DikeLine dikeLine, DikeLinePoint begin, DikeLinePoint end)
        {
            // Every assignment goes through the property setters, so both points end up bound to
            // dikeLine and a change is published for each.
            var dikeSection = new DikeSection
                                  {
                                      DikeLine = dikeLine, 
                                      BeginPoint = begin, 
                                      EndPoint = end
                                  };
            return dikeSection; 
        }

        #endregion

        #region Public Methods

        public override IGeographicPoint GetRepresentivePoint()
        {
            // Falls back to the begin point when no cross section is chosen.
            return RepresentativeDikeCrossSection == null 
                ? BeginPoint 
                : RepresentativeDikeCrossSection.GetRepresentivePoint();
        }

        public override double GetDistance(double x)
        {
            // Distance along the line from offset x to the nearer bound, or 0 when x lies inside.
            // Normal case with begin 20 and end 60: x = 10 gives 10, and x = 75 gives 15.
            if(OffsetBeginPoint <= OffsetEndPoint)
            {
                if (OffsetBeginPoint <= x && OffsetEndPoint >= x)
                {
                    return 0;
                }
                if (x < OffsetBeginPoint)
                {
                    return OffsetBeginPoint - x;
                }
                return x - OffsetEndPoint;
            }

            // Wrapped case: the section covers offsets up to end and from begin on, and outside it
            // the smaller gap wins. With begin 90, end 10 and x = 40, begin - x is 50 and x - end
            // is 30, so 30 is returned.
            if( x <= OffsetEndPoint || x >= OffsetBeginPoint)
            {
                return 0;
            }
            if(OffsetBeginPoint - x <= x - OffsetEndPoint)
            {
                return OffsetBeginPoint - x;
            }
            return x - OffsetEndPoint;

        }

        /// <summary>
        /// Use for Serialization only
        /// </summary>
        [Obsolete("Only used for serialization", true)]
        private SerializedDikeSection State
        {
            get { return new SerializedDikeSection(this); }
            set
            {
                // All values go through the public setters, so the points are bound to the line
                // and changes are published as for a normal edit.
                DikeLine = value.DikeLine;
                BeginPoint = value.BeginPoint;
                EndPoint = value.EndPoint;
                RepresentativeDikeCrossSection = value.RepresentativeDikeCrossSection;
                Name = value.Name;
            }
        }

        /// <summary>
        /// Helper class for in-place serialization of DikeSections
        /// </summary>
        private class SerializedDikeSection
        {
            public SerializedDikeSection(DikeSection point)
            {
                DikeLine = point.DikeLine;
                BeginPoint = point.BeginPoint;
                EndPoint = point.EndPoint;
                RepresentativeDikeCrossSection = point.RepresentativeDikeCrossSection;
                // point.Name goes through the overriding getter, so a blank own name is captured
                // as the representative's name and later restored as the section's own name.
                Name = point.Name;
            }

            /// <summary>
            /// Parameterless constructor is used for serialization (will not call the above constructor)
            /// </summary>
            private SerializedDikeSection()
            {
            }

            /// <summary>
            /// Private setters leave the snapshot unchangeable from outside.
            /// </summary>
            public DikeLine DikeLine { get; private set; }
            public DikeLinePoint BeginPoint { get; private set; }
            public DikeLinePoint EndPoint { get; private set; }
            public DikeCrossSection RepresentativeDikeCrossSection { get; private set; }
            public string Name { get; private set; }
        }

        #endregion

        #region Event Handling

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // The name comes from DikeSection.Offset but is compared only as a string, so it
            // matches any sender's property named Offset, including the points' own.
            bool offsetChanged = e.Property == StaticReflection.GetMemberName<DikeSection>(ds => ds.Offset);
            if(ReferenceEquals(sender,BeginPoint))
            {
                // Begin point moved: pull begin below end if needed, then republish as a
                // BeginPoint change of this section so its listeners hear of it.
                if(offsetChanged)
                {
                    RestrictBeginPointOffsets();
                    DataEventPublisher.AfterChange(this, ds => ds.BeginPoint);
                }
            }

            if (ReferenceEquals(sender, EndPoint))
            {
                // End point moved: only the end offset is corrected, and no change is republished
                // for the section here.
                if (offsetChanged)
                {
                    RestrictEndPointOffsets();
                }
            }
            if(ReferenceEquals(sender,RepresentativeDikeCrossSection))
            {
                // Changes on the representative cross section are re-raised under the same
                // property names as changes of this section, matching the delegating properties.
                DataEventPublisher.AfterChange(this, e.Properties);
            }

        } 

        private void RestrictEndPointOffsets()
        {
            // If end is at or before begin, end moves to begin + 1.0; for example, begin 10 with
            // end set to 5 gives end 11. A wrapped section is also pulled straight by this. Uses
            // the fields directly, so both points must be set.
            if (endPoint.Offset - beginPoint.Offset <= 0.0)
            {
                endPoint.Offset = beginPoint.Offset + 1.0;
            }
       
        }

        private void RestrictBeginPointOffsets()
        {
            // Mirror rule: if begin is at or past end, begin moves to end - 1.0; for example, end
            // 20 with begin set to 25 gives begin 19.
            if (endPoint.Offset - beginPoint.Offset <= 0.0)
            {
                beginPoint.Offset = endPoint.Offset - 1.0;
            }
        }

        #endregion

        #region Others

        public List<DikeCrossSection> DikeCrossSections { get { return dikeCrossSections; } }

        public override ICollection GetDomain(string property)
        {
            // Only the RepresentativeDikeCrossSection property takes its choices from
            // GetCrossSections; every other property name goes to the base class.
            return property == StaticReflection.GetMemberName<DikeSection>(ds => RepresentativeDikeCrossSection) 
                ? GetCrossSectionsDomain() : base.GetDomain(property);
        }

        private ICollection GetCrossSectionsDomain()
        {
            // ToList materialises the delegate's sequence so it can be returned as an ICollection.
            return GetCrossSections == null 
                ? null : GetCrossSections(this).ToList();
        }

        #endregion

        public override void Dispose()
        {
            // Removing the handler stops this section from reacting to and republishing events
            // after disposal, and drops the publisher's reference to it.
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            base.Dispose();
        }
    }
}
