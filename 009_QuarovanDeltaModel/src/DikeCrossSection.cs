/*
 * Places a dike cross section at a point on a dike line and links it to data chosen by that
 * position. The position lives in a DikeLinePoint, so Offset, X and Y read and write through
 * Point. Assigning DikeLine or Point keeps the point's line equal to the section's line.
 * SetPointFromString derives the point from where a drawn line string crosses the dike line, and
 * the Connect methods use the resulting position to pick piezometric heads and a block revetment
 * section.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Exception;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using DataEventPublisher = Quarovan.Standard.EventPublisher.DataEventPublisher;

namespace Quarovan.DeltaModel
{
    public class DikeCrossSection : DikeLocation, IGeographicPointFromString, IComparable<DikeCrossSection>
    {
        #region Fields

        /// <summary>
        /// First and last points of the line string most recently passed to SetPointFromString.
        /// </summary>
        private IGeographicPoint beginPoint;
        private IGeographicPoint endPoint;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The dike line point on which the dike cross section is located. 
        /// </summary>
        [Browsable(false)]
        public DikeLinePoint Point
        {
          get { return point; }
          set
          {
          // The change is wrapped in BeforeChange/AfterChange under the member name taken from the
          // lambda. A new point is re-attached to this section's DikeLine when both are non-null,
          // so it measures its offset along the same line.
          var memberName = StaticReflection.GetMemberName<DikeCrossSection>(this, dcs => dcs.Point);
          DataEventPublisher.BeforeChange(this, memberName);
          point = value;
          if (point != null && DikeLine != null)
            {
                point.DikeLine = DikeLine;
            }
          DataEventPublisher.AfterChange(this, memberName);
        }
        }

        private DikeLinePoint point;

        /// <summary>
        /// Gets or sets a value indicating whether [used in analysis].
        /// </summary>
        /// <value><c>true</c> if [used in analysis]; otherwise, <c>false</c>.</value>
        [Impact(Standard.Impact.Probabilistic)]
        [Browsable(false)]
        [XmlIgnore]
        public bool Used
        {
            get { return used; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out used, value, dcs => dcs.Used, true, true); } 
        }


        [Data]
        [Browsable(false)]
        public DikeCrossSectionState CrossSectionState
        {
            // Combines the Used flag with whether AssessmentLevel holds a number, where NaN means
            // not calculated. Example: Used true with AssessmentLevel 3.2 gives UsedCalculated,
            // and Used false with NaN gives NotUsedNotCalculated.
            get 
            {
                if (Used)
                {
                    if (!double.IsNaN(AssessmentLevel))
                        return DikeCrossSectionState.UsedCalculated;
                    return DikeCrossSectionState.UsedNotCalculated;
                }
                if (!double.IsNaN(AssessmentLevel))
                    return DikeCrossSectionState.NotUsedCalculated;

                return DikeCrossSectionState.NotUsedNotCalculated;
            }
            
        }

        private bool used;


        /// <summary>
        /// Gets or sets the dike line.
        /// </summary>
        /// <value>The dike line.</value>
        public override DikeLine DikeLine
        {
            get { return base.DikeLine; }
            set
            {
                // The base line is replaced first and then pushed to the existing point. A null
                // line is stored in the base but not passed on, so the point keeps its old line.
                var memberName = StaticReflection.GetMemberName<DikeCrossSection>(this, dcs => dcs.DikeLine);
                DataEventPublisher.BeforeChange(this, memberName);
                base.DikeLine = value;
                if (point != null && value != null)
                {
                    point.DikeLine = value;
                }
                DataEventPublisher.AfterChange(this, memberName);
            }
        }

        /// <summary>
        /// Gets or sets the offset along the dike line.
        /// </summary>
        /// <value>The offset.</value>
        [XmlIgnore]
        public override double Offset
        {
            // Offset has no field of its own, so Point must be set before it is used. Range
            // checking and clamping come from DikeLinePoint.Offset.
            get { return Point.Offset; }
            set { Point.Offset = value; }
        }

        /// <summary>
        /// The X coordinate of the dike cross section.
        /// </summary>
        [Label("X-coordinate")]
        [Description("X-coordinate of geographic location of the cross section")]
        [PropertyOrder(1, 1)]
        [Format("F2")]
        [ReadOnly(true)]
        [XmlIgnore]
        [Unit(UnitType.Length)]
        public double X
        {
            // Assigning X goes through DikeLinePoint.X, which keeps the current Y and converts the
            // pair to an offset on the line. The coordinates are then recomputed from that offset,
            // and an ArgumentException is thrown when no offset is found; Y below takes the same
            // path.
            get { return Point.X; }
            set
            {
                var memberName = StaticReflection.GetMemberName<DikeCrossSection>(this, dcs => dcs.X);
                DataEventPublisher.BeforeChange(this, memberName);

                Point.X = value;

                DataEventPublisher.AfterChange(this, memberName);
            }
        }

        /// <summary>
        /// The Y coordinate of the dike cross section.
        /// </summary>
        [Label("Y-coordinate")]
        [Description("Y-coordinate of geographic location of the cross section")]
        [PropertyOrder(1, 2)]
        [Format("F2")]
        [ReadOnly(true)]
        [XmlIgnore]
        [Unit(UnitType.Length)]
        public double Y
        {
            get { return Point.Y; }
            set
            {
                var memberName = StaticReflection.GetMemberName<DikeCrossSection>(this, dcs => dcs.Y);
                DataEventPublisher.BeforeChange(this, memberName);

                Point.Y = value;

                DataEventPublisher.AfterChange(this, memberName);
            }
        }

        #endregion

        #region Methods

        public void ConnectPiezometricHeads(IEnumerable<PiezometricHeads> piezometricHeads)
        {
            // The result replaces PiezometricHeads outright, and the choice among the candidates
            // is left to SnapToPoint, given this section's Point.
            PiezometricHeads = PiezometricHeads.SnapToPoint(Point, piezometricHeads);
        }

        public void ConnectRevetmentCrossSections(IEnumerable<BlockRevetmentCrossSection> revetmentCrossSections)
        {
            // Takes the first revetment section whose offset range contains Offset, with both ends
            // inclusive, and clears the link when none does. Example: with ranges 0–100 and
            // 100–200 and Offset 100, the first range wins.
            foreach (var revetmentCrossSection in revetmentCrossSections)
            {
                if (revetmentCrossSection.BeginOffset <= Offset && revetmentCrossSection.EndOffset >= Offset)
                {
                    BlockRevetmentCrossSection = revetmentCrossSection;
                    return;
                }
            }
            BlockRevetmentCrossSection = null;
        }

        #region IGeographicPoint

        public override IGeographicPoint GetRepresentivePoint()
        {
            return Point;
        }


        #endregion

        public override string ToString()
        {
            return Name;
        }

        public int CompareTo(DikeCrossSection other)
        {
            return Point.CompareTo(other.Point);
        }

        public override bool Equals(object obj)
        {
            // Sections are equal when they are the same object or their points are equal, meaning
            // the same DikeLine instance and the same offset. Name is not compared, and the hash
            // also comes from Point.
            var dikeCrossSection = obj as DikeCrossSection;
            if (ReferenceEquals(this, obj)) return true;
            return dikeCrossSection != null && Point.Equals(dikeCrossSection.Point);
        }

        public override int GetHashCode()
        {
            return Point.GetHashCode();
        }

        /// <summary>
        /// Sets the point location from (multiple) point(s).
        /// </summary>
        /// <param name="lineString">The line string.</param>
        public void SetPointFromString(IList<IGeographicPoint> lineString)
        {
            // Only the first and last points are used, so the string acts as one straight segment.
            if (lineString.Count < 2)
            {
                throw new TooFewPointOnLineException();
            }
            beginPoint = lineString[0];
            endPoint = lineString[lineString.Count - 1];
            var beginPoint2D = beginPoint.ToPoint2D();
            var endPoint2D = endPoint.ToPoint2D();
            const double tolerance = 1e-6;
            var count = 0;
            bool exceptionThrown = false;
            // Each dike line segment is tested against that segment with a 1e-6 tolerance, so
            // DikeLine must already be set. If nothing intersects, Point keeps its previous value.
            for (var i = 0; i < DikeLine.Points.Count - 1; i++)
            {
                Point2D p3 = DikeLine.Points[i].ToPoint2D();
                Point2D p4 = DikeLine.Points[i + 1].ToPoint2D();
                Point2D interestionPoint;
                var insection = Routines2D.DetermineIf2DLinesIntersectStrickly(beginPoint2D, endPoint2D, p3, p4, out interestionPoint, tolerance);
                if (insection == LineIntersection.Intersects)
                {
                    // The first intersection sets Point and any later one throws
                    // MultipleIntersectionsWithLineException. By then Point has already been
                    // assigned and its events have fired.
                    if (!exceptionThrown)
                    {
                        if (count > 0)
                        {
                            throw new MultipleIntersectionsWithLineException();
                        }
                        count++;
                        Point = new DikeLinePoint(interestionPoint.X, interestionPoint.Y,DikeLine);
                    }
                    // A crossing on the segment's end vertex p4 is reported again by the segment
                    // that starts at p4. The flag makes the next reported intersection be skipped
                    // rather than counted, and that skip clears it. Example: a crossing exactly at
                    // vertex 2 is found on segment 1–2 and then ignored on segment 2–3.
                    exceptionThrown = !exceptionThrown && Routines2D.DetermineIfPointsCoincide(p4, interestionPoint, tolerance);
                }
            }
        }

        #endregion
    }
}
