namespace Quarovan.MacroStability.Calculation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Quarovan.Geo.Common.Geometry;
    using Quarovan.Geo.Common.Standard;
    using Quarovan.Geo.Common.WaterMesh;
    using Quarovan.MacroStability.Data;
    using Quarovan.SoilStress.Data;

    /// <summary>
    ///  Creator of the slices for Bishop, Uplift-Van and Spencer calculations using changing points
    /// </summary>
    public class SlicesCreator
    {
        /// <summary>
        /// Layer geometry whose outer loops supply the layer boundary crossings for all three
        /// Create methods; set by SetSoilProfile2D.
        /// </summary>
        private SoilProfile2D profile2D;
        /// <summary>
        /// Ground surface line; it gives every slice its top heights, and for Bishop and Uplift-Van
        /// it also gives the points where the slip surface leaves the ground.
        /// </summary>
        private GeometryPointString surfaceLine;
         
        /// <summary>
        /// Comes from the waternet or from the water mesh depending on the water definition, and
        /// stays null until SetWaterData assigns one.
        /// </summary>
        private HeadLine phreaticLine;
        /// <summary>
        /// Only assigned for the WaterNet option; null otherwise unless an earlier SetWaterData
        /// call assigned it.
        /// </summary>
        private List<WaternetLine> waternetLines;
        private YieldStressField yieldStressField;
        private WaterDefinitionOptions waterDefinition;

        /// <summary>
        /// Only loads with a positive DistributionAngle add boundaries, taken from their
        /// distribution direction lines.
        /// </summary>
        public List<GenericLoad> Loads { get; set; } = new List<GenericLoad>();

        /// <summary>
        /// Filled by the caller. A point becomes a boundary only when it lies strictly between the
        /// curve's left and right x and passes the inside-the-body test of the Create method in
        /// use.
        /// </summary>
        public List<Point2D> ChangingPoints { get; } = new List<Point2D>();

        /// <summary>
        /// Must be set before CreateSpencerSlices; its first and last calc points become the
        /// curve's end points and each calc point becomes a boundary. DetermineZBottom also reads
        /// it for a SlidingPlane.
        /// </summary>
        public GeometryPointString SpencerPlane { get; set; }

        /// <summary>
        /// Zero or negative turns subdivision off; otherwise any gap wider than this is split into
        /// equal parts. A gap exactly equal to it is left whole.
        /// </summary>
        public double MaximumSliceWidth { get; set; }
        
        /// <summary>
        /// Stores the profile and calls Freeze on the outer loop of each layer before those loops
        /// are intersected with slip surfaces.
        /// </summary>
        public void SetSoilProfile2D(SoilProfile2D profile)
        {
            profile2D = profile;
            foreach (SoilLayer2D surface in profile2D.Surfaces)
            {
                surface.GeometrySurface.OuterLoop.Freeze();
            }
        }

        /// <summary>
        /// Fields are only assigned here, never reset, so a later call keeps the lines of an
        /// earlier one when its branch assigns nothing.
        /// </summary>
        public void SetWaterData(WaterDefinitionOptions waterDefinitionInput, Waternet waternet, WaterMeshModel waterMesh)
        {
            waterDefinition = waterDefinitionInput;
            // The WaterNet branch reads waternet unguarded, so waternet must be non-null for this
            // option; its phreatic line is optional.
            if (waterDefinition == WaterDefinitionOptions.WaterNet)
            {
                waternetLines = waternet.WaternetLineList;
                foreach (WaternetLine waternetline in waternetLines)
                {
                    waternetline.Freeze(); 
                }
                if (waternet.PhreaticLine != null)
                {
                    phreaticLine = waternet.PhreaticLine;
                    phreaticLine.Freeze();
                }
            }

            // The && checks the option first, so waterMesh is only dereferenced for the WaterMesh
            // option.
            if (waterDefinition == WaterDefinitionOptions.WaterMesh && waterMesh.MeshPhreaticLine != null)
            {
                phreaticLine = waterMesh.MeshPhreaticLine;
                phreaticLine.Freeze();
            }
        }

        /// <summary>
        /// Each yield stress line later becomes a source of boundary crossings in every Create
        /// method.
        /// </summary>
        public void SetYieldStressField(YieldStressField myYieldStressField)
        {
            yieldStressField = myYieldStressField;
            foreach (YieldStressLine yieldStressLine in yieldStressField.YieldStressLines)
            {
                yieldStressLine.Freeze();
            }
        }

        /// <summary>
        /// The surface line is read by all three Create methods, so this call is needed before any
        /// of them.
        /// </summary>
        public void SetSurfaceLine(GeometryPointString line)
        {
            surfaceLine = line;
            surfaceLine.Freeze(); 
        }

        /// <summary>
        /// Spencer path: boundaries come from the plane's own calc points, changing points above
        /// the plane and crossings of the plane with layers, yield stress lines, water lines and
        /// load spread lines. No ground crossing is searched; the plane's end points define the
        /// range.
        /// </summary>
        public void CreateSpencerSlices(SlidingCurve slidingCurve)
        {
            slidingCurve.Slices.Clear();
            // These end points also bound NextSlice, so they must be set before any slice is
            // added.
            slidingCurve.LeftPoint = SpencerPlane.CalcPoints[0];
            slidingCurve.RightPoint = SpencerPlane.CalcPoints[SpencerPlane.CalcPoints.Count - 1];

            // Adds the plane's calc points first, including both end points, so every kink of the
            // plane is a slice edge and the right end exists as the closing slice.
            AddInitialSlices(slidingCurve);
            AddPlaneIntersectionPointsWithLayer(slidingCurve);

            if (yieldStressField != null)
            {
                foreach (YieldStressLine yieldStressLine in yieldStressField.YieldStressLines)
                {
                    this.AddPlaneIntersectionPoints(slidingCurve, yieldStressLine);
                }
            }

            if (phreaticLine != null)
            {
                AddPlaneIntersectionPoints(slidingCurve, phreaticLine);
            }

            if (waternetLines != null)
            {
                foreach (WaternetLine waternetline in waternetLines)
                {
                    AddPlaneIntersectionPoints(slidingCurve, waternetline);
                }
            }

            if (Loads.Count > 0)
            {
                AddPlaneIntersectionPointsWithDistributionLinesOfLoads(slidingCurve);
            }

            // DivideLargeSlicesInSmaller compares neighbours in list order, so slices are sorted
            // before it runs.
            slidingCurve.Slices.Sort();

            // Added slices are appended at the end of the list, which is why a second sort
            // follows.
            DivideLargeSlicesInSmaller(slidingCurve);

            slidingCurve.Slices.Sort();
 
            // Each slice gets its right edge from the next slice in list order, so the pairing
            // depends on the preceding sort.
            FillRightSide(slidingCurve);

            // The last slice sits at the plane's right end and has no right neighbour; it only
            // served as the right edge of the slice before it. This removal has no guard for an
            // empty list.
            slidingCurve.Slices.RemoveAt(slidingCurve.Slices.Count - 1);
        }
         
        /// <summary>
        /// Bishop path: finds where the circle leaves the ground, then adds boundaries at the
        /// centre x, changing points inside the circle, and crossings of the circle with layers,
        /// yield stress lines, water lines and load spread lines.
        /// </summary>
        public void CreateBishopSlices(SlidingCircle slidingCircle)
        {
            // When no usable ground crossing pair is found the method returns before Clear, so any
            // slices already on the circle stay as they were.
            if (!this.DetermineSurfacePoints(slidingCircle))
            {
                return;
            }
             
            slidingCircle.Slices.Clear();
            // Left and right ground points become the outermost edges; the centre x is added only
            // when it lies within that range.
            this.NextSlice(slidingCircle, slidingCircle.LeftPoint.X);
            this.NextSlice(slidingCircle, slidingCircle.RightPoint.X);
            this.NextSlice(slidingCircle, slidingCircle.CircleCenterX);
             
            this.AddBishopSlicesForChangingPoints(slidingCircle);
            // Layer crossings must come after the end points are fixed, since they are filtered
            // against LeftPoint and RightPoint.
            this.DetermineCircleIntersectionPointsWithLayers(slidingCircle);
             
            this.AddBishopSlicesForYieldStresses(slidingCircle);
            this.AddBishopSlicesForWaterData(slidingCircle);
 
            if (this.Loads.Count > 0)
            {
                this.DetermineCircleIntersectionPointsWithDistributionLinesOfLoads(slidingCircle);
            }
 
            slidingCircle.Slices.Sort();
 
            this.DivideLargeSlicesInSmaller(slidingCircle);
 
            slidingCircle.Slices.Sort();
 
            this.FillRightSide(slidingCircle);
 
            // Guards the removal of the closing right-end slice in case no slice was added.
            if (slidingCircle.Slices.Count > 0)
            {
                slidingCircle.Slices.RemoveAt(slidingCircle.Slices.Count - 1);
            }
        }
         
        /// <summary>
        /// Uplift-Van path: works on a sorted list of x values instead of partial slices, then
        /// builds every slice in one pass from consecutive x pairs.
        /// </summary>
        public void CreateUpliftVanSlices(SlidingDualCircle slidingCircle)
        {
            // Also sets LeftPoint and RightPoint; on failure the method returns before touching
            // Slices.
            if (!this.DetermineSurfacePointsDualCircle(slidingCircle))
            {
                return;
            }
            List<double> xlist = new List<double>();
            if (slidingCircle.Slices.Count != 0)
            {
                slidingCircle.Slices.Clear();
            }
            // Both circle centres are added as boundaries when they fall inside the range; between
            // them the bottom switches from circle arc to tangent line.
            this.NextSlice(slidingCircle, slidingCircle.LeftPoint.X, xlist);
            this.NextSlice(slidingCircle, slidingCircle.RightPoint.X, xlist);
            this.NextSlice(slidingCircle, slidingCircle.LeftCircle.X, xlist);
            this.NextSlice(slidingCircle, slidingCircle.RightCircle.X, xlist);
 
            this.RetrieveRelevantGeometryPoints(slidingCircle, xlist);
 
            DualCircleData dualCircleData = new DualCircleData();
            // Radii are derived as centre height minus tangent line height, so each circle touches
            // the tangent line; e.g. centre Z 10 and tangent -2 give radius 12.
            this.DetermineCircleData(slidingCircle, ref dualCircleData);
            DetermineGeometrySlices(slidingCircle, dualCircleData, xlist);

            this.AddSlicesForYieldStresses(slidingCircle, dualCircleData, xlist);
 
            this.AddSlicesForWaterData(slidingCircle, dualCircleData, xlist);
 
            this.AddSlicesForLoads(slidingCircle, dualCircleData, xlist);
 
            // Subdivision appends x values unsorted, so the sort below is required before slices
            // are built.
            if (this.MaximumSliceWidth > 0.0)
            {
                this.DivideLargeSlicesInSmallerOnes(xlist);
            }
 
            xlist.Sort();
            // With n sorted x values this gives n - 1 slices; fewer than two values give none.
            this.AddLocalSlicesToSlidingCircle(slidingCircle, xlist);
        }

        /// <summary>
        /// Chooses one span when the circle crosses the ground more than twice. Crossings above the
        /// centre are dropped; then, for each neighbouring pair in list order, the ground height at
        /// their mid x is tested for lying strictly inside the circle, and the widest such pair
        /// becomes LeftPoint and RightPoint. Returns false when no pair qualifies, leaving the end
        /// points unchanged.
        /// </summary>
        public bool HandleIntersectionsMoreThanTwo(SlidingCircle slidingCircle, IList<Point2D> intersectionPoints)
        {
            double largestXDistance = 0.0;
            bool slicesUpdated = false;
            List<Point2D> localIntersectionPoints = new List<Point2D>();
            int number = intersectionPoints.Count;

            for (int j = 0; j < number; j++) // Eliminate intersection points above the circle center
            {
                if (intersectionPoints[j].Z <= slidingCircle.Center.Z)
                {
                    localIntersectionPoints.Add(intersectionPoints[j]);
                }
            }

            number = localIntersectionPoints.Count;
            // Example: crossings at x 0, 4, 10, 20 with ground inside the circle at mid x 2 and 15
            // give spans 4 and 10, so 10 to 20 is kept.
            for (int j = 1; j < number; j++) // Try all two consecutive x-sorted intersecting points for geometry that is placed inside sliding circle (hole in geometry)
            {
                double xMid = 0.5 * (localIntersectionPoints[j].X + localIntersectionPoints[j - 1].X);
                double zMid = surfaceLine.GetZatX(xMid);
                // The second condition keeps only the widest qualifying pair; a pair of equal
                // width to an earlier one does not replace it.
                if (Distance(xMid, zMid, slidingCircle.Center.X, slidingCircle.Center.Z) < slidingCircle.Radius
                    && Math.Abs(localIntersectionPoints[j].X - localIntersectionPoints[j - 1].X) > largestXDistance)
                {
                    slidingCircle.LeftPoint = new Point2D { X = localIntersectionPoints[j - 1].X, Z = localIntersectionPoints[j - 1].Z };
                    slidingCircle.RightPoint = new Point2D { X = localIntersectionPoints[j].X, Z = localIntersectionPoints[j].Z };
                    largestXDistance = Math.Abs(localIntersectionPoints[j].X - localIntersectionPoints[j - 1].X);
                    slicesUpdated = true;
                }
            }
            return slicesUpdated;
        }

        /// <summary>
        /// Plain Euclidean distance in the x-z plane, used for the inside-circle tests.
        /// </summary>
        private static double Distance(double x1, double z1, double x2, double z2)
        {
            return Math.Sqrt(((x1 - x2) * (x1 - x2)) + ((z1 - z2) * (z1 - z2)));
        }

        /// <summary>
        /// Finds the plane segment containing x by scanning from the left and interpolates its
        /// height. The plane needs at least two calc points. An x on a shared vertex takes the
        /// first matching segment.
        /// </summary>
        private double DetermineSpencerBottomPoint(double xCoor)
        {
            int index = 0;
            double z = -999.99;

            // ReSharper disable once LoopVariableIsNeverChangedInsideLoop
            bool found;
            do
            {
                index++;
                // Example: plane x 0, 5, 10 and x = 7: segment 0 to 5 fails, segment 5 to 10
                // matches. For x = 12 the loop stops at index 2 and the initial -999.99 is
                // returned.
                found = (xCoor >= SpencerPlane.CalcPoints[index - 1].X) && (xCoor <= SpencerPlane.CalcPoints[index].X);
                if (found)
                {
                    z = HelpFunctions.LinInpolY(SpencerPlane.CalcPoints[index - 1].X, SpencerPlane.CalcPoints[index - 1].Z, 
                                                SpencerPlane.CalcPoints[index].X, SpencerPlane.CalcPoints[index].Z, xCoor);
                }

            }
            while (!found && (index != (SpencerPlane.CalcPoints.Count - 1)));

            return z;
        }

        /// <summary>
        /// True when the plane has any height at or below the point at its x, i.e. the point lies
        /// on or above the plane; false when the plane has no height there.
        /// </summary>
        private static bool AboveLine(GeometryPointString plane, Point2D point)
        {
            List<double> geometryLineHeights = plane.GetAllZatXForSurface(point.X, 0.001);

            if (geometryLineHeights.Count > 0)
            {
                int count = geometryLineHeights.Count;
                for (int i = 0; i < count; i++)
                {
                    if (geometryLineHeights[i] <= point.Z)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Crosses the Spencer plane with every layer's outer loop; NextSlice drops crossings
        /// outside the plane's end points and near-duplicates.
        /// </summary>
        private void AddPlaneIntersectionPointsWithLayer(SlidingCurve slidingCurve)
        {
            var sharedProfile2D = profile2D.Surfaces;
            int numberOfSurfaces = sharedProfile2D.Count;
            for (int i = 0; i < numberOfSurfaces; i++)
            {
                var sharedProfile3D = profile2D.Surfaces[i].GeometrySurface.OuterLoop;
                List<Point2D> intersectionPoints = SpencerPlane.IntersectionXzPointsWithGeometryString(sharedProfile3D);
                int i1 = intersectionPoints.Count;
                for (int j = 0; j < i1; j++)
                {
                    NextSlice(slidingCurve, intersectionPoints[j].X);
                }
            }
        }

        /// <summary>
        /// Null lines are skipped, so callers may pass an absent water or yield stress line.
        /// </summary>
        private void AddPlaneIntersectionPoints(SlidingCurve slidingCurve, GeometryPointString line)
        {
            if (line != null)
            {
                List<Point2D> intersectionPoints = SpencerPlane.IntersectionXzPointsWithGeometryString(line);
                for (int i = 0; i < intersectionPoints.Count; i++)
                {
                    NextSlice(slidingCurve, intersectionPoints[i].X);
                }
            }
        }

        /// <summary>
        /// Unlike AddPlaneIntersectionPoints this has no null check; its only caller passes a
        /// freshly built point string.
        /// </summary>
        private void AddPlaneIntersectionPointsWithGeometryPointString(SlidingCurve slidingCurve, GeometryPointString geometryPointString)
        {
            List<Point2D> intersectionPoints = SpencerPlane.IntersectionXzPointsWithGeometryString(geometryPointString);
            int count = intersectionPoints.Count;
            for (int i = 0; i < count; i++)
            {
                NextSlice(slidingCurve, intersectionPoints[i].X);
            }
        }

        /// <summary>
        /// Each qualifying load is turned into a polyline of its distribution direction lines
        /// before crossing it with the plane.
        /// </summary>
        private void AddPlaneIntersectionPointsWithDistributionLinesOfLoads(SlidingCurve slidingCurve)
        {
            foreach (GenericLoad load in this.Loads)
            {
                if (load.DistributionAngle > 0.0)
                {
                    GeometryPointString myGeometryPointString = this.DetermineIntersectionLinesFromLoadAsGeometryPointString(load);
                    this.AddPlaneIntersectionPointsWithGeometryPointString(slidingCurve, myGeometryPointString);
                }
            }
        }
        /// <summary>
        /// Changing points are strictly inside the plane's x range and on or above the plane, so
        /// only points within the sliding body become edges.
        /// </summary>
        private void AddInitialSlices(SlidingCurve slidingCurve)
        {
            for (int i = 0; i < SpencerPlane.CalcPoints.Count; i++)
            {
                NextSlice(slidingCurve, SpencerPlane.CalcPoints[i].X);
            }
            for (int i = 0; i < this.ChangingPoints.Count; i++)
            {
                if (this.ChangingPoints[i].X > slidingCurve.LeftPoint.X && this.ChangingPoints[i].X < slidingCurve.RightPoint.X && AboveLine(this.SpencerPlane, this.ChangingPoints[i]))
                {
                    NextSlice(slidingCurve, this.ChangingPoints[i].X);
                }
            }
        }
         
        /// <summary>
        /// A changing point counts when strictly between the end points and within the radius plus
        /// a 0.001 tolerance of the centre.
        /// </summary>
        private void AddBishopSlicesForChangingPoints(SlidingCircle slidingCircle)
        {
            double radius = slidingCircle.Radius;
            for (int i = 0; i < this.ChangingPoints.Count; i++)
            {
                if (this.ChangingPoints[i].X > slidingCircle.LeftPoint.X &&
                    this.ChangingPoints[i].X < slidingCircle.RightPoint.X &&
                    Distance(this.ChangingPoints[i].X, this.ChangingPoints[i].Z, slidingCircle.Center.X, slidingCircle.Center.Z) <= (radius + 0.001))
                {
                    this.NextSlice(slidingCircle, ChangingPoints[i].X);
                }
            }
        }
         
        /// <summary>
        /// No-op when no yield stress field was set.
        /// </summary>
        private void AddBishopSlicesForYieldStresses(SlidingCircle slidingCircle)
        {
            if (yieldStressField != null)
            {
                foreach (YieldStressLine yieldStressLine in yieldStressField.YieldStressLines)
                {
                    this.DetermineCircleIntersectionPoints(slidingCircle, yieldStressLine);
                }
            }
        }
         
        /// <summary>
        /// Phreatic line and waternet lines are each optional; whichever were stored by
        /// SetWaterData are crossed with the circle.
        /// </summary>
        private void AddBishopSlicesForWaterData(SlidingCircle slidingCircle)
        {
            if (phreaticLine != null)
            {
                this.DetermineCircleIntersectionPoints(slidingCircle, phreaticLine);
            }
             
            if (waternetLines != null)
            {
                foreach (WaternetLine waternetLine in waternetLines)
                {
                    this.DetermineCircleIntersectionPoints(slidingCircle, waternetLine);
                }
            }
        }

        /// <summary>
        /// Uplift-Van counterpart of the Bishop yield stress step, writing into the x list instead
        /// of slices.
        /// </summary>
        private void AddSlicesForYieldStresses(SlidingDualCircle slidingCircle, DualCircleData dualCircleData, List<double> xlist)
        {
            if (yieldStressField != null)
            {
                foreach (YieldStressLine line in yieldStressField.YieldStressLines)
                {
                    this.AddSliceAtIntersection(slidingCircle, line, dualCircleData, xlist);
                }
            }
        }

        /// <summary>
        /// Waternet lines are handled before the phreatic line, but the order has no effect because
        /// every x goes through the sorted insert.
        /// </summary>
        private void AddSlicesForWaterData(SlidingDualCircle slidingCircle, DualCircleData dualCircleData, List<double> xlist)
        {
            if (waternetLines != null)
            {
                foreach (WaternetLine line in waternetLines)
                {
                    this.AddSliceAtIntersection(slidingCircle, line, dualCircleData, xlist);

                }
            }

            if (phreaticLine != null)
            {
                this.AddSliceAtIntersection(slidingCircle, phreaticLine, dualCircleData, xlist);
            }
        }
         
        /// <summary>
        /// Loads with no positive distribution angle contribute nothing.
        /// </summary>
        private void AddSlicesForLoads(SlidingDualCircle slidingCircle, DualCircleData dualCircleData, List<double> xlist)
        {
            foreach (GenericLoad load in this.Loads)
            {
                if (load.DistributionAngle > 0.0)
                {
                    this.AddSliceAtIntersectionForLoad(slidingCircle, load, dualCircleData, xlist);
                }
            }
        }

        /// <summary>
        /// Layers are skipped when wholly right of the right circle's rightmost x, wholly left of
        /// the left circle's leftmost x, or wholly below the tangent line, since they cannot meet
        /// the slip surface.
        /// </summary>
        private void DetermineGeometrySlices(SlidingDualCircle slidingCircle, DualCircleData dualCircleData, List<double> xList)
        {
            foreach (SoilLayer2D layer in profile2D.Surfaces)
            {
                bool notify = layer.GeometrySurface.OuterLoop.GetMinX() > (dualCircleData.XMidRight + dualCircleData.RadRight); 
                if (!notify)
                    notify = layer.GeometrySurface.OuterLoop.GetMaxX() < (dualCircleData.XMidLeft - dualCircleData.RadLeft);

                if (!notify)
                    notify = layer.GeometrySurface.OuterLoop.GetMaxZ() < slidingCircle.TangentLine;

                if (notify) continue;

                FindGeometryIntersections(slidingCircle, dualCircleData, xList, layer);

            }

        }


        /// <summary>
        /// Walks every edge of the closed outer loop and tests it against the left circle, the
        /// tangent line between the centres, and the right circle.
        /// </summary>
        private void FindGeometryIntersections(SlidingDualCircle slidingCircle, DualCircleData dualCircleData, List<double> xList, SoilLayer2D layer)
        {
            List<Point2D> geometryPoints = layer.GeometrySurface.OuterLoop.CalcPoints;
            int numberOfGeometryPoints = geometryPoints.Count;
            for (int i = 0; i < numberOfGeometryPoints; i++)
            {
                // For the first point the previous index wraps to the last point, so the closing
                // edge of the loop is also tested.
                int pi = (i == 0) ? geometryPoints.Count - 1 : i - 1;
                var circleMidPoint = new Point2D(dualCircleData.XMidLeft, dualCircleData.ZMidLeft);
                int n1;
                Point2D res1, res2;
                // Only the part of the left circle left of its centre belongs to the slip surface,
                // which AddSlicesForGeometryIntersectionsLeft enforces.
                HelpFunctions.IntersectCircleWithLine(circleMidPoint, dualCircleData.RadLeft, geometryPoints[pi], geometryPoints[i], out n1, out res1, out res2);
                AddSlicesForGeometryIntersectionsLeft(slidingCircle, dualCircleData.XMidLeft, xList, n1, res1, res2);
                
                // The tangent segment runs from the left centre's x to the right centre's x at
                // tangent height, which is the straight bottom of the slip surface.
                var tanP1 = new Point2D(dualCircleData.XMidLeft, slidingCircle.TangentLine);
                var tanP2 = new Point2D(dualCircleData.XMidRight, slidingCircle.TangentLine);
                if (HelpFunctions.IntersectLines(geometryPoints[pi], geometryPoints[i], tanP1, tanP2, out double xres))
                {
                    NextSlice(slidingCircle, xres, xList);
                }

                // The same point object is reused for the right circle after the left circle and
                // tangent tests are done with it.
                circleMidPoint.X = dualCircleData.XMidRight;
                circleMidPoint.Z = dualCircleData.ZMidRight;
                HelpFunctions.IntersectCircleWithLine(circleMidPoint, dualCircleData.RadRight, geometryPoints[pi], geometryPoints[i], out n1, out res1, out res2);
                AddSlicesForGeometryIntersectionsRight(slidingCircle, dualCircleData.XMidRight, xList, n1, res1, res2);
            }
        }

        /// <summary>
        /// ns is the number of crossings reported; only crossings with x left of the centre are
        /// kept, with no height filter here.
        /// </summary>
        private void AddSlicesForGeometryIntersectionsLeft(SlidingDualCircle slidingCircle, double xMid, List<double> xList, int ns, Point2D resPoint1, Point2D resPoint2)
        {
            if (ns > 0 && resPoint1.X < xMid)
            {
                NextSlice(slidingCircle, resPoint1.X, xList);
            }

            if (ns > 1 && resPoint2.X < xMid)
            {
                NextSlice(slidingCircle, resPoint2.X, xList);
            }
        }

        /// <summary>
        /// Mirror of the left version: keeps crossings with x right of the right centre.
        /// </summary>
        private void AddSlicesForGeometryIntersectionsRight(SlidingDualCircle slidingCircle, double xMid, List<double> xList, int ns, Point2D resPoint1, Point2D resPoint2)
        {
            if (ns > 0 && resPoint1.X > xMid)
            {
                NextSlice(slidingCircle, resPoint1.X, xList);
            }

            if (ns > 1 && resPoint2.X > xMid)
            {
                NextSlice(slidingCircle, resPoint2.X, xList);
            }
        }

        /// <summary>
        /// A changing point strictly between the end points counts when inside the left circle,
        /// else inside the right circle (each with 0.001 tolerance), else above the tangent line
        /// between the centres.
        /// </summary>
        private void RetrieveRelevantGeometryPoints(SlidingDualCircle slidingCircle, List<double> xlist)
        {
            int numberOfChangingPoints = this.ChangingPoints.Count;
            for (int i = 0; i < numberOfChangingPoints; i++)
            {
                if (!(this.ChangingPoints[i].X > slidingCircle.LeftPoint.X && this.ChangingPoints[i].X < slidingCircle.RightPoint.X))
                {
                    continue;
                }
                 
                if (Distance(this.ChangingPoints[i].X, this.ChangingPoints[i].Z, slidingCircle.LeftCircle.X, slidingCircle.LeftCircle.Z) <= (slidingCircle.LeftRadius + 0.001))
                {
                    NextSlice(slidingCircle, this.ChangingPoints[i].X, xlist);
                }
                else if (Distance(this.ChangingPoints[i].X, this.ChangingPoints[i].Z, slidingCircle.RightCircle.X, slidingCircle.RightCircle.Z) <= (slidingCircle.RightRadius + 0.001))
                {
                    NextSlice(slidingCircle, this.ChangingPoints[i].X, xlist);
                }
                else if (this.ChangingPoints[i].Z > slidingCircle.TangentLine
                    && this.ChangingPoints[i].X > Math.Min(slidingCircle.RightCircle.X, slidingCircle.LeftCircle.X)
                    && this.ChangingPoints[i].X < Math.Max(slidingCircle.RightCircle.X, slidingCircle.LeftCircle.X))
                {
                    // Above the tangent line, between the two circle centers
                    NextSlice(slidingCircle, this.ChangingPoints[i].X, xlist);
                }
            }
        }

        /// <summary>
        /// Turns each neighbouring pair of sorted x values into a complete slice, taking top
        /// heights from the surface line and bottom heights from the dual-circle slip surface.
        /// </summary>
        private void AddLocalSlicesToSlidingCircle(SlidingDualCircle slidingCircle, List<double> xlist)
        {
             
            // Each slice's bottom left reuses the previous slice's bottom right, so neighbours
            // share the exact same value and each bottom height is computed once.
            double zOfLeftBottomOfprevSlice = 0.0; // Gets value during the loop

            int totalNumberOfSlices = xlist.Count - 1;
            for (int i = 0; i < totalNumberOfSlices; i++)
            {
                double myXTop1 = xlist[i];
                double myXTop2 = xlist[i + 1];
 
                var newSlice = new Slice
                    {
                        TopLeftX = myXTop1,
                        TopLeftZ = this.DetermineZTopLeft(myXTop1),
                        BottomLeftX = myXTop1,
                        BottomLeftZ = (i > 0) ? zOfLeftBottomOfprevSlice : this.DetermineUpliftBottomPoint(slidingCircle, myXTop1),
                        TopRightX = myXTop2,
                        TopRightZ = this.DetermineZTopRight(myXTop2),
                        BottomRightX = myXTop2,
                        BottomRightZ = this.DetermineUpliftBottomPoint(slidingCircle, myXTop2)
                    };

                // Carried to the next iteration as its bottom left height.
                zOfLeftBottomOfprevSlice = newSlice.BottomRightZ;
 
                // Add the new slice to the uplift simple bishop
                slidingCircle.Slices.Add(newSlice);
            }
        }
         
        /// <summary>
        /// Captures the count first and appends new x values at the end, so the original indices
        /// stay valid and new points are not subdivided again. The list is unsorted afterwards.
        /// </summary>
        private void DivideLargeSlicesInSmallerOnes(List<double> xlist)
        {
            int count = xlist.Count;
            for (int i = 0; i <= count - 2; i++)
            {
                double x1 = xlist[i];
                double x2 = xlist[i + 1];
                double width = x2 - x1;
                if (width > this.MaximumSliceWidth)
                {
                    // Example: width 10 with maximum 3 gives floor 3 divisions and step 10 / 4 =
                    // 2.5, adding x1 + 2.5, 5 and 7.5 so all four parts are 2.5 wide.
                    int division = Convert.ToInt32(Math.Floor(width / this.MaximumSliceWidth));
                    double step = width / (division + 1);
                    for (int j = 1; j <= division; j++)
                    {
                        xlist.Add(x1 + (j * step));
                    }
                }
            }
        }

        /// <summary>
        /// Left of the left centre the bottom lies on the left circle and right of the right centre
        /// on the right circle, each with radius centre height minus tangent height; between the
        /// centres it is the tangent line itself.
        /// </summary>
        private double DetermineUpliftBottomPoint(SlidingDualCircle slidingCurve, double x)
        {
            GeometryPoint changingLeftCircle = slidingCurve.LeftCircle;
            GeometryPoint changingRightCircle = slidingCurve.RightCircle;
            if (x < changingLeftCircle.X)
            {
                return HelpFunctions.GetZatXOnCircle(x, changingLeftCircle.X, changingLeftCircle.Z, (changingLeftCircle.Z - slidingCurve.TangentLine));
            }
            else if (x > changingRightCircle.X)
            {
                return HelpFunctions.GetZatXOnCircle(x, changingRightCircle.X, changingRightCircle.Z, (changingRightCircle.Z - slidingCurve.TangentLine));
            }
            else
            {
                return slidingCurve.TangentLine;
            }
        }

        /// <summary>
        /// Type tests run in this order, so a curve matching SlidingCircle uses the single-circle
        /// formula. Any other curve type throws.
        /// </summary>
        private double DetermineZBottom(SlidingCurve slidingCurve, double x)
        {
            var circle = slidingCurve as SlidingCircle;
            if (circle != null)
            {
                return HelpFunctions.GetZatXOnCircle(x, circle.Center.X, circle.Center.Z, circle.Radius);
            }
            var dualCircle = slidingCurve as SlidingDualCircle;
            if (dualCircle != null)
            {
                return this.DetermineUpliftBottomPoint(dualCircle, x);   // from two nearby circles
            }
            if (slidingCurve is SlidingPlane)
            {
                return this.DetermineSpencerBottomPoint(x);  // from plane (spencer calculation)
            }
            throw new NotImplementedException("DetermineZBottom for " + slidingCurve.GetType());
        }

        /// <summary>
        /// Gives each slice, except the last, right edges from the next slice: top right height is
        /// recomputed from the surface line while the bottom right is copied from the neighbour's
        /// bottom left.
        /// </summary>
        private void FillRightSide(SlidingCurve slidingCurve)
        {
            int count = slidingCurve.Slices.Count - 1;
            for (int i = 0; i < count; i++)
            {
                slidingCurve.Slices[i].TopRightX = slidingCurve.Slices[i + 1].TopLeftX;
                // Recomputed rather than copied because at a vertical step in the surface the
                // right edge takes the first height while the neighbour's left edge takes the
                // last.
                slidingCurve.Slices[i].TopRightZ = this.DetermineZTopRight(slidingCurve.Slices[i].TopRightX);
                slidingCurve.Slices[i].BottomRightX = slidingCurve.Slices[i + 1].BottomLeftX;
                slidingCurve.Slices[i].BottomRightZ = slidingCurve.Slices[i + 1].BottomLeftZ;
            }
        }

        /// <summary>
        /// Adds a left-edge-only slice at x when x is within 0.001 of the range and no existing
        /// slice has its left edge within 0.001 of x. Right edges are filled later by
        /// FillRightSide.
        /// </summary>
        private void NextSlice(SlidingCurve slidingCurve, double x)
        {
            if (x > slidingCurve.LeftPoint.X - 0.001 && x < slidingCurve.RightPoint.X + 0.001)
            {
                bool myAlreadyExists = false;
                foreach (Slice existingSlice in slidingCurve.Slices)
                {
                    // Linear scan over all slices, since the list is unsorted while boundaries are
                    // being collected.
                    if (Math.Abs(x - existingSlice.TopLeftX) < 0.001)
                    {
                        myAlreadyExists = true;
                        break;
                    }
                }
                if (!myAlreadyExists)
                {
                    Slice slice = new Slice();
                    slice.TopLeftX = x;
                    slice.TopLeftZ = this.DetermineZTopLeft(x);
                    slice.BottomLeftX = x;
                    slice.BottomLeftZ = this.DetermineZBottom(slidingCurve, x);
 
                    slidingCurve.Slices.Add(slice);
                }
            }
        }
         
        /// <summary>
        /// Sorted insert into the x list: scans back from the end to find the insertion index, then
        /// skips x when either neighbour lies within 0.001.
        /// </summary>
        private void NextSlice(SlidingCurve slidingCurve, double x, IList<double> xs)
        {
             
            if (x > slidingCurve.LeftPoint.X - 0.001 && x < slidingCurve.RightPoint.X + 0.001)
            {
                int number = xs.Count;
                // Example: list 0, 5, 10 and x = 7: i moves from 3 to 2, neither 5 nor 10 is
                // within 0.001, so 7 is inserted at 2. For x = 5.0005 the neighbour 5 matches and
                // nothing is inserted.
                int i = number;
                while (i > 0 && xs[i - 1] > x)
                {
                    i--;
                }
                 
                if (i > 0 && Math.Abs(x - xs[i - 1]) < 0.001)
                {
                    return;
                }
                 
                if (i < number && Math.Abs(x - xs[i]) < 0.001)
                {
                    return;
                }
                 
                xs.Insert(i, x);
            }
        }
         
        /// <summary>
        /// Returns NaN when the surface has no height at x.
        /// </summary>
        private double DetermineZTopLeft(double xTopLeft)
        {
            var zTop = surfaceLine.GetAllZatXForOrderedLine(xTopLeft); // list should be ordered

            if (zTop.Count == 0) return double.NaN;
            // Both branches return the last height found, which differs from DetermineZTopRight at
            // an x where the surface has several heights.
            return zTop.Count == 1 ? zTop[0] : zTop[zTop.Count - 1];
        }

        /// <summary>
        /// Takes the first height found at x, so at a vertical surface step a slice's right top and
        /// the next slice's left top may differ.
        /// </summary>
        private double DetermineZTopRight(double xTopRight)
        {
            List<double> zTop = surfaceLine.GetAllZatXForOrderedLine(xTopRight); // list should be ordered

            if (zTop.Count == 0) return double.NaN;
            return zTop[0];
        }

        /// <summary>
        /// Layers are skipped when wholly left or right of the circle's span or wholly below the
        /// circle's lowest point.
        /// </summary>
        private void DetermineCircleIntersectionPointsWithLayers(SlidingCircle slidingCircle)
        {
            foreach (var layer in profile2D.Surfaces)
            {
                bool next = layer.GeometrySurface.OuterLoop.GetMaxX() < slidingCircle.LeftPoint.X;
                if (!next)
                    next = layer.GeometrySurface.OuterLoop.GetMinX() > slidingCircle.RightPoint.X;

                if (!next)
                    next = layer.GeometrySurface.OuterLoop.GetMaxZ() < (slidingCircle.Center.Z - slidingCircle.Radius);

                if (next) continue;

                var intersectionPoints = 
                        LineHelper.IntersectionPointsWithCircle(
                                slidingCircle.Center.X, 
                                slidingCircle.Center.Z,
                                slidingCircle.Radius, 
                                layer.GeometrySurface.OuterLoop.CalcPoints);

                for (int i = 0; i < intersectionPoints.Count; i++)
                {
                    // Keeps crossings strictly inside the span and above the circle's lowest
                    // point; the end points themselves are already edges.
                    if (intersectionPoints[i].X > slidingCircle.LeftPoint.X
                        && intersectionPoints[i].X < slidingCircle.RightPoint.X
                        && intersectionPoints[i].Z > (slidingCircle.Center.Z - slidingCircle.Radius))
                    {
                        this.NextSlice(slidingCircle, intersectionPoints[i].X);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the layer version, keeps only crossings below the centre height, i.e. on the
        /// lower arc that forms the slip surface.
        /// </summary>
        private void DetermineCircleIntersectionPoints(SlidingCircle slidingCircle, GeometryPointString line)
        {
            if (line != null)
            {
                IList<Point2D> intersectPoints = LineHelper.IntersectionPointsWithCircle(
                    slidingCircle.Center.X, slidingCircle.Center.Z, slidingCircle.Radius, line.CalcPoints);
                for (int i = 0; i < intersectPoints.Count; i++)
                {
                    if (intersectPoints[i].X > slidingCircle.LeftPoint.X
                        && intersectPoints[i].X < slidingCircle.RightPoint.X
                        && intersectPoints[i].Z < slidingCircle.Center.Z)
                    {
                        this.NextSlice(slidingCircle, intersectPoints[i].X);
                    }
                }
            }
        }
         
        /// <summary>
        /// Builds a polyline end of start line, begin of start line, begin of end line, end of end
        /// line. A shared begin or end point is not repeated, so two lines with the same begin
        /// point give three points.
        /// </summary>
        private List<Point2D> DeterminePointListFromLoad(GenericLoad load)
        {
            List<Point2D> returnPoints = new List<Point2D>
                                             {
                                                 load.DistributionDirectionLineAtStart.EndPoint,
                                                 load.DistributionDirectionLineAtStart.BeginPoint
                                             };
            if (!load.DistributionDirectionLineAtStart.BeginPoint.LocationEquals(load.DistributionDirectionLineAtEnd.BeginPoint))
            {
                returnPoints.Add(load.DistributionDirectionLineAtEnd.BeginPoint);
            }
            if (!load.DistributionDirectionLineAtStart.EndPoint.LocationEquals(load.DistributionDirectionLineAtEnd.EndPoint))
            {
                returnPoints.Add(load.DistributionDirectionLineAtEnd.EndPoint);
            }
             
            return returnPoints;
        }
         
        /// <summary>
        /// Crosses each qualifying load's spread polyline with the circle, keeping crossings below
        /// the centre and strictly between the end points.
        /// </summary>
        private void DetermineCircleIntersectionPointsWithDistributionLinesOfLoads(SlidingCircle slidingCircle)
        {
            foreach (GenericLoad load in this.Loads)
            {
                if (load.DistributionAngle > 0.0)
                {
                    List<Point2D> distributionPoints = this.DeterminePointListFromLoad(load);
                    IList<Point2D> intersectPoints = LineHelper.IntersectionPointsWithCircle(
                        slidingCircle.Center.X, slidingCircle.Center.Z, slidingCircle.Radius, distributionPoints);
                    for (int i = 0; i < intersectPoints.Count; i++)
                    {
                        if (intersectPoints[i].X > slidingCircle.LeftPoint.X
                            && intersectPoints[i].X < slidingCircle.RightPoint.X
                            && intersectPoints[i].Z < slidingCircle.Center.Z)
                        {
                            this.NextSlice(slidingCircle, intersectPoints[i].X);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets LeftPoint from the left circle and RightPoint from the right circle. Fails when no
        /// left crossing exists, when the surface crosses the tangent segment between the centres,
        /// or when no right crossing exists.
        /// </summary>
        private bool DetermineSurfacePointsDualCircle(SlidingDualCircle upliftVanSlidingCurve)
        {
            double minimumXDistance = double.MaxValue;
            Point2D currentLeftPoint = new Point2D();
            Point2D currentRightPoint = new Point2D();

            List<Point2D> leftPoints = this.DetermineLeftPoints(upliftVanSlidingCurve);
            // minimumXDistance and currentLeftPoint are passed by value; the chosen point reaches
            // the curve only through the assignment inside the called method.
            bool foundIntersectionWithLeftPoint = DetermineIntersectionLeftPoint(upliftVanSlidingCurve, leftPoints, minimumXDistance, currentLeftPoint);

            if (!foundIntersectionWithLeftPoint)
            {
                return false;
            }

            minimumXDistance = double.MaxValue;
            bool foundIntersectionWithRightPoint = false;

            // A surface crossing the horizontal part of the slip surface makes this method return
            // false, so CreateUpliftVanSlices builds no slices.
            if (!IsHorizontalIntersectionPointFound(upliftVanSlidingCurve))
            {
                double xMid = upliftVanSlidingCurve.RightCircle.X;
                double zMid = upliftVanSlidingCurve.RightCircle.Z;
                double radius = upliftVanSlidingCurve.RightRadius;
                List<Point2D> rightPoints = this.DetermineRightPoints(xMid, radius, zMid);
                foundIntersectionWithRightPoint = DetermineIntersectionRightPoint(upliftVanSlidingCurve, rightPoints, minimumXDistance, currentRightPoint);
            }

            return foundIntersectionWithRightPoint;
        }

        /// <summary>
        /// Tests surface segments that overlap the x range between the two centres; segments ending
        /// left of the left centre are skipped and the scan stops at the first segment starting
        /// right of the right centre.
        /// </summary>
        private bool IsHorizontalIntersectionPointFound(SlidingDualCircle upliftVanSlidingCurve)
        {
            bool intersectionFound = false;
            int number = surfaceLine.CalcPoints.Count - 1;

            int j = 0;
            while (!intersectionFound && (j < number))
            {
                if (surfaceLine.CalcPoints[j + 1].X < upliftVanSlidingCurve.LeftCircle.X)
                {
                    j++;
                    continue;
                }

                if (surfaceLine.CalcPoints[j].X > upliftVanSlidingCurve.RightCircle.X)
                {
                    break;
                }

                intersectionFound = IsHorizontalPointFound(upliftVanSlidingCurve, j);
                j++;
            }

            return intersectionFound;
        }

        /// <summary>
        /// Segment intersection test between surface segment j and the tangent segment from the
        /// left centre's x to the right centre's x. Both segment parameters must lie in [0, 1]; a
        /// horizontal surface segment or coinciding centre x gives a zero denominator and no
        /// crossing.
        /// </summary>
        private bool IsHorizontalPointFound(SlidingDualCircle upliftVanSlidingCurve, int pointIndex)
        {
            bool tangentPointXXFound = false;
            double dx = surfaceLine.CalcPoints[pointIndex + 1].X - surfaceLine.CalcPoints[pointIndex].X;
            double circleX = upliftVanSlidingCurve.RightCircle.X - upliftVanSlidingCurve.LeftCircle.X;
            double dz = surfaceLine.CalcPoints[pointIndex + 1].Z - surfaceLine.CalcPoints[pointIndex].Z;
            double h = surfaceLine.CalcPoints[pointIndex].Z - upliftVanSlidingCurve.TangentLine;
            // The sign factor lets both parameters be compared against a positive denominator
            // instead of dividing.
            double sqrtPart = (-dz * circleX);
            double sign = ((-dz * circleX) > 0) ? 1 : -1;
            double denominator = Math.Abs(sqrtPart);

            if (denominator > 0)
            {
                double nominator1 = circleX * h * sign;
                // nominator1 / denominator is the position along the surface segment where it
                // reaches tangent height.
                if (nominator1 >= 0 && nominator1 <= denominator)
                {
                    double nominator2 = dx * h * sign - dz * (surfaceLine.CalcPoints[pointIndex].X - upliftVanSlidingCurve.LeftCircle.X) * sign;
                    // Example: segment (2, 5) to (4, 1), centres at x 0 and 10, tangent at 3:
                    // denominator 40, nominator1 20 (half way) and nominator2 12 (0.3 along), both
                    // crossing at x = 3.
                    if (nominator2 >= 0 && nominator2 <= denominator)
                    {
                        tangentPointXXFound = true;
                    }
                }
            }

            return tangentPointXXFound;
        }

        /// <summary>
        /// Picks the crossing right of the right centre that is nearest in x. Returns true when any
        /// crossing lies right of the centre; with none, RightPoint is still overwritten with the
        /// passed default point.
        /// </summary>
        private static bool DetermineIntersectionRightPoint(SlidingDualCircle upliftVanSlidingCurve, List<Point2D> rightPoints, double minimumXDistance, Point2D currentRightPoint)
        {
            bool result = false;
            int number = rightPoints.Count;
            for (int i = 0; i < number; i++)
            {
                Point2D intersectPoint = rightPoints[i];
                if (intersectPoint.X > upliftVanSlidingCurve.RightCircle.X)
                {
                    if (Math.Abs(intersectPoint.X - upliftVanSlidingCurve.RightCircle.X) < minimumXDistance)
                    {
                        currentRightPoint = intersectPoint;
                        minimumXDistance = Math.Abs(intersectPoint.X - upliftVanSlidingCurve.RightCircle.X);
                    }
                    result = true;
                }
            }

            upliftVanSlidingCurve.RightPoint = currentRightPoint;
            return result;

        }

        /// <summary>
        /// Collects right circle crossings with surface segments that overlap the circle's x and z
        /// extent. The break assumes the surface points run left to right.
        /// </summary>
        private List<Point2D> DetermineRightPoints(double xMid, double radius, double zMid)
        {
            List<Point2D> rightPoints = new List<Point2D>();
            int number = surfaceLine.CalcPoints.Count - 1;
            for (int i = 0; i < number; i++)
            {
                double x2 = surfaceLine.CalcPoints[i + 1].X;
                if (x2 < (xMid - radius))
                {
                    continue;
                }

                double z2 = surfaceLine.CalcPoints[i + 1].Z;
                double x1 = surfaceLine.CalcPoints[i].X;
                if (x1 > (xMid + radius))
                {
                    break;
                }

                double z1 = surfaceLine.CalcPoints[i].Z;
                // Skips segments wholly above or below the circle before calling the intersection
                // routine.
                if (Math.Max(z1, z2) >= (zMid - radius)
                    && Math.Min(z1, z2) <= (zMid + radius))
                {
                    rightPoints.AddRange(Routines2D.IntersectCircleline(xMid, zMid, radius, x1, x2, z1, z2));
                }
            }
            return rightPoints;
        }

        /// <summary>
        /// Picks the crossing left of the left centre, no higher than the centre plus 0.001, that
        /// is nearest in x. With none, LeftPoint is still overwritten with the passed default
        /// point.
        /// </summary>
        private static bool DetermineIntersectionLeftPoint(SlidingDualCircle upliftVanSlidingCurve, List<Point2D> leftPoints, double minimumXDistance, Point2D currentLeftPoint)
        {
            bool result = false;
            int number = leftPoints.Count;
            for (int i = 0; i < number; i++)
            {
                Point2D intersectPoint = leftPoints[i];
                // Example: centre x 10 with valid crossings at x 2 then 6: 2 is taken first at
                // distance 8, then 6 replaces it at distance 4.
                if (intersectPoint.X < upliftVanSlidingCurve.LeftCircle.X
                    && Math.Abs(intersectPoint.X - upliftVanSlidingCurve.LeftCircle.X) < minimumXDistance
                    && intersectPoint.Z <= upliftVanSlidingCurve.LeftCircle.Z + 0.001)
                {
                    currentLeftPoint = intersectPoint;
                    minimumXDistance = Math.Abs(intersectPoint.X - upliftVanSlidingCurve.LeftCircle.X);
                    result = true;
                }
            }

            upliftVanSlidingCurve.LeftPoint = currentLeftPoint;
            return result;
        }

        /// <summary>
        /// Same bounding box filter as DetermineRightPoints, applied to the left circle with its
        /// stored LeftRadius.
        /// </summary>
        private List<Point2D> DetermineLeftPoints(SlidingDualCircle upliftVanSlidingCurve)
        {
            List<Point2D> leftPoints = new List<Point2D>();
            double xMid = upliftVanSlidingCurve.LeftCircle.X;
            double zMid = upliftVanSlidingCurve.LeftCircle.Z;
            double radius = upliftVanSlidingCurve.LeftRadius;
            int number = surfaceLine.CalcPoints.Count - 1;
            for (int i = 0; i < number; i++)
            {
                double x2 = surfaceLine.CalcPoints[i + 1].X;
                if (x2 < (xMid - radius))
                {
                    continue;
                }

                double z2 = surfaceLine.CalcPoints[i + 1].Z;
                double x1 = surfaceLine.CalcPoints[i].X;
                if (x1 > (xMid + radius))
                {
                    break;
                }

                double z1 = surfaceLine.CalcPoints[i].Z;
                if (Math.Max(z1, z2) >= (zMid - radius)
                    && Math.Min(z1, z2) <= (zMid + radius))
                {
                    leftPoints.AddRange(Routines2D.IntersectCircleline(xMid, zMid, radius, x1, x2, z1, z2));
                }
            }
            return leftPoints;
        }

        /// <summary>
        /// Finds where the circle meets the extended surface and sets LeftPoint and RightPoint.
        /// Exactly two crossings are used directly; more than two go through
        /// HandleIntersectionsMoreThanTwo; fewer than two give false.
        /// </summary>
        private bool DetermineSurfacePoints(SlidingCircle slidingCircle)
        {
            List<Point2D> intersectionPoints = LineHelper.ExtendedSurfaceIntersectionPointsWithCircle(
                slidingCircle.Center.X, slidingCircle.Center.Z, slidingCircle.Radius, surfaceLine.CalcPoints);

            // HandleIntersectionsMoreThanTwo pairs neighbours in this sorted order.
            intersectionPoints.Sort();

            if (intersectionPoints.Count == 2)
            {
                slidingCircle.LeftPoint = new Point2D { X = intersectionPoints[0].X, Z = intersectionPoints[0].Z };
                slidingCircle.RightPoint = new Point2D { X = intersectionPoints[1].X, Z = intersectionPoints[1].Z };
                return true;
            }

            if (intersectionPoints.Count > 1)
            {
                return this.HandleIntersectionsMoreThanTwo(slidingCircle, intersectionPoints);
            }

            return false;
        }

        /// <summary>
        /// Compares neighbouring left edges in the sorted list and adds equally spaced edges inside
        /// any wider gap. The count is captured first because new slices are appended, which keeps
        /// the original indices valid for the loop.
        /// </summary>
        private void DivideLargeSlicesInSmaller(SlidingCurve slidingCurve)
        {
            if (this.MaximumSliceWidth > 0.0)
            {
                int number = slidingCurve.Slices.Count;
                for (int i = 0; i <= number - 2; i++)
                {
                    double width = slidingCurve.Slices[i + 1].TopLeftX - slidingCurve.Slices[i].TopLeftX;
                    if (width > this.MaximumSliceWidth)
                    {
                        // Example: width 6 with maximum 3 gives 2 divisions and step 2, adding
                        // edges at +2 and +4 so three slices of 2 result.
                        int division = Convert.ToInt32(Math.Floor(width / this.MaximumSliceWidth));
                        double step = width / (division + 1);
                        for (int j = 1; j <= division; j++)
                        {
                            NextSlice(slidingCurve, slidingCurve.Slices[i].TopLeftX + (j * step));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies both centres and derives radii from the tangent line, so the circles used for
        /// boundary crossings always touch it.
        /// </summary>
        private void DetermineCircleData(SlidingDualCircle slidingCircle, ref DualCircleData dualCircleData)
        {
            dualCircleData.XMidLeft = slidingCircle.LeftCircle.X;
            dualCircleData.ZMidLeft = slidingCircle.LeftCircle.Z;
            dualCircleData.RadLeft = slidingCircle.LeftCircle.Z - slidingCircle.TangentLine;
            dualCircleData.XMidRight = slidingCircle.RightCircle.X;
            dualCircleData.ZMidRight = slidingCircle.RightCircle.Z;
            dualCircleData.RadRight = slidingCircle.RightCircle.Z - slidingCircle.TangentLine;
        }

        /// <summary>
        /// Skips a line wholly right of the right circle, wholly left of the left circle or wholly
        /// below the tangent line; otherwise tests each segment of the open polyline against the
        /// left arc, the tangent segment and the right arc.
        /// </summary>
        private void AddSliceAtIntersection(SlidingDualCircle slidingCircle, GeometryPointString geometryPointString, DualCircleData dualCircleData, IList<double> xs)
        {
            if (geometryPointString.GetMinX() > (dualCircleData.XMidRight + dualCircleData.RadRight) ||
                geometryPointString.GetMaxX() < (dualCircleData.XMidLeft - dualCircleData.RadLeft) ||
                geometryPointString.GetMaxZ() < slidingCircle.TangentLine)
            {
                return;
            }

            int numberOfPoints = geometryPointString.CalcPoints.Count;
            // Starts at 1 because each step uses the segment from point j - 1 to j; unlike
            // FindGeometryIntersections there is no closing edge.
            for (int j = 1; j < numberOfPoints; j++)
            {
                var circleMidPoint = new Point2D(dualCircleData.XMidLeft, dualCircleData.ZMidLeft);

                AddIntersectionWithCircleLeft(slidingCircle, geometryPointString, dualCircleData.RadLeft, xs, circleMidPoint, j);

                // Tangent crossings are added without further x filter; NextSlice still drops
                // those outside the end points.
                AddIntersectionWithStraightLine(slidingCircle, geometryPointString, dualCircleData, xs, j);

                circleMidPoint.X = dualCircleData.XMidRight;
                circleMidPoint.Z = dualCircleData.ZMidRight;
                AddIntersectionWithCircleRight(slidingCircle, geometryPointString, dualCircleData.RadRight, xs, circleMidPoint, j);
            }
        }

        /// <summary>
        /// Keeps crossings right of the right centre and no higher than its centre plus 0.001, i.e.
        /// on the lower right arc.
        /// </summary>
        private void AddIntersectionWithCircleRight(SlidingDualCircle slidingCircle, GeometryPointString geometryPointString, double radius, IList<double> xs, Point2D circlePoint, int j)
        {
            int n1;
            Point2D resPoint1;
            Point2D resPoint2;
            HelpFunctions.IntersectCircleWithLine(
                                circlePoint, 
                                radius, 
                                geometryPointString.CalcPoints[j - 1], 
                                geometryPointString.CalcPoints[j], 
                                out n1, 
                                out resPoint1, 
                                out resPoint2);

            if (n1 > 0 && resPoint1.X > circlePoint.X && resPoint1.Z <= (circlePoint.Z + 0.001))
            {
                NextSlice(slidingCircle, resPoint1.X, xs);
            }

            if (n1 > 1 && resPoint2.X > circlePoint.X && resPoint2.Z <= (circlePoint.Z + 0.001))
            {
                NextSlice(slidingCircle, resPoint2.X, xs);
            }
        }

        /// <summary>
        /// Keeps crossings left of the left centre and no higher than its centre plus 0.001, i.e.
        /// on the lower left arc.
        /// </summary>
        private void AddIntersectionWithCircleLeft(SlidingDualCircle slidingCircle, GeometryPointString geometryPointString, double radius, IList<double> xs, Point2D circlePoint, int j)
        {
            int n1;
            Point2D resPoint1;
            Point2D resPoint2;
            HelpFunctions.IntersectCircleWithLine(
                                circlePoint, 
                                radius, 
                                geometryPointString.CalcPoints[j - 1], 
                                geometryPointString.CalcPoints[j], 
                                out n1, 
                                out resPoint1, 
                                out resPoint2);

            if (n1 > 0 && resPoint1.X < circlePoint.X && resPoint1.Z <= (circlePoint.Z + 0.001))
            {
                NextSlice(slidingCircle, resPoint1.X, xs);
            }

            if (n1 > 1 && resPoint2.X < circlePoint.X && resPoint2.Z <= (circlePoint.Z + 0.001))
            {
                NextSlice(slidingCircle, resPoint2.X, xs);
            }
        }

        /// <summary>
        /// Adds the x where the segment meets the tangent segment between the centres, when
        /// HelpFunctions.IntersectLines reports a crossing.
        /// </summary>
        private void AddIntersectionWithStraightLine(SlidingDualCircle slidingCircle, GeometryPointString geometryPointString, DualCircleData dualCircleData, IList<double> xs, int j)
        {
            var tanP1 = new Point2D(dualCircleData.XMidLeft, slidingCircle.TangentLine);
            var tanP2 = new Point2D(dualCircleData.XMidRight, slidingCircle.TangentLine);
            double xres;
            if (HelpFunctions.IntersectLines(geometryPointString.CalcPoints[j - 1], geometryPointString.CalcPoints[j], tanP1, tanP2, out xres))
            {
                NextSlice(slidingCircle, xres, xs);
            }
        }
         
        /// <summary>
        /// Converts the load's spread lines into a point string so the general line crossing code
        /// can be reused.
        /// </summary>
        private void AddSliceAtIntersectionForLoad(SlidingDualCircle slidingCircle, GenericLoad load, DualCircleData dualCircleData, IList<double> xs)
        {
            GeometryPointString myGeometryPointString = this.DetermineIntersectionLinesFromLoadAsGeometryPointString(load);
            this.AddSliceAtIntersection(slidingCircle, myGeometryPointString, dualCircleData, xs);
        }
         
        /// <summary>
        /// Builds a new point string from the load polyline, one GeometryPoint per point in the
        /// same order.
        /// </summary>
        private GeometryPointString DetermineIntersectionLinesFromLoadAsGeometryPointString(GenericLoad load)
        {
            List<Point2D> loadPoints = this.DeterminePointListFromLoad(load);
            GeometryPointString pointString = new GeometryPointString();
            foreach (Point2D loadpoint in loadPoints)
            {
                pointString.Points.Add(new GeometryPoint(loadpoint.X, loadpoint.Z));
            }
             
            // The crossing routines read CalcPoints rather than Points, so SyncCalcPoints is
            // called after Points is filled.
            pointString.SyncCalcPoints();
            return pointString;
        }

        /// <summary>
        /// Centres and derived radii of both Uplift-Van circles, filled once by DetermineCircleData
        /// and passed to the crossing steps.
        /// </summary>
        private struct DualCircleData
        {
            public double XMidLeft;
            public double XMidRight;
            public double ZMidLeft;
            public double ZMidRight;
            public double RadLeft;
            public double RadRight;
        }
    }
}
