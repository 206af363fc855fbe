/*
 * Holds the revetment segments along a cross section's surface line, each covering an X range from
 * StartX to EndX measured along that line. The segment list calls back into AddSegment and
 * RemoveSegment, so inserted segments get default ranges and neighbour links, and segments are
 * kept pointing at this section's surface line provider. ConnectRevetmentZones rebuilds the list
 * from geographic revetment zones, GetSegments splits an X range into pieces at surface line
 * points and segment ends, and IsCoveredCompletely checks that the segments leave no gap over a
 * range. Dispose detaches the list callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quarovan.DeltaModel;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics;

namespace Quarovan.DeltaModel
{
    public abstract class RevetmentCrossSection<T> : IDisposable where T : SurfaceLineRevetmentSegment
    {
        /// <summary>
        /// One piece of the surface line between two points, with the segment covering it, or null
        /// where no segment does.
        /// </summary>
        public class SegmentLine
        {
            public GeometryPoint StartPoint;
            public GeometryPoint EndPoint;
            public T Segment;

            public override string ToString()
            {
                return string.Format("{0:F3} - {1:F3} : {2}", StartPoint.X, EndPoint.X, Segment == null ? "null" : Segment.Description);
            }
        }

        private CreatingDelegatedList<T> segments;
        private IHasSurfaceLine surfaceLineProvider;

        /// <summary>
        /// The hooks are installed before any segment can be added, so additions and deletions
        /// through the list call back into this class.
        /// </summary>
        protected RevetmentCrossSection()
        {
            segments = new CreatingDelegatedList<T>();

            Segments.AddMethod = AddSegment;
            Segments.DeleteMethod = RemoveSegment;
        }

        protected RevetmentCrossSection(IHasSurfaceLine surfaceLineProvider) : this()
        {
            this.SurfaceLineProvider = surfaceLineProvider;
        }

        /// <summary>
        /// Gets or sets the composing revetments for this profile
        /// </summary>
        [Category("Segments")]
        [XmlOldName("RevetmentSegments")]
        [Browsable(false)]
        [PropertyOrder(3)]
        [Validate]
        public CreatingDelegatedList<T> Segments
        {
            get
            {
                return segments;
            }
            private set
            {
                segments = value;
            }
        }

        /// <summary>
        /// Gets or sets the surface line provider.
        /// </summary>
        /// <value>
        /// The surface line provider.
        /// </value>
        [Browsable(false)]
        public IHasSurfaceLine SurfaceLineProvider
        {
            get
            {
                return surfaceLineProvider;
            }
            set
            {
                // The new provider is also pushed to each existing segment, iterating over a copy
                // of the list.
                surfaceLineProvider = value;
                foreach (
                    var revetmentSegment in segments.ToList())
                {
                    revetmentSegment.SurfaceLineProvider = value;
                }
            }
        }

        /// <summary>
        /// Set-up internal coordinates based on the RR of the revetment
        /// and the DM-geometry surface line.
        /// </summary>
        public void ConnectRevetmentZones<U>(List<U> revetmentZones) where U: RevetmentZone
        {
            // Requires a provider with a surface line; X positions computed below are distances
            // from the first point of its geographic string.
            var dataPoints =  surfaceLineProvider.SurfaceLine;
            var surflinePoints = dataPoints.GetGeograpicString();

            // Existing segments are discarded; each Add below goes through AddSegment, which fills
            // in ranges only when StartX is NaN.
            Segments.Clear();

            // linear projection to link geographic places on RR-surface line to RR-revetment, using overall both surface lines' origin
            foreach (var revetmentZone in revetmentZones)
            {
                var intersection = GeographicHelper.Instance.GetIntersection(surflinePoints.Points, revetmentZone.Points);
                var nearestCoordinateOnSurfaceLine = GeographicHelper.Instance.GetNearestCoordinatesOnGeographicString(revetmentZone, dataPoints.Origin.X, dataPoints.Origin.Y);
                double distanceToOrigin = Routines2D.Compute2DDistance(nearestCoordinateOnSurfaceLine.X, nearestCoordinateOnSurfaceLine.Y, dataPoints.Origin.X, dataPoints.Origin.Y);
                //below the 'distanceToOrigin' is going to be compared to the original surfaceline X coords, -> they must
                // all have the RR-surfaceline's origin as base
                if (!(distanceToOrigin < 100) || intersection == null)
                {
                    continue;
                }

                // T must have a public constructor taking the provider; otherwise Activator
                // throws.
                var revetmentSegment = (T)Activator.CreateInstance(typeof(T), SurfaceLineProvider);
                revetmentSegment.SegmentDescription = revetmentZone.Data;

                var surfaceLineStartPoint = surflinePoints.Points[0];

                // A single crossing point sets only EndX, and StartX keeps whatever the segment
                // constructor gave it.
                if (intersection is IGeographicPoint)
                {
                    var intersectionPoint = (IGeographicPoint)intersection;
                    var distance = Routines2D.Compute2DDistance(intersectionPoint.X, intersectionPoint.Y, surfaceLineStartPoint.X, surfaceLineStartPoint.Y);
                    revetmentSegment.EndX = distance;
                }
                else if (intersection is IGeographicString)
                {
                    var intersectionString = (GeographicString)intersection;
                    var firstPoint = intersectionString.Points.First();
                    var lastPoint = intersectionString.Points.Last();

                    //first point's distance
                    var firstDistance = Routines2D.Compute2DDistance(firstPoint.X, firstPoint.Y, surfaceLineStartPoint.X, surfaceLineStartPoint.Y);
                    var gp1 = new GeometryPoint(firstDistance, 0, dataPoints.GetZAtX(firstDistance));

                    //second point's distance
                    var secondDistance = Routines2D.Compute2DDistance(lastPoint.X, lastPoint.Y, surfaceLineStartPoint.X, surfaceLineStartPoint.Y);
                    var gp2 = new GeometryPoint(secondDistance, 0, dataPoints.GetZAtX(secondDistance));

                    //taking care of preserving the 'direction' of the surface line.
                    revetmentSegment.StartX = firstDistance < secondDistance ? gp1.X : gp2.X;
                    revetmentSegment.EndX = secondDistance >= firstDistance ? gp2.X : gp1.X;
                }

                Segments.Add(revetmentSegment);
            }
        }

        /// <summary>
        /// Get all segment lines on the given range
        /// </summary>
        /// <param name="start">The given range start</param>
        /// <param name="end">The given range end</param>
        /// <returns>All segments that are associated with this profile</returns>
        public List<SegmentLine> GetSegments(double start, double end)
        {
            // Walks from start towards end, adding one piece per pass: a piece ends at the next
            // surface line point beyond x, clipped to end, or earlier where the chosen covering
            // segment ends. Example: points at 0, 10 and 20, one segment 0–6, range 0–15 gives the
            // pieces 0–6 with the segment, then 6–10 and 10–15 with none.
            var result = new List<SegmentLine>();

            var x = new GeometryPoint(start, 0,
                                      SurfaceLineProvider.SurfaceLine.GetZAtX(start));
            // Stops within 0.001 of end or at the last surface line point, so the pieces never run
            // past the surface line.
            while (x.X < end - 0.001 && x.X < SurfaceLineProvider.SurfaceLine.Points.Last().X)
            {
                T overlappedSegment = null;
                foreach (T revetmentSegment in Segments)
                {
                    // A segment covers x when StartX <= x + 0.001 < EndX; among the segments that
                    // cover x, the one reaching furthest is kept.
                    if (revetmentSegment.StartX > x.X + 0.001 || revetmentSegment.EndX <= x.X + 0.001)
                    {
                        continue;
                    }
                    if (overlappedSegment == null || revetmentSegment.EndX > overlappedSegment.EndX)
                    {
                        overlappedSegment = revetmentSegment;
                    }
                }

                GeometryPoint nextX = null;
                for (int i = 0; i < SurfaceLineProvider.SurfaceLine.Points.Count; i++)
                {
                    if (SurfaceLineProvider.SurfaceLine.Points[i].X > x.X + 0.001)
                    {
                        nextX = SurfaceLineProvider.SurfaceLine.Points[i];
                        break;
                    }
                }
                // No surface line point lies beyond x, so no further piece can be produced.
                if (nextX == null)
                {
                    break;
                }
                if (nextX.X > end + 0.001)
                {
                    nextX = new GeometryPoint(end, 0, SurfaceLineProvider.SurfaceLine.GetZAtX(end));
                }
                // Cutting at the segment's end lets the next pass pick up whatever follows it.
                if (overlappedSegment != null && overlappedSegment.EndX < nextX.X)
                {
                    nextX = new GeometryPoint(overlappedSegment.EndX, 0,
                                              SurfaceLineProvider.SurfaceLine.GetZAtX(overlappedSegment.EndX));
                }

                var segmentLine = new SegmentLine { StartPoint = x, EndPoint = nextX, Segment = overlappedSegment };

                result.Add(segmentLine);
                // The pieces are contiguous, because each one starts at the previous piece's end
                // point.
                x = nextX;
            }

            return result;
        }

        /// <summary>
        /// Greedily extends reachedX from start using any segment that touches it (within 0.001)
        /// and ends further on, until no segment extends it. Example: segments 0–4 and 4–9 with
        /// range 0–8 reach 9, so the result is true; with only 0–4 and 5–9 the walk stops at 4, so
        /// it is false.
        /// </summary>
        public bool IsCoveredCompletely(double start, double end)
        {
            // Returns false when no segment touches start, even for a zero-length range.
            bool exists = Segments.Any((p) => p.StartX <= start + 0.001 && p.EndX >= start - 0.001);

            if (!exists)
            {
                return false;
            }

            double reachedX = start;
            bool found = true;

            // Loop cont. until no suitable segment can be found
            while (found)
            {
                found = false;
                foreach (var revetmentSegment in Segments.Where((p) => p.StartX <= reachedX + 0.001 && p.EndX >= reachedX - 0.001))
                {
                    if (revetmentSegment.EndX > reachedX)
                    {
                        reachedX = revetmentSegment.EndX;
                        found = true;
                        break;
                    }
                }
            }

            // The range counts as covered once reachedX gets within 0.001 of end.
            return reachedX >= end - 0.001;
        }

        #region IDisposable

        /// <summary>
        /// Detaches all three list callbacks; the segments themselves stay in the list.
        /// </summary>
        public void Dispose()
        {
            Segments.AddMethod = null;
            Segments.DeleteMethod = null;
            Segments.CreateMethod = null;
        }
        #endregion IDisposable
        private void RemoveSegment(T segment)
        {
            // The segment connected to the removed one is relinked to the segment the removed one
            // was connected to, and then listeners are told the list changed.
            var fromSegment = segments.FirstOrDefault(s => s.IsConnectedTo(segment));
            var toSegment = segments.FirstOrDefault(s => segment.IsConnectedTo(s));
            if (toSegment != null && fromSegment != null)
            {
                fromSegment.ConnectTo(toSegment);
            }
            DataEventPublisher.DataListModified(segments);
        }

        private void AddSegment(T segment)
        {
            // A segment arriving with a NaN StartX gets a default range from its position in the
            // list: it starts at the previous segment's EndX (0 when first) and ends at the next
            // segment's StartX, or 5 past its start when last. Example: inserted between 0–4 and
            // 4–10, the next segment's StartX becomes 7, so the new one spans 4–7 and is linked to
            // both neighbours.
            if (double.IsNaN(segment.StartX))
            {
                //connect to the previous and next segment and specify start and end value
                int newSegmentIndex = segments.IndexOf(segment);

                int previousSegmentIndex = newSegmentIndex - 1;
                int nextSegmentIndex = newSegmentIndex + 1;

                T previousSegment = previousSegmentIndex < 0 ? null : segments[previousSegmentIndex];
                T nextSegment = nextSegmentIndex >= segments.Count ? null : segments[nextSegmentIndex];

                if (previousSegment != null && nextSegment != null)
                {
                    previousSegment.DisconnectFrom(nextSegment);
                    nextSegment.StartX = (nextSegment.StartX + nextSegment.EndX) / 2.0;
                }

                segment.StartX = (previousSegment == null ? 0 : previousSegment.EndX);
                segment.EndX = (nextSegment == null ? segment.StartX + 5 : nextSegment.StartX);

                if (previousSegment != null)
                {
                    previousSegment.ConnectTo(segment);
                }
                if (nextSegment != null)
                {
                    segment.ConnectTo(nextSegment);
                }
            }
            // Every added segment, whether ranged here or not, is bound to this section's
            // provider.
            segment.SurfaceLineProvider = surfaceLineProvider;

            DataEventPublisher.DataListModified(segments);
        }
    }
}
