using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Mathematics;
using Quarovan.Geometry.Comparers;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using System.ComponentModel;
using System.Xml.Serialization;


namespace Quarovan.Geometry
{
    /// <summary>
    /// Defines a surface by a list of GeometryPoint objects.
    /// </summary>
    [Serializable]
    [System.ComponentModel.Category("Object Data")]
    [XmlObjectType("Surface")]
    public class GeometrySurface : GeometryObject
    {
        #region Private Properties

        private GeometryLoop outerLoop = new GeometryLoop();

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the surface inner loops
        /// </summary>
        [PropertyOrder(2)]
        [Label("Inner Loop")]
        [Description("Inner Loop")]
        [Category("Inner Loop")]
        public List<GeometryLoop> InnerLoops { get; } = new List<GeometryLoop>();

        // Holds the outer loop that SetOuterLoop replaced, so the change can be traced after the
        // before-change event.
        [XmlIgnore]
        [Browsable(false)]
        public GeometryLoop PreviousOuterLoop { get; private set; } = new GeometryLoop();

        // Filled by RemoveAllInnerLoops with the inner loops present just before the clear.
        [XmlIgnore]
        [Browsable(false)]
        public List<GeometryLoop> PreviousInnerLoops { get; } = new List<GeometryLoop>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GeometrySurface"/> class.
        /// </summary>
        public GeometrySurface() { }

        // Uses the given loop as the outer loop without copying it and without raising change
        // events.
        public GeometrySurface(GeometryLoop loop)
        {
            outerLoop = loop;
        }

        #endregion

        #region Public Methods and operators

        /// <summary>
        /// Gets or sets the surface outer loop.
        /// </summary>
        [PropertyOrder(2)]
        [Label("Outer Loop")]
        [Description("Outer Loop")]
        [Category("Outer Loop")]
        public GeometryLoop OuterLoop
        {
            get { return outerLoop; }
            // Assigns directly, with no before-change event and no update of PreviousOuterLoop;
            // use SetOuterLoop when those are needed.
            set { outerLoop = value; }
        }

        // Does nothing when the same instance is passed again, so no event fires and
        // PreviousOuterLoop keeps its value.
        public void SetOuterLoop(GeometryLoop loop)
        {
            if (!ReferenceEquals(loop, OuterLoop))
            {
                DataEventPublisher.BeforeChange(this, "OuterLoop");
                PreviousOuterLoop = OuterLoop;
                OuterLoop = loop;
            }
        }

        /// <summary>
        /// Adds an inner loop to the list of GeometryLoops, raising before- and after-change events, when the loop is not yet in the list.
        /// </summary>
        public void AddInnerLoop(GeometryLoop aLoop)
        {
            if (!InnerLoops.Contains(aLoop))
            {
                DataEventPublisher.BeforeChange(this, "InnerLoops");
                // A before-change event precedes the add and an after-change event follows it.
                InnerLoops.Add(aLoop);
                DataEventPublisher.AfterChange(this, "InnerLoops");
            }
        }

        /// <summary>
        /// Removes a inner loop from the list and raises a change event.
        /// When the loop is not in the list, silently ignore the request (no change event is generated).
        /// </summary>
        public void RemoveInnerLoop(GeometryLoop aLoop)
        {
            if (InnerLoops.Contains(aLoop))
            {
                DataEventPublisher.BeforeChange(this, "InnerLoops");
                InnerLoops.Remove(aLoop);
                DataEventPublisher.AfterChange(this, "InnerLoops");
            }
        }

        // An index outside 0..Count-1 is ignored without an event.
        public void RemoveInnerLoop(int aIndex)
        {
            if (0 <= aIndex && aIndex < InnerLoops.Count)
            {
                RemoveInnerLoop(InnerLoops[aIndex]);
            }
        }

        public void RemoveAllInnerLoops()
        {
            // PreviousInnerLoops is refilled even when there are no inner loops, so it ends up
            // empty in that case.
            PreviousInnerLoops.Clear();
            PreviousInnerLoops.AddRange(InnerLoops);
            if (InnerLoops.Count > 0)
            {
                DataEventPublisher.BeforeChange(this, "InnerLoops");
                InnerLoops.Clear();
                DataEventPublisher.AfterChange(this, "InnerLoops");
            }
        }

        #endregion

        #region Top and Bottom Geometry Surface

        /// <summary>
        /// Determine the Top geometry surface.
        /// </summary>
        public GeometryPointString DetermineTopGeometrySurface()
        {
            return DetermineTopCurves();
        }

        /// <summary>
        /// Determine the Bottom geometry surface.
        /// </summary>
        public GeometryPointString DetermineBottomGeometrySurface()
        {
            return DetermineBottomCurves();
        }

        // Takes the head point of each curve plus the end point of the last one, so n curves give
        // n+1 new points. This assumes each curve starts where the previous one ends. An empty
        // list gives an empty string.
        public static GeometryPointString CreateGeometryPointString(List<GeometryCurve> curves)
        {
            var curvePointString = new GeometryPointString();
            if (curves.Count > 0)
            {
                foreach (var curve in curves)
                {
                    var point = new GeometryPoint { X = curve.HeadPoint.X, Z = curve.HeadPoint.Z };
                    curvePointString.Points.Add(point);
                }
                var lastpoint = new GeometryPoint { X = curves[curves.Count - 1].EndPoint.X, Z = curves[curves.Count - 1].EndPoint.Z };
                curvePointString.Points.Add(lastpoint);
            }
            return curvePointString;
        }

        /// <summary>
        /// Get the bounds of the surface.
        /// </summary>
        public override GeometryBounds GetGeometryBounds()
        {
            return OuterLoop.GetGeometryBounds();
        }

        /// <summary>
        /// Returns true when the point is contained (in the xz-plane) in the geometry surface.
        /// </summary>
        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            // Only the X and Z of the copy are used by the loop test; the tolerance argument is
            // not used.
            var containsPoint = new GeometryPoint(point.X, point.Y, point.Z);
            // check if the point is contained in outer loop
            var result = OuterLoop.IsPointInLoopArea(containsPoint);

            // check if the point is contained in inner loops
            if (result)
            {
                foreach (var innerLoop in InnerLoops)
                {
                    // A point inside any inner loop lies in a hole, so the result is false and the
                    // search stops.
                    result = !innerLoop.IsPointInLoopArea(containsPoint);

                    if (!result)
                        break;
                }
            }

            return result;
        }

        #endregion

        #region GeometrySurface related methods

        /// <summary>
        /// Determine the Top geometry boundary.
        /// </summary>
        private GeometryPointString DetermineTopCurves()
        {
            //Determine the boundaries of this geometry curve
            var beginPointsOfBoundary = OuterLoop.GetPointsAtX(OuterLoop.GetMinX());
            // With several points at the extreme X, the highest one is picked below, so the string
            // runs along the upper edge.
            var endPointsOfBoundary = OuterLoop.GetPointsAtX(OuterLoop.GetMaxX());
            //Determine new boundary points
            GeometryPoint newBeginPoint = beginPointsOfBoundary.OrderByDescending(p => p.Z).First();
            GeometryPoint newEndPoint = endPointsOfBoundary.OrderByDescending(p => p.Z).First();

            //Create a new curved boundary from these points.
            var topPointString = new GeometryPointString();
            // Walks forward from the begin point and wraps around the end of the list until the
            // end point is added. This relies on the loop point order running from the left edge
            // over the top to the right edge. The loop never ends if the end point is not in the
            // loop.
            var pIndex = OuterLoop.Points.IndexOf(newBeginPoint);
            while (!topPointString.Points.Contains(newEndPoint))
            {
                topPointString.Points.Add(OuterLoop.Points[pIndex++]);
                if (pIndex >= OuterLoop.Points.Count)
                {
                    pIndex = 0;
                }
            }

            // copy points into new points
            for (int i = 0; i < topPointString.Points.Count; i++)
            {
                // Copies replace the loop's own points, so edits to the result leave the outer
                // loop untouched.
                topPointString.Points[i] = new GeometryPoint(topPointString.Points[i]);
            }

            return topPointString;
        }

        /// <summary>
        /// Determine the bottom geometry boundary.
        /// </summary>
        private GeometryPointString DetermineBottomCurves()
        {
            //Determine the boundaries of this geometry curve
            var beginPointsOfBoundary = OuterLoop.GetPointsAtX(OuterLoop.GetMinX());
            var endPointsOfBoundary = OuterLoop.GetPointsAtX(OuterLoop.GetMaxX());
            //Determine new boundary points
            GeometryPoint newBeginPoint = beginPointsOfBoundary.OrderBy(p => p.Z).First();
            // Picks the lowest point at each extreme X, so the string runs along the lower edge.
            GeometryPoint newEndPoint = endPointsOfBoundary.OrderBy(p => p.Z).First();

            //Create a new curved boundary from these points.
            var bottomPointString = new GeometryPointString();
            // The walk starts at the right end point and runs forward to the left, following the
            // loop direction. The list is reversed at the end so the result runs from left to
            // right, like the top string.
            var pIndex = OuterLoop.Points.IndexOf(newEndPoint);
            while (!bottomPointString.Points.Contains(newBeginPoint))
            {
                bottomPointString.Points.Add(OuterLoop.Points[pIndex++]);
                if (pIndex >= OuterLoop.Points.Count)
                {
                    pIndex = 0;
                }
            }

            // copy points into new points
            for (int i = 0; i < bottomPointString.Points.Count; i++)
            {
                bottomPointString.Points[i] = new GeometryPoint(bottomPointString.Points[i]);
            }

            // return reversed list
            bottomPointString.Points.Reverse();

            return bottomPointString;
        }

        #endregion
    }
}
