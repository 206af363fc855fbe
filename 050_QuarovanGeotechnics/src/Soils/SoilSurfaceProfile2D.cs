/*
 * Builds a 2D soil profile from a copy of a source profile's geometry, cut off at the top by a
 * surface line. The setters only mark the profile dirty, and the Geometry and Surfaces getters
 * then rebuild it through UpdateLayers. BuildGeometryModel clones the source geometry, shifts it,
 * and widens or trims it to the surface line's x-range. It then threads the line in as curves and
 * drops the surfaces above it. ReconstructSurfaces gives each remaining surface the soil of its
 * matching source layer, or the embankment soil when there is no match. The inherited geometry,
 * the surfaces and the dirty flag are the state these steps share.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;
using Point2D = Quarovan.Mathematics.Point2D;
using Point3D = Quarovan.Mathematics.Point3D;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Since GEOLIB 0.54.
    /// Defines a dike body based on a surfaceline (<see cref="SurfaceLine"/>), which can be subjected
    /// to internal processes as erosion.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.SoilSurfaceProfile2D")]
    public class SoilSurfaceProfile2D : SoilProfile2D
    {
        /// <summary>
        /// Tolerance in model units for matching points, for treating a curve as vertical, and for
        /// deciding whether a left edge sits at x = 0.
        /// </summary>
        private const double Epsilon = 0.001;

        private Soil dikeEmbankmentMaterial;
        /// <summary>
        /// Set by the three setters and by restoring state, and cleared at the start of
        /// UpdateLayers. A rebuild that returns early or throws is therefore not retried until an
        /// input changes again.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Source profile; each rebuild works on clones of it rather than on its own geometry.
        /// </summary>
        private SoilProfile2D soilProfile2D;
        /// <summary>
        /// Surface line that caps the model; the rebuild rounds and extends a clone of it, so this
        /// instance keeps its own points.
        /// </summary>
        private GeometryPointString surfaceLine;

        /// <summary>
        /// Preconsolidation stresses are read straight from the source profile, so reading them
        /// with no source profile set throws a NullReferenceException.
        /// </summary>
        [XmlIgnore]
        public override List<PreConsolidationStress> PreconsolidationStresses => soilProfile2D.PreconsolidationStresses;

        /// <summary>
        /// Gets the geometry, which is cut off at the top by the surface line.
        /// </summary>
        [XmlIgnore]
        public override GeometryData Geometry
        {
            // Reading Geometry runs a pending rebuild first, so callers get the clipped model
            // without any further call.
            get
            {
                if (dirty)
                {
                    UpdateLayers();
                }
                return base.Geometry;
            }
        }

        /// <summary>
        /// Gets the surfaces.
        /// </summary>
        [XmlIgnore]
        public override IList<SoilLayer2D> Surfaces
        {
            // Same lazy rebuild as Geometry, so the surfaces and the geometry they point to come
            // from the same rebuild.
            get
            {
                if (dirty)
                {
                    UpdateLayers();
                }

                return base.Surfaces;
            }
        }

        /// <summary>
        /// Defines the end of the geotechnical model - above this line, all geometrical data is cut off.
        /// </summary>
        [XmlIgnore]
        public GeometryPointString SurfaceLine
        {
            get => surfaceLine;
            set
            {
                // Assigning the same instance returns at once, so an unchanged line does not force
                // a rebuild.
                if (value == surfaceLine)
                {
                    return;
                }

                // Unlike the other two setters, this one publishes no change events; it only
                // stores the line and raises the flag.
                surfaceLine = value;
                dirty = true;
            }
        }

        /// <summary>
        /// Set/gets the 2d profile that uses this soilsurface profile.
        /// </summary>
        [XmlIgnore]
        public SoilProfile2D SoilProfile2D
        {
            get => soilProfile2D;
            set
            {
                // Assigning the same profile instance does nothing and publishes no events.
                if (value == soilProfile2D)
                {
                    return;
                }

                // The dirty flag is set between the two notifications, so a listener that reads
                // Geometry on AfterChange triggers a rebuild against the new profile.
                DataEventPublisher.BeforeChange(this, ssp => ssp.SoilProfile2D);
                soilProfile2D = value;
                dirty = true;
                DataEventPublisher.AfterChange(this, ssp => ssp.SoilProfile2D);
            }
        }

        /// <summary>
        /// Gets/sets the model to describe the characteristics of the material that will be used to fill up
        /// the eroded dikebody.
        /// </summary>
        public Soil DikeEmbankmentMaterial
        {
            get => dikeEmbankmentMaterial;

            set
            {
                // This setter has no equality check, so assigning the same soil still marks the
                // profile dirty and publishes both events.
                DataEventPublisher.BeforeChange(this, ssp => ssp.DikeEmbankmentMaterial);
                dikeEmbankmentMaterial = value;
                dirty = true;
                DataEventPublisher.AfterChange(this, ssp => ssp.DikeEmbankmentMaterial);
            }
        }

        /// <summary>
        /// Gets or sets state of the serialization.
        /// </summary>
        [Obsolete("Only for serialization purposes", true)]
        public SoilProfile2DSerializationState SerializationState
        {
            // Initializers run in order, so Dirty and the surface copy are taken before Geometry
            // is read, and reading Geometry can itself run a pending rebuild. The surfaces go into
            // a new list, so later edits to the live list leave the snapshot alone.
            get => new SoilProfile2DSerializationState
            {
                DikeEmbankmentMaterial = DikeEmbankmentMaterial, SurfaceLine = SurfaceLine, Profile = SoilProfile2D, Dirty = dirty, Surfaces = new List<SoilLayer2D>(surfaces), Geometry = this.Geometry
            };

            // Restoring writes the backing fields directly instead of going through the setters,
            // so no change events fire and the saved dirty flag is kept as it is. Saved surfaces
            // are appended to the existing list, and the current geometry is disposed before the
            // saved one replaces it.
            set
            {
                dikeEmbankmentMaterial = value.DikeEmbankmentMaterial;
                surfaceLine = value.SurfaceLine;
                soilProfile2D = value.Profile;
                dirty = value.Dirty;
                surfaces.AddRange(value.Surfaces);
                geometry.Dispose();
                geometry = value.Geometry;
            }
        }

        /// <summary>
        /// Returns true when surfaceline is at least partially beneath the geometry, false otherwise.
        /// </summary>
        private bool SurfaceLineIsAtLeastPartiallyBeneathGeometry()
        {
            // Compares the surface line's lowest z with the lowest geometry point z of the source
            // profile, and counts the line as beneath only when it dips strictly lower. For
            // example, a line minimum of −3 against a geometry minimum of −2 returns true, while
            // an equal −2 returns false.
            if (surfaceLine.GetMinZ() >= soilProfile2D.Geometry.MinGeometryPointsZ)
            {
                return false;
            }

            // An error naming the line and the profile is logged, and the caller then skips the
            // rebuild, so the previous geometry and surfaces stay in place.
            var message = string.Format(LocalizationManager.GetTranslatedText(GetType(), "SurfaceLineIsBelowProfile"), surfaceLine.Name, soilProfile2D.Name);
            var log = new LogMessage(LogMessageType.Error, this, message);
            LogManager.Messages.Add(log);
            return true;
        }

        /// <summary>
        /// Runs the rebuild when the dirty flag is set and signals the surface list afterwards,
        /// including when a step throws.
        /// </summary>
        private void UpdateLayers()
        {
            // Cleared first because the rebuild reads Geometry and Surfaces itself, and with the
            // flag still set those getters would call back into this method.
            dirty = false;

            // With no source profile, no source layers, or a surface line without points, the
            // rebuild is skipped and the previous geometry and surfaces are left unchanged.
            if (soilProfile2D == null || soilProfile2D.Surfaces.Count == 0)
            {
                return;
            }

            if (SurfaceLine == null || SurfaceLine.Points.Count == 0)
            {
                return;
            }

            if (SurfaceLineIsAtLeastPartiallyBeneathGeometry())
            {
                return;
            }

            try
            {
                // Edits inside this callback go through the publisher's no-events path, and
                // listeners learn of the result only through the DataListModified call in finally.
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                                                               {
                                                                   // The layers are taken from a separate clone before
                                                                   // BuildGeometryModel replaces the geometry, so they
                                                                   // still describe the source surfaces when rebuilt
                                                                   // surfaces are matched back to layers.
                                                                   SoilProfile2D clone = (SoilProfile2D)soilProfile2D.Clone();
                                                                   List<SoilLayer2D> cloneSurfaces = new List<SoilLayer2D>();
                                                                   cloneSurfaces.AddRange(clone.Surfaces);
                                                                   // Returns the x shift applied to the copied
                                                                   // geometry, which the layer matching needs in order
                                                                   // to compare shifted surfaces with unshifted source
                                                                   // layers.
                                                                   var shift = BuildGeometryModel();
                                                                   ReconstructSurfaces(cloneSurfaces, shift);
                                                                   // Any validation finding aborts the rebuild with an
                                                                   // exception that carries the first message. The
                                                                   // finally block still signals the surface list, and
                                                                   // dirty stays cleared.
                                                                   var geometryValidationResults = Geometry.ValidateGeometry();
                                                                   if (geometryValidationResults.Any())
                                                                   {
                                                                       throw new System.Exception($"{nameof(UpdateLayers)}: {geometryValidationResults[0].Text}");
                                                                   }
                                                               });
            }
            finally
            {
                // tell the world.
                DataEventPublisher.DataListModified(Surfaces);
            }
        }

        /// <summary>
        /// Returns 0 unless the copy is moved so that it starts at x = 0. For example, a source
        /// whose left edge is at 25 with a surface line starting at 0 gives a shift of −25, and
        /// every copied point moves 25 to the left.
        /// </summary>
        private double BuildGeometryModel()
        {
            double shift = 0;
            var clone = (SoilProfile2D) soilProfile2D.Clone();
            // Surfaces and geometry are cleared before any check, so an early return below leaves
            // an empty model rather than the previous one.
            Surfaces.Clear();
            Geometry.Clear();

            if (soilProfile2D == null || soilProfile2D.Surfaces.Count <= 0)
            {
                return shift;
            }

            // The working geometry becomes the clone's geometry, so every edit below touches only
            // the copy.
            geometry = clone.Geometry;

            //First remove duplicate points, so that rebox will work.
            geometry.RoundPointsCoordinates();

            // Fewer than three curves cannot enclose an area, so the copy is returned without
            // being shifted or having the surface line added.
            if (geometry.Curves == null || geometry.Curves.Count < 3)
            {
                return shift;
            }

            shift = geometry.RoundValue(shift);

            // Rebox is rerun after each batch of point changes here and below, before Left and
            // Right are read again.
            geometry.DeleteLooseCurves();
            // ReSharper disable once MustUseReturnValue
            geometry.Rebox();

            //Shift
            if (Math.Abs(soilProfile2D.Geometry.Left) > Epsilon && surfaceLine.GetGeometryBounds() != null && Math.Abs(surfaceLine.GetGeometryBounds().Left) < Epsilon)
            {
                // Shifts only when the source starts more than Epsilon away from x = 0 while the
                // surface line starts within Epsilon of 0. Any other mismatch of left edges is
                // left to the extend and cut steps that follow.
                shift = -soilProfile2D.Geometry.Left;
                foreach (var point in geometry.Points)
                {
                    point.X += shift;
                }

                // ReSharper disable once MustUseReturnValue
                geometry.Rebox();
            }
            

            // A single-point line has no segment to thread in, so the copy is then returned
            // shifted but not clipped.
            if (surfaceLine != null && surfaceLine.Points.Count > 1)
            {
                // The copy's x-range is matched to the surface line first, so that the line's end
                // points fall on the model's left and right edges when they are connected.
                AdaptGeometryToSurfacelineLimits();

                // CLONE
                GeometryPointString cloneSurfaceline = new GeometryPointString();
                cloneSurfaceline = (GeometryPointString) surfaceLine.Clone();

                //First remove duplicate points.
                cloneSurfaceline.RoundPointsCoordinates();

                // Points where the line crosses surface outlines are added to the line, so each
                // crossing becomes a shared point once the line is turned into curves.
                AddGeometryIntersectionsToSurfaceLine(geometry, ref cloneSurfaceline);

                AddLeadingSurfaceLineToGeometry(cloneSurfaceline);

                // Every point and curve is marked as affected, so RegenerateGeometry rebuilds
                // loops and surfaces over the whole copy, including the new surface line curves.
                geometry.NewlyEffectedPoints.AddRange(geometry.Points);
                geometry.NewlyEffectedCurves.AddRange(geometry.Curves);
                geometry.RegenerateGeometry();
                geometry.DeleteLooseCurves();
                geometry.DeleteLoosePoints();

                // Runs after regeneration, because only then do the surfaces split by the line
                // exist and can be judged as above or below it.
                RemoveGeometryDataAboveSurfaceLine(cloneSurfaceline);
            }
            return shift;
        }

        /// <summary>
        /// Each side is handled on its own. For example, a geometry spanning 0..100 with a line
        /// spanning −10..80 extends the left edge to −10 and cuts the right edge at 80. A side
        /// whose bound equals the line's bound is left untouched.
        /// </summary>
        private void AdaptGeometryToSurfacelineLimits()
        {
            //Adjust extreme points of surfaceline to rest of model
            var surfaceLineBounds = surfaceLine.GetGeometryBounds();

            if (geometry.Left > surfaceLineBounds.Left)
            {
                ExtendGeometryLeft(surfaceLineBounds.Left);
            }
            else if (geometry.Left < surfaceLineBounds.Left)
            {
                CutGeometryLeft(surfaceLineBounds.Left);
            }
            if (geometry.Right > surfaceLineBounds.Right)
            {
                CutGeometryRight(surfaceLineBounds.Right);
            }
            else if (geometry.Right < surfaceLineBounds.Right)
            {
                ExtendGeometryRight(surfaceLineBounds.Right);
            }
        }

        /// <summary>
        /// Copies each point on the left edge horizontally to toX, joins each copy to its original,
        /// and chains the copies bottom to top into a new edge. For example, edge points at z −10,
        /// −5 and 0 give three new points at toX, three horizontal curves and two vertical ones.
        /// The old vertical edge curves are then deleted, so the layers run on outward instead of
        /// being closed off.
        /// </summary>
        private void ExtendGeometryLeft(double toX)
        {
            // sort left points ascending by z
            var leftPoints = geometry.GetLeftPoints().OrderBy(x => x.Z).ToArray();

            // get curves at left, before adding new curves
            var leftCurves = geometry.GetLeftCurves();

            // Previous copy in z order, used to chain the new edge; it is null until the first
            // copy is made.
            GeometryPoint last = null;
            // add points and curves
            for (var i = 0; i < leftPoints.Count(); i++)
            {
                var newPoint = new GeometryPoint(toX, 0, leftPoints[i].Z);
                geometry.Points.Add(newPoint);
                var newCurve = new GeometryCurve(newPoint, leftPoints[i]);
                geometry.Curves.Add(newCurve);

                if (i > 0)
                {
                    var newCurveFromCurve =  new GeometryCurve(newPoint, last);
                    geometry.Curves.Add(newCurveFromCurve);
                }
                last = newPoint;
            }

            // The curve list was taken before the new curves were added, so only old left-edge
            // curves are candidates, and of those only curves whose ends differ in x by less than
            // Epsilon are deleted.
            foreach (var curve in leftCurves)
            {
                if ((Math.Abs(curve.HeadPoint.X - curve.EndPoint.X) < Epsilon))
                {
                    geometry.DeleteCurve(curve, false);
                }
            }

            // ReSharper disable once MustUseReturnValue
            geometry.Rebox();

            // now change bbox of geometry itself
            geometry.Left = toX;
        }

        /// <summary>
        /// Builds a vertical line at atX that reaches one unit above the highest and one unit below
        /// the lowest geometry point, so it spans the full height of every curve that crosses atX.
        /// </summary>
        private GeometryCurve GetIntersectionCurveAt(double atX)
        {
            var intersectionEnd = new GeometryPoint(atX, 0, geometry.MaxGeometryPointsZ + 1);
            var intersectionStart = new GeometryPoint(atX, 0, geometry.MinGeometryPointsZ - 1);
            return new GeometryCurve(intersectionEnd, intersectionStart);
        }

        /// <summary>
        /// Reuses a point already within Epsilon of splitPoint, and otherwise adds splitPoint to
        /// the given geometry. The curve is shortened to end at that point and a new curve runs on
        /// to the old end, so head→end becomes head→split plus split→end.
        /// </summary>
        private void SplitCurveAtPoint(GeometryData geometry, GeometryCurve geometryCurve, GeometryPoint splitPoint) 
        {
            var existingPoint = Geometry.GetPoint(new Point3D(splitPoint.X, splitPoint.Y, splitPoint.Z), Epsilon);

            if (existingPoint == null)
            {
                geometry.Points.Add(splitPoint);
            }
            else
            {
                splitPoint = existingPoint;
            }
            GeometryPoint tempPoint = geometryCurve.EndPoint;
            geometryCurve.EndPoint = splitPoint;
            var newCurve = new GeometryCurve(splitPoint, tempPoint);
            geometry.Curves.Add(newCurve);
        }

        /// <summary>
        /// Splits the curves crossing x = atX, deletes the points lying more than Epsilon left of
        /// it, and closes the new left edge where gaps remain.
        /// </summary>
        private void CutGeometryLeft(double atX)
        {
            var verticalIntersectionLineCurve = GetIntersectionCurveAt(atX);

            // Iterates a copy because splitting appends curves, so curves added during this pass
            // are not visited.
            foreach (var curve in geometry.Curves.ToArray())
            {
                var intersectionPoint = new Point2D();
                Point2D curveHead = new Point2D(curve.HeadPoint.X, curve.HeadPoint.Z);
                Point2D curveEnd = new Point2D(curve.EndPoint.X, curve.EndPoint.Z);
                // A curve with an end already at atX has a point on the cut line and is not split.
                if (curveHead.X.IsNotEqual(atX) && curveEnd.X.IsNotEqual(atX))
                {

                    Point2D eLineHead = new Point2D(verticalIntersectionLineCurve.HeadPoint.X, verticalIntersectionLineCurve.HeadPoint.Z);
                    Point2D eLineEnd = new Point2D(verticalIntersectionLineCurve.EndPoint.X, verticalIntersectionLineCurve.EndPoint.Z);
                    // Point2D holds (x, z) here, so the Y of intersectionPoint is the z of the
                    // split point.
                    if (Routines2D.DetermineIf2DLinesIntersectStrickly(curveHead, curveEnd, eLineHead, eLineEnd, ref intersectionPoint) == LineIntersection.Intersects)
                    {
                        GeometryPoint splitPoint = new GeometryPoint(intersectionPoint.X, 0, intersectionPoint.Y);
                        SplitCurveAtPoint(geometry, curve, splitPoint);
                    }
                }
            }

            // A point exactly on atX, or within Epsilon of it, stays and becomes part of the new
            // edge.
            var allPoints = geometry.Points.ToArray();
            for (var i = 0; i < allPoints.Count(); i++)
            {
                if (allPoints[i].X < atX - Epsilon)
                {
                    geometry.DeletePoint(allPoints[i]);
                }
            }

            // ReSharper disable once MustUseReturnValue
            geometry.Rebox();

            // now change bbox of geometry itself
            geometry.Left = atX;

            // get left points
            var boundaryPoints = geometry.GetLeftPoints().OrderBy(a => a.Z).ToList();

            // The remaining left points are joined bottom to top wherever no curve yet covers the
            // gap between neighbours.
            AddMissingBoundaryCurves(boundaryPoints);
        }

        /// <summary>
        /// Mirror of ExtendGeometryLeft for the right side: edge points are copied out to toX, each
        /// joined from the original to its copy, the copies chained into a new edge, and the old
        /// vertical edge curves deleted.
        /// </summary>
        private void ExtendGeometryRight(double toX)
        {
            var rightPoints = geometry.GetRightPoints().OrderBy(x => x.Z).ToArray();
            var rightCurves = geometry.GetRightCurves();

            GeometryPoint last = null;
            for (var i = 0; i < rightPoints.Count(); i++)
            {
                var newPoint = new GeometryPoint(toX, 0, rightPoints[i].Z);
                geometry.Points.Add(newPoint);
                var newCurve = new GeometryCurve(rightPoints[i], newPoint);
                geometry.Curves.Add(newCurve);
                if (i > 0)
                {
                    var newCurveFromCurve = new GeometryCurve(newPoint, last);
                    geometry.Curves.Add(newCurveFromCurve);
                }

                last = newPoint;
            }

            foreach (var curve in rightCurves)
            {
                if ((Math.Abs(curve.HeadPoint.X - curve.EndPoint.X) < Epsilon))
                {
                    geometry.DeleteCurve(curve, false);
                }
            }

            // ReSharper disable once MustUseReturnValue
            geometry.Rebox();

            // now change bbox of geometry itself
            geometry.Right = toX;
        }

        /// <summary>
        /// Same steps as CutGeometryLeft on the right side: it splits at atX, deletes points more
        /// than Epsilon right of it, and closes the new right edge.
        /// </summary>
        private void CutGeometryRight(double atX)
        {
            var verticalIntersectionLineCurve = GetIntersectionCurveAt(atX);

            foreach (var curve in geometry.Curves.ToArray())
            {
                var intersectionPoint = new Point2D();
                Point2D curveHead = new Point2D(curve.HeadPoint.X, curve.HeadPoint.Z);
                Point2D curveEnd = new Point2D(curve.EndPoint.X, curve.EndPoint.Z);
                if (curveHead.X.IsNotEqual(atX) && curveEnd.X.IsNotEqual(atX))
                {

                    Point2D eLineHead = new Point2D(verticalIntersectionLineCurve.HeadPoint.X, verticalIntersectionLineCurve.HeadPoint.Z);
                    Point2D eLineEnd = new Point2D(verticalIntersectionLineCurve.EndPoint.X, verticalIntersectionLineCurve.EndPoint.Z);
                    if (Routines2D.DetermineIf2DLinesIntersectStrickly(curveHead, curveEnd, eLineHead, eLineEnd, ref intersectionPoint) == LineIntersection.Intersects)
                    {
                        GeometryPoint splitPoint = new GeometryPoint(intersectionPoint.X, 0, intersectionPoint.Y);
                        SplitCurveAtPoint(geometry, curve, splitPoint);
                    }
                }
            }

            var allPoints = geometry.Points.ToArray();
            for (var i = 0; i < allPoints.Count(); i++)
            {
                if (allPoints[i].X > atX + Epsilon)
                {
                    geometry.DeletePoint(allPoints[i]);
                }
            }

            // ReSharper disable once MustUseReturnValue
            geometry.Rebox();

            // now change bbox of geometry itself
            geometry.Right = atX;

            // get right points
            var boundaryPoints = geometry.GetRightPoints().OrderBy(a => a.Z).ToList();

            AddMissingBoundaryCurves(boundaryPoints);
        }

        /// <summary>
        /// Tests the midpoint of each pair of neighbouring points and adds a straight curve between
        /// them when no curve passes through that midpoint. For example, points at z 0, 4 and 10
        /// test midpoints at z 2 and 7. An empty or single-point list adds nothing.
        /// </summary>
        private void AddMissingBoundaryCurves(List<GeometryPoint> boundaryPoints)
        {
            for (var i = 1; i < boundaryPoints.Count; i++)
            {
                Point3D middle = new Point3D((boundaryPoints[i - 1].X + boundaryPoints[i].X) / 2,
                    (boundaryPoints[i - 1].Y + boundaryPoints[i].Y) / 2, (boundaryPoints[i - 1].Z + boundaryPoints[i].Z) / 2);
                var databaseCurves = new List<GeometryCurve>();
                geometry.GetCurvesCoincidingInputPoint(middle, ref databaseCurves);

                if (databaseCurves.Count == 0)
                {
                    var extraCurve = new GeometryCurve(boundaryPoints[i - 1], boundaryPoints[i]);
                    geometry.Curves.Add(extraCurve);
                }
            }
        }

        private void AddLeadingSurfaceLineToGeometry(GeometryPointString cloneSurfaceline)
        {
            // Now walk the surfaceline. At every point handle that point
            // on calculation model geometry points:
            // - if a control point already exists, use existing control point
            // - if the point lies in the middle of a curve, split that curve.
            var surfaceLinePoints = cloneSurfaceline.Points;
            var modifiedGeometryData = geometry;

            // First point
            var current = (GeometryPoint) surfaceLinePoints[0].Clone();

            // Handle the connection of surfaceline and geometry, at the points where surfaceline overshoots!
            // Insert points/curves as needed
            var point = new Point3D(current.X, current.Y, current.Z);
            // The first point is tied to the left edge. A point within Epsilon is reused, a point
            // lying on exactly one curve splits that curve, and otherwise the point is added and
            // joined to the highest left-edge point.
            current = HandleConnectionPointOfSurfaceLineToGeometry(point, current, modifiedGeometryData, true);

            // Walk the list of surfaceline points, N points.
            for (var i = 1; i < surfaceLinePoints.Count; ++i)
            {
                var previous = current;
                // Take a deep copy, since it might be altered and points must contain the original surfaceline.
                current = (GeometryPoint) surfaceLinePoints[i].Clone();

                // The last point is tied to the right edge in the same way. Inner points only
                // reuse a matching point or are added as free points, because the curves between
                // consecutive points supply their connections.
                if (i == surfaceLinePoints.Count - 1)
                {
                    // if this is the last point, find the corresponding point on the calc model boundary
                    var pointLast = new Point3D(current.X, current.Y, current.Z);
                    current = HandleConnectionPointOfSurfaceLineToGeometry(pointLast, current, modifiedGeometryData, false);
                }
                else
                {
                    var samePoint = new Point3D(current.X,
                        current.Y,
                        current.Z);

                    // First if there is an exact match, just use it.
                    var sameGeometryPoint = geometry.GetPoint(samePoint, Epsilon);
                    if (sameGeometryPoint != null)
                    {
                        current = sameGeometryPoint;

                    }
                    else
                    {
                        modifiedGeometryData.Points.Add(current);
                    }
                }

                // Each pair of consecutive points becomes one curve, whether the points were
                // reused or newly added.
                var line = new GeometryCurve(previous, current);

                // Skip curve creation if the curve already exists.
                if (!DoesCurveExist(geometry, line))
                {
                    geometry.Curves.Add(line);
                }
            }
        }

        /// <summary>
        /// Matches a curve joining the same two end points in either direction, so a reversed curve
        /// counts as already existing.
        /// </summary>
        private bool DoesCurveExist(GeometryData aGeometry, GeometryCurve newCurve)
        {
            return aGeometry.Curves.Any(c => (c.HeadPoint == newCurve.HeadPoint && c.EndPoint == newCurve.EndPoint) || (c.HeadPoint == newCurve.EndPoint && c.EndPoint == newCurve.HeadPoint));
        }

        /// <summary>
        /// Returns the point to use in place of current. When the point lies on two or more curves,
        /// nothing is added and current is returned unchanged.
        /// </summary>
        private GeometryPoint HandleConnectionPointOfSurfaceLineToGeometry(Point3D startPoint, GeometryPoint current, GeometryData data, bool forLeftSide)
        {
            var samePoint = geometry.GetPoint(startPoint, Epsilon);
            if (samePoint != null)
            {
                current = samePoint;
            }
            else
            {
                // check if this point lays on an existing curve
                var databaseCurves = new List<GeometryCurve>();
                geometry.GetCurvesCoincidingInputPoint(startPoint, ref databaseCurves);

                if (databaseCurves.Count == 0)
                {
                    GeometryPoint lastPoint;
                    if (forLeftSide)
                    {
                        // Connects to the topmost point on that side, the one with the largest z.
                        lastPoint = geometry.GetLeftPoints().OrderBy(a => a.Z).Last();
                    }
                    else
                    {
                        lastPoint = geometry.GetRightPoints().OrderBy(a => a.Z).Last();
                    }
                    // The point goes into data, and the new curve runs from that edge point to the
                    // surface line's end point.
                    data.Points.Add(current);
                    var extraCurve = new GeometryCurve(lastPoint, current);
                    data.Curves.Add(extraCurve);
                }
                else if (databaseCurves.Count == 1)
                {
                    // else split line, so that a new data point can be inserted
                    SplitCurveAtPoint(data, databaseCurves[0], current);
                }
            }
            return current;
        }

        /// <summary>
        /// Removes each surface whose outer loop lies above the line, clears it from the left and
        /// right sides of curves, and drops the loops that no remaining surface uses as its outer
        /// or an inner loop.
        /// </summary>
        private void RemoveGeometryDataAboveSurfaceLine(GeometryPointString cloneSurfaceline)
        {
            // Delete all surfaces above the surface line.
            if (cloneSurfaceline == null || cloneSurfaceline.Points.Count <= 1)
            {
                return;
            }

            // Iterates a copy because surfaces are removed inside the loop.
            foreach (var aGeometrySurface in geometry.Surfaces.ToArray())
            {
                // Only the AboveGeometricLine result removes a surface, so surfaces classed in any
                // other way are kept.
                var positionCentroid = cloneSurfaceline.GetPosition(aGeometrySurface.OuterLoop);
                if (positionCentroid == RelativeXzPosition.AboveGeometricLine)
                {
                    geometry.Surfaces.Remove(aGeometrySurface);

                    // fix curves, loop and surfaces
                    foreach (var curve in geometry.Curves)
                    {
                        if (curve.SurfaceAtLeft == aGeometrySurface)
                        {
                            curve.SurfaceAtLeft = null;
                        }

                        if (curve.SurfaceAtRight == aGeometrySurface)
                        {
                            curve.SurfaceAtRight = null;
                        }
                    }

                    var allLoops = geometry.Loops.ToArray();
                    foreach (var loop in allLoops)
                    {
                        // A loop is kept while any remaining surface uses it as its outer loop or
                        // as one of its inner loops.
                        var surfaceReferencesExist = geometry.Surfaces.Count(s => s.OuterLoop == loop) > 0 || geometry.Surfaces.Count(s => s.InnerLoops.Contains(loop)) > 0;
                        if (!surfaceReferencesExist)
                        {
                            geometry.Loops.Remove(loop);
                        }
                    }
                }
            }

            // Cleanup runs once after all removals, and regeneration then rebuilds loops and
            // surfaces from the curves that remain.
            geometry.DeleteLooseCurves();
            geometry.DeleteLoosePoints();
            geometry.NewlyEffectedPoints.AddRange(geometry.Points);
            geometry.NewlyEffectedCurves.AddRange(geometry.Curves);
            geometry.RegenerateGeometry();
        }

        /// <summary>
        /// Creates one layer per geometry surface, with the embankment soil as the default. A
        /// matched source layer that has a soil supplies the soil, the aquifer flag and the water
        /// pressure interpolation model; a matched layer without a soil is treated as no match.
        /// </summary>
        private void ReconstructSurfaces(List<SoilLayer2D> oldSurfaces, double shift)
        {
            Surfaces.Clear();

            foreach (var surface in geometry.Surfaces)
            {
                var l = new SoilLayer2D{GeometrySurface = surface, Soil = dikeEmbankmentMaterial};
                // The shift lets the source profile compare this shifted surface with its
                // unshifted old layers.
                var originalLayer = soilProfile2D.GetOriginalLayerFromOldSurfaces(surface, oldSurfaces, shift);
                if (originalLayer != null && originalLayer.Soil != null)
                {
                    l.Soil = originalLayer.Soil;
                    l.IsAquifer = originalLayer.IsAquifer;
                    l.WaterpressureInterpolationModel = originalLayer.WaterpressureInterpolationModel;
                }
                Surfaces.Add(l);
            }
        }

        private void AddGeometryIntersectionsToSurfaceLine(GeometryData cloneGeometry, ref GeometryPointString cloneSurfaceline)
        {
            // Collects the crossings of the line with every surface outer loop and adds those the
            // line does not already have at the same x and z. A crossing found on two neighbouring
            // outlines is therefore added once, because the second lookup finds the first.
            var intersectionPoints = new List<GeometryPoint>();

            foreach (var geometrySurface in cloneGeometry.Surfaces)
            {
                var outerLoopPoints = geometrySurface.OuterLoop.Points;
                var xzPoints = cloneSurfaceline.IntersectionXzPointsWithGeometryPointList(outerLoopPoints);
                foreach (var intersectionPoint in xzPoints)
                {
                    intersectionPoints.Add(intersectionPoint);
                }
            }

            foreach (var intersectionPoint in intersectionPoints)
            {
                var existingPoint = cloneSurfaceline.GetPointAt(intersectionPoint.X, intersectionPoint.Z);
                if (existingPoint == null)
                {
                    cloneSurfaceline.Points.Add(intersectionPoint);
                }
            }

            // Sorting after all additions keeps the points in x order, which is the order the
            // later walk along the line follows.
            cloneSurfaceline.SortPointsByXAscending();
        }
    }
}
