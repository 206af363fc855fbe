using System;
using System.Collections.Generic;

using Quarovan.MacroStability.Data;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
	/// <summary>
	/// Creates slices for a view on a <see cref="SoilProfile2D"/>.
	/// </summary>
	public class SlicesCreator
	{
		private List<Point2D> changingPoints = new List<Point2D>();
		private List<GenericLoad> loads = new List<GenericLoad>();

		private SoilProfile2D profile2D;
		private GeometryPointString spencerPlane;

		private double maximumSliceWidth;

		private GeometryPointString surfaceLine;
		private Waternet waternet;
		private YieldStressField yieldStressField;

		public GeometryPointString SpencerPlane
		{
			get => spencerPlane;
			set => spencerPlane = value;
		}

		public double MaximumSliceWidth
		{
			get => maximumSliceWidth;
			set => maximumSliceWidth = value;
		}

		/// <summary>
		/// List of loads to be incorporated into the calculation by the slice generation mechanism.
		/// </summary>
		public List<GenericLoad> Loads
		{
			get { return loads; }
			set { loads = value; }
		}

		/// <summary>
		/// Gets the changing points.
		/// </summary>
		public List<Point2D> ChangingPoints
		{
			get { return changingPoints; }
		}

		/// <summary>
		/// Sets the soil profile.
		/// </summary>
		/// <param name="profile">The profile.</param>
		public void SetSoilProfile2D(SoilProfile2D profile)
		{
			profile2D = profile;
			foreach (SoilLayer2D soilLayer in profile2D.Surfaces)
			{
				((GeometryPointString) soilLayer.GeometrySurface.OuterLoop)
					.Freeze(); // we assume the outer boundary of a surface to be fixed. We should NOT freeze inner boundaries because we want to be able to add dike soils internally
			}
		}

		/// <summary>
		/// Sets the waternet.
		/// </summary>
		/// <param name="waternetExt">The waternet.</param>
		public void SetWaternet(Waternet waternetExt)
		{
			waternet = waternetExt;
			foreach (WaternetLine line in waternet.WaternetLineList)
			{
				line.Freeze(); // Lock all member children elements to prevent member changes afterwards
			}

			if (waternet.PhreaticLine != null)
			{
				waternet.PhreaticLine.Freeze(); // Lock all member children elements to prevent member changes afterwards
			}
		}

		/// <summary>
		/// Sets the yield stress field.
		/// </summary>
		/// <param name="myYieldStressField">My yield stress field.</param>
		public void SetYieldStressField(YieldStressField myYieldStressField)
		{
			yieldStressField = myYieldStressField;
			foreach (YieldStressLine line in yieldStressField.YieldStressLines)
			{
				line.Freeze(); // Lock all member children elements to prevent member changes afterwards
			}
		}

		/// <summary>
		/// Sets the surface line.
		/// </summary>
		/// <param name="line">The line.</param>
		public void SetSurfaceLine(GeometryPointString line)
		{
			surfaceLine = line;
			surfaceLine.Freeze(); // Lock all member children elements to prevent member changes afterwards
		}

        private static double Distance(double x1, double z1, double x2, double z2) => Math.Sqrt((x1 - x2) * (x1 - x2) + (z1 - z2) * (z1 - z2));
        /// <summary>
        /// Determines the spencer bottom point.
        /// </summary>
        /// <param name="xCoor">The x coor.</param>
        /// <returns>The z coordinate of the plane at the given x.
        /// </returns>
        private double DetermineSpencerBottomPoint(double xCoor)
		{
			var indexPlanePoint = 0;
			// If no segment spans xCoor, this default is returned unchanged.
			var lBottomPointXAssumed = -999.99;

            bool continueSearch;
			do
			{
				indexPlanePoint += 1;
                // The search stops at the first segment whose x-range contains xCoor, so the
                // plane's points must be in ascending x order.
                continueSearch = xCoor >= spencerPlane.CalcPoints[indexPlanePoint - 1].X &&
                xCoor <= spencerPlane.CalcPoints[indexPlanePoint].X;
                if (continueSearch)
                {
					lBottomPointXAssumed = HelpFunctions.LinInpolY(spencerPlane.CalcPoints[indexPlanePoint - 1].X,
						spencerPlane.CalcPoints[indexPlanePoint - 1].Z, spencerPlane.CalcPoints[indexPlanePoint].X,
						spencerPlane.CalcPoints[indexPlanePoint].Z, xCoor);
				}
			} while (!continueSearch && indexPlanePoint != spencerPlane.CalcPoints.Count - 1);

			return lBottomPointXAssumed;
		}

		/// <summary>
		/// Aboves the line.
		/// </summary>
		/// <param name="plane">The plane.</param>
		/// <param name="point">The point.</param>
		private static bool AboveLine(GeometryPointString plane, Point2D point)
		{
			var zAtX = plane.GetAllZatXForSurface(point.X, 0.001);
			if (zAtX.Count > 0)
			{
                int numberOfZLocations = zAtX.Count;
                for (int zLocationIndex = 0; zLocationIndex < numberOfZLocations; zLocationIndex++)
                {
                    if (zAtX[zLocationIndex] <= point.Z)
                    {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the plane intersection points with layer.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		private void AddPlaneIntersectionPointsWithLayer(SlidingCurve slidingCurve)
		{
			int numberOfSurfaces = profile2D.Surfaces.Count;
			for (int surfaceIndex = 0; surfaceIndex < numberOfSurfaces; surfaceIndex++)
			{
				var intersectionPoints =
					spencerPlane.IntersectionXzPointsWithGeometryString(profile2D
						.Surfaces[surfaceIndex].GeometrySurface.OuterLoop);

				int numberOfIntersectionPoints = intersectionPoints.Count;
				for (int planeIntersectionIndex = 0; planeIntersectionIndex < numberOfIntersectionPoints; planeIntersectionIndex++)
				{
					NextSlice(slidingCurve, intersectionPoints[planeIntersectionIndex].X);
				}
			}
		}


		/// <summary>
		/// Adds the plane intersection points.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		/// <param name="line">The line.</param>
		private void AddPlaneIntersectionPoints(SlidingCurve slidingCurve, GeometryPointString line)
		{
			if (line != null)
			{
				var intersectionPoints = spencerPlane.IntersectionXzPointsWithGeometryString(line);
				for (int intersectionIndex = 0; intersectionIndex < intersectionPoints.Count; intersectionIndex++)
				{
					NextSlice(slidingCurve, intersectionPoints[intersectionIndex].X);
				}
			}
		}

		/// <summary>
		/// Adds the plane intersection points with geometry point string.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		/// <param name="geometryPointString">The geometry point string.</param>
		private void AddPlaneIntersectionPointsWithGeometryPointString(SlidingCurve slidingCurve,
			GeometryPointString geometryPointString)
		{
			var intersectionPoints = spencerPlane.IntersectionXzPointsWithGeometryString(geometryPointString);
			int numberOfIntersectionPoints = intersectionPoints.Count;
			for (int intersectionIndex = 0; intersectionIndex < numberOfIntersectionPoints; intersectionIndex++)
			{
				NextSlice(slidingCurve, intersectionPoints[intersectionIndex].X);
			}
		}

		/// <summary>
		/// Adds the plane intersection points with distribution lines of loads.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		private void AddPlaneIntersectionPointsWithDistributionLinesOfLoads(SlidingCurve slidingCurve)
		{
			foreach (GenericLoad load in loads)
			{
				// Only loads that spread at an angle have distribution lines to intersect.
				if (load.DistributionAngle > 0)
				{
					var geometryPointString = DetermineIntersectionLinesFromLoadAsGeometryPointString(load);
					AddPlaneIntersectionPointsWithGeometryPointString(slidingCurve, geometryPointString);
				}
			}
		}

		/// <summary>
		/// Creates the spencer slices.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		public void CreateSpencerSlices(SlidingCurve slidingCurve)
		{
			slidingCurve.Slices.Clear();
			// The plane's first and last points are the curve's end points, so its points must be
			// ordered by increasing x.
			slidingCurve.LeftPoint = spencerPlane.CalcPoints[0];
			slidingCurve.RightPoint = spencerPlane.CalcPoints[spencerPlane.CalcPoints.Count - 1];

            //Get all points of spencer plane
            for (int planeCalculationPointIndex = 0; planeCalculationPointIndex < spencerPlane.CalcPoints.Count; planeCalculationPointIndex++)
            {
                NextSlice(slidingCurve, spencerPlane.CalcPoints[planeCalculationPointIndex].X);
            }

            for (int changingPointIndex = 0; changingPointIndex < changingPoints.Count; changingPointIndex++)
			{
				if (changingPoints[changingPointIndex].X > slidingCurve.LeftPoint.X &&
					changingPoints[changingPointIndex].X < slidingCurve.RightPoint.X && 
					AboveLine(spencerPlane, changingPoints[changingPointIndex])) // only add points higher than the plane
				{
					// determine vert slices based on soilprofile
					NextSlice(slidingCurve, changingPoints[changingPointIndex].X);
				}
			}

			AddPlaneIntersectionPointsWithLayer(slidingCurve);

			if (yieldStressField != null)
			{
				foreach (YieldStressLine yieldStressLine in yieldStressField.YieldStressLines)
				{
					AddPlaneIntersectionPoints(slidingCurve, yieldStressLine);
				}
			}

			if (waternet.PhreaticLine != null)
			{
				AddPlaneIntersectionPoints(slidingCurve, waternet.PhreaticLine);
			}

			foreach (WaternetLine waternetLine in waternet.WaternetLineList)
			{
				AddPlaneIntersectionPoints(slidingCurve, waternetLine);
			}

			if (loads.Count > 0)
			{
				AddPlaneIntersectionPointsWithDistributionLinesOfLoads(slidingCurve);
			}

			// The slices are added in the order the sources are visited, so they must be sorted
			// before widths are measured. DivideLargeSlicesInSmaller appends new slices at the
			// end, so a second sort is needed before FillRightSide pairs neighbours.
			slidingCurve.Slices.Sort();
			DivideLargeSlicesInSmaller(slidingCurve);
			slidingCurve.Slices.Sort();
			FillRightSide(slidingCurve);
			// FillRightSide leaves the last slice without a right edge, so that slice is only a
			// closing boundary and is dropped here. The slice count is one less than the number of
			// boundaries.
			slidingCurve.Slices.RemoveAt(slidingCurve.Slices.Count - 1);
		}

		/// <summary>
		/// Creates the bishop slices.
		/// </summary>
		/// <param name="slidingCircle">The sliding circle.</param>
		public void CreateBishopSlices(SlidingCircle slidingCircle)
		{
			if (DetermineSurfacePoints(slidingCircle))
			{
				slidingCircle.Slices.Clear();

                NextSlice(slidingCircle, slidingCircle.LeftPoint.X);
				NextSlice(slidingCircle, slidingCircle.RightPoint.X);
				// The centre x becomes a boundary so that no slice spans the lowest point of the
				// arc.
				NextSlice(slidingCircle, slidingCircle.CircleCenterX);

				var lRad = slidingCircle.Radius;

				// add changing points from soil layers at a certain distance from the center
				int numberOfChangingPoints = changingPoints.Count;
				for (int changingPointIndex = 0; changingPointIndex < numberOfChangingPoints; changingPointIndex++)
				{
					// Changing points count only strictly between the end points, and only inside
					// the circle with 0.001 tolerance, meaning on or above the sliding surface.
					if (changingPoints[changingPointIndex].X > slidingCircle.LeftPoint.X && 
						changingPoints[changingPointIndex].X < slidingCircle.RightPoint.X &&
						Distance(changingPoints[changingPointIndex].X, changingPoints[changingPointIndex].Z, slidingCircle.Center.X, slidingCircle.Center.Z) <= lRad + 0.001)
					{
						// determine vert slices based on soilprofile
						NextSlice(slidingCircle, changingPoints[changingPointIndex].X);
					}
				}

				DetermineCircleIntersectionPointsWithLayers(slidingCircle);

				if (yieldStressField != null)
				{
					foreach (YieldStressLine yieldStressLine in yieldStressField.YieldStressLines)
					{
						DetermineCircleIntersectionPoints(slidingCircle, yieldStressLine);
					}
				}

				if (waternet.PhreaticLine != null)
				{
					DetermineCircleIntersectionPoints(slidingCircle, waternet.PhreaticLine);
				}

				foreach (WaternetLine waternetLine in waternet.WaternetLineList)
				{
					DetermineCircleIntersectionPoints(slidingCircle, waternetLine);
				}

				if (loads.Count > 0)
				{
					DetermineCircleIntersectionPointsWithDistributionLinesOfLoads(slidingCircle);
				}

				slidingCircle.Slices.Sort();
				DivideLargeSlicesInSmaller(slidingCircle);
				slidingCircle.Slices.Sort();
				FillRightSide(slidingCircle);
				if (slidingCircle.Slices.Count > 0)
				{
					slidingCircle.Slices.RemoveAt(slidingCircle.Slices.Count - 1);
				}
			}
		}

		public void CreateUpliftVanSlices(SlidingDualCircle slidingCircle)
		{
			if (DetermineSurfacePoints(slidingCircle))
			{
				var xs = new List<double>();
				//a single sliding curve can consists of many slices
				if (slidingCircle.Slices.Count != 0)
				{
					slidingCircle.Slices.Clear();
				}
				
				NextSlice(slidingCircle, slidingCircle.LeftPoint.X, xs);
				NextSlice(slidingCircle, slidingCircle.RightPoint.X, xs);
				NextSlice(slidingCircle, slidingCircle.ActiveCircle.X, xs);
				NextSlice(slidingCircle, slidingCircle.PassiveCircle.X, xs);

				// Both radii are centre height minus the tangent line, so each circle touches that
				// line at its lowest point.
				var lRadLeft = slidingCircle.ActiveCircle.Z - slidingCircle.TangentLine;
				var lRadRight = slidingCircle.PassiveCircle.Z - slidingCircle.TangentLine;
				// add changing points from soil layers at a certain distance from the center

				for (var i = 1; i < changingPoints.Count; i++)
				{
					if (changingPoints[i - 1].X > slidingCircle.LeftPoint.X &&
						changingPoints[i - 1].X < slidingCircle.RightPoint.X)
					{
						if (Distance(changingPoints[i - 1].X, changingPoints[i - 1].Z, slidingCircle.ActiveCircle.X,
								slidingCircle.ActiveCircle.Z) <= lRadLeft + 0.001)
						{
							// determine vert slices based on soilprofile
							NextSlice(slidingCircle, changingPoints[i - 1].X, xs);
						}
						else if (
							Distance(changingPoints[i - 1].X, changingPoints[i - 1].Z, slidingCircle.PassiveCircle.X,
								slidingCircle.PassiveCircle.Z) <= lRadRight + 0.001)
						{
							NextSlice(slidingCircle, changingPoints[i - 1].X, xs);
						}
						else if (changingPoints[i - 1].Z > slidingCircle.TangentLine &&
						         changingPoints[i - 1].X > Math.Min(slidingCircle.PassiveCircle.X, slidingCircle.ActiveCircle.X) &&
						         changingPoints[i - 1].X < Math.Max(slidingCircle.PassiveCircle.X, slidingCircle.ActiveCircle.X))
						{
							NextSlice(slidingCircle, changingPoints[i - 1].X, xs);
						}
					}
				}

				DetermineCircleData(slidingCircle, out var xmid, out var zmid, out var rad, true);
				DetermineCircleData(slidingCircle, out var xmidR, out var zmidR, out var radR, false);

				foreach (var surface in profile2D.Surfaces)
				{
					//grid around the maximum extents
					var isOutsideCriteria = surface.GeometrySurface.OuterLoop.GetMinX() > xmidR + radR;
					isOutsideCriteria = isOutsideCriteria || surface.GeometrySurface.OuterLoop.GetMaxX() < xmid - rad;
					isOutsideCriteria = isOutsideCriteria || surface.GeometrySurface.OuterLoop.GetMaxZ() < slidingCircle.TangentLine;

					if (!isOutsideCriteria)
					{
						var pl = surface.GeometrySurface.OuterLoop.CalcPoints;
						int iO;
						int iOMax = pl.Count;
						for (iO = 0; iO < iOMax; iO++)
						{
							// Wrapping the index to the last point closes the outer loop, so the
							// segment from the last point back to the first is also tested.
							var iE = iO == 0 ? pl.Count - 1 : iO - 1; //equivalent to iE = (i - 1 < 0) ? iE = pl.Count - 1 : iE = i - 1;
							var xLeft = pl[iE].X;
							var zLeft = pl[iE].Z;
							var xRight = pl[iO].X;
							var zRight = pl[iO].Z;

							int iIntersectCount;
							double xT0, zT0, xT1, zT1;
							HelpFunctions.IntersectCircleWithLine(xmid, zmid, rad, xLeft,
								xRight, zLeft, zRight, out iIntersectCount, out xT0, out zT0, out xT1, out zT1);
							if (iIntersectCount > 0)
							{
								//exclude cases where the intersection is beyond the center
								if (xT0 < xmid)
								{
									NextSlice(slidingCircle, xT0, xs);
								}
							}

							if (iIntersectCount > 1)
							{
								if (xT1 < xmid)
								{
									NextSlice(slidingCircle, xT1, xs);
								}
							}

							//intersect with the tangent line
							double tangentX, tangentZ;
							// The segment is intersected with the horizontal tangent line between
							// the two centres, where the surface is flat.
							if (HelpFunctions.IntersectLines(xLeft, zLeft, xRight, zRight, xmid, slidingCircle.TangentLine,
								xmidR, slidingCircle.TangentLine, out tangentX, out tangentZ))
							{
								NextSlice(slidingCircle, tangentX, xs);
							}

							// also intersect with right circle
							HelpFunctions.IntersectCircleWithLine(xmidR, zmidR, radR, xLeft,
								xRight, zLeft, zRight, out iIntersectCount, out xT0, out zT0, out xT1, out zT1);
							if (iIntersectCount > 0)
							{
								//exclude cases where the intersection is beyond the center
								if (xT0 > xmidR)
								{
									NextSlice(slidingCircle, xT0, xs);
								}
							}

							if (iIntersectCount > 1)
							{
								if (xT1 > xmidR)
								{
									NextSlice(slidingCircle, xT1, xs);
								}
							}
						}
					}
				}
				
				if (yieldStressField != null)
				{
					foreach (YieldStressLine yieldStressLine in yieldStressField.YieldStressLines)
					{
						AddSliceAtIntersection(slidingCircle, yieldStressLine, xmidR, radR, xmid, rad, zmid, zmidR, xs);
					}
				}
				foreach (WaternetLine waternetLine in waternet.WaternetLineList)
				{
					AddSliceAtIntersection(slidingCircle, waternetLine, xmidR, radR, xmid, rad, zmid, zmidR, xs);
				}
				
				if (waternet.PhreaticLine != null)
				{
					AddSliceAtIntersection(slidingCircle, waternet.PhreaticLine, xmidR, radR, xmid, rad, zmid, zmidR, xs);
				}

				foreach (var genericLoad in loads)
				{
					if (genericLoad.DistributionAngle > 0)
					{
						AddSliceAtIntersectionForLoad(slidingCircle, genericLoad, xmidR, radR, xmid, rad, zmid, zmidR, xs);
					}
				}
				//natural slice division for uplift van calculations

				if (maximumSliceWidth > 0)
				{
					// The count is taken before the loop, so boundaries added by splitting are not
					// split again. They are appended unsorted, and xs is sorted right after this
					// block.
					var xCount = xs.Count;
					// Each split adds points directly to xs and skips the NextSlice duplicate
					// check. Splits fall strictly inside a gap, so they stay clear of the gap's
					// end values.
					for (var i = 0; i <= xCount - 2; i++)
					{
						var xOne = xs[i];
						var wSlice = xs[i + 1] - xOne;
						if ( wSlice > maximumSliceWidth)
						{
							// Example: a width of 5 with a maximum of 2 gives floor(2.5) = 2 extra
							// boundaries and a new width of 5/3 ≈ 1.67, which is within the
							// maximum. A width exactly equal to the maximum is not split.
							var sliceSplitCount = Convert.ToInt32(Math.Floor(wSlice / maximumSliceWidth));
							var newSliceWidth = wSlice / (sliceSplitCount + 1);
							for (var j = 1; j <= sliceSplitCount; j++)
							{
								xs.Add(xOne + j * newSliceWidth);
							}
						}
					}
				}

				xs.Sort();
				var prevTopZ = 0.0;
				var prevBottomZ = 0.0;
                // surfaceLineStartIndex is passed by ref and carries forward as x increases. This
                // is valid only because xs was sorted just above.
                var surfaceLineStartIndex = 0;
                for (int xCount = xs.Count - 1, n = 0; n < xCount; n++)
                {
					var xOne = xs[n];
					var xTwo = xs[n + 1];
					var slice = new Slice()
					{
						TopLeftX = xOne,
						TopLeftZ = n > 0 ? prevTopZ : surfaceLine.GetZatX(xOne, ref surfaceLineStartIndex),
						BottomLeftX = xOne,
						BottomLeftZ = n > 0 ? prevBottomZ : DetermineUpliftBottomPoint(slidingCircle, xOne),
						TopRightX = xTwo,
						TopRightZ = surfaceLine.GetZatX(xTwo, ref surfaceLineStartIndex),
						BottomRightX = xTwo,
						BottomRightZ = DetermineUpliftBottomPoint(slidingCircle, xTwo)
					};
					prevTopZ = slice.TopRightZ;
					prevBottomZ = slice.BottomRightZ;
					slidingCircle.Slices.Add(slice);
				}
			}
		}

		private double DetermineUpliftBottomPoint(SlidingDualCircle slidingCurve, double x)
		{
			var mid = slidingCurve.LeftCircle;
			var midRight = slidingCurve.RightCircle;
			// The left arc applies only left of the left centre, and the right arc only right of
			// the right centre.
			if (x < mid.X)
			{
				return HelpFunctions.GetZatXOnCircle(x, mid.X, mid.Z, mid.Z - slidingCurve.TangentLine);
			}
			else if (x > midRight.X)
			{
				return HelpFunctions.GetZatXOnCircle(x, midRight.X, midRight.Z, midRight.Z - slidingCurve.TangentLine);
			}

			// Between the two centres the bottom of the surface is the flat tangent line. Both
			// circle radii are centre Z minus TangentLine, so the arcs meet that line at their
			// lowest points.
			return slidingCurve.TangentLine;
		}

		private double DetermineZBottom(SlidingCurve slidingCurve, double x)
		{
			if (slidingCurve is SlidingCircle slidingCircle)
			{
				return HelpFunctions.GetZatXOnCircle(x, slidingCircle.Center.X, slidingCircle.Center.Z,
					slidingCircle.Radius);
			}
			if (slidingCurve is SlidingDualCircle slidingDualCircle)
			{
				return DetermineUpliftBottomPoint(slidingDualCircle, x);
			}
			if (slidingCurve is SlidingPlane)
			{
				return DetermineSpencerBottomPoint(x);
			}

			// Only circle, dual-circle and plane curves are supported. Any other subtype throws
			// here.
			throw new NotImplementedException("DetermineZBottom for " + slidingCurve.GetType());
		}

		/// <summary>
		/// Fills the right side.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		private void FillRightSide(SlidingCurve slidingCurve)
		{
            int numberOfSlices = slidingCurve.Slices.Count - 1;
            for (int sliceOffset = 0; sliceOffset < numberOfSlices; sliceOffset++)
			{
				slidingCurve.Slices[sliceOffset].TopRightX = slidingCurve.Slices[sliceOffset + 1].TopLeftX;
				slidingCurve.Slices[sliceOffset].TopRightZ = slidingCurve.Slices[sliceOffset + 1].TopLeftZ;
				slidingCurve.Slices[sliceOffset].BottomRightX = slidingCurve.Slices[sliceOffset + 1].BottomLeftX;
				slidingCurve.Slices[sliceOffset].BottomRightZ = slidingCurve.Slices[sliceOffset + 1].BottomLeftZ;
			}
		}

		/// <summary>
		/// Nexts the slice.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		/// <param name="x">The x.</param>
		private void NextSlice(SlidingCurve slidingCurve, double x)
		{
			// Boundaries up to 0.001 outside the end points are still accepted. This lets the end
			// points themselves and intersections that round just past them become boundaries.
			if (x > slidingCurve.LeftPoint.X - 0.001 && x < slidingCurve.RightPoint.X + 0.001)
			{
				var addValue = false ;

                int numberOfSlices = slidingCurve.Slices.Count;
                for (int sliceIndex = 0; sliceIndex < numberOfSlices; sliceIndex++)
                {
                    Slice sliceLine = slidingCurve.Slices[sliceIndex];
					// A boundary within 0.001 of an existing slice's left x is a duplicate. Unlike
					// the list overload, the slices are not kept sorted here, so every slice is
					// scanned.
					if (Math.Abs(x - sliceLine.TopLeftX) < 0.001)
					{
						addValue = true;
						break;
					}
				}

				if (addValue == false)
				{
					var slice = new Slice()
					{
						TopLeftX = x,
						TopLeftZ = surfaceLine.GetZatX(x),
						BottomLeftX = x,
						BottomLeftZ = DetermineZBottom(slidingCurve, x)
					};
					slidingCurve.Slices.Add(slice);
				}
			}
		}

		/// <summary>
		/// Nexts the slice.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		/// <param name="x">The x.</param>
		/// <param name="xs">The xs.</param>
		private void NextSlice(SlidingCurve slidingCurve, double x, IList<double> xs)
		{
			if (x > slidingCurve.LeftPoint.X - 0.001 && x < slidingCurve.RightPoint.X + 0.001)
			{
				var xsCount = xs.Count;
                int i = xsCount;
                // The scan runs back from the end to the first value not larger than x, so the
                // insert point i keeps xs in ascending order.
                for (; i > 0; i--)
                {
                    if (xs[i - 1] <= x)
                        break;
                }

                // An x within 0.001 of its left neighbour is a duplicate and is skipped. Without
                // this check, near-equal intersections would give zero-width slices.
                if (i > 0 && Math.Abs(x - xs[i - 1]) < 0.001)
					return;
				
				// The x is also checked against its right neighbour, so a value just below an
				// existing one is caught too. Together with the previous check this keeps xs
				// sorted and at least 0.001 apart.
				if (i < xsCount && Math.Abs(x - xs[i]) < 0.001)
					return;
				
				xs.Insert(i, x);
			}
		}

		/// <summary>
		/// Handles the intersections more than two.
		/// </summary>
		/// <param name="slidingCircle">The sliding circle.</param>
		/// <param name="intersectionPoints">The intersection points.</param>
		public bool HandleIntersectionsMoreThanTwo(SlidingCircle slidingCircle,
			IList<Point2D> intersectionPoints)
		{
			double size = 0;
			var hasValue = false;
			var points = new List<Point2D>();
			int numberOfIntersectionPoints = intersectionPoints.Count;
			for (int intersectionIndex = 0; intersectionIndex < numberOfIntersectionPoints; intersectionIndex++)
			{
				// Intersections above the centre are dropped, because only the lower arc forms a
				// sliding surface.
				if (intersectionPoints[intersectionIndex].Z <= slidingCircle.Center.Z)
				{
					points.Add(intersectionPoints[intersectionIndex]);
				}
			}

			numberOfIntersectionPoints = points.Count;
			for (int intersectionIndex = 1; intersectionIndex < numberOfIntersectionPoints; intersectionIndex++)
			{
				var xCenter = 0.5 * (points[intersectionIndex].X + points[intersectionIndex - 1].X);
				var zCenter = surfaceLine.GetZatX(xCenter);
				// A pair is kept only if the surface midway between the two points lies inside the
				// circle, meaning the soil between them slides. Among those pairs, the widest
				// replaces the earlier choice.
				if (Distance(xCenter, zCenter, slidingCircle.Center.X, slidingCircle.Center.Z) <
				    slidingCircle.Radius && Math.Abs(points[intersectionIndex].X - points[intersectionIndex - 1].X) >
				    size)
				{
					slidingCircle.LeftPoint = new Point2D
					{
						X = points[intersectionIndex - 1].X,
						Z = points[intersectionIndex - 1].Z
					};
					slidingCircle.RightPoint = new Point2D {X = points[intersectionIndex].X, Z = points[intersectionIndex].Z};
					size = Math.Abs(points[intersectionIndex].X - points[intersectionIndex - 1].X);
					hasValue = true;
				}
			}
			return hasValue;
		}

		/// <summary>
		/// Determines the circle intersection points with layers.
		/// </summary>
		/// <param name="slidingCircle">The sliding circle.</param>
		private void DetermineCircleIntersectionPointsWithLayers(SlidingCircle slidingCircle)
		{
			foreach (SoilLayer2D surface in profile2D.Surfaces)
			{
				// Layers fully left or right of the end points, or below the bottom of the circle,
				// cannot intersect and are skipped.
				if (!(surface.GeometrySurface.OuterLoop.GetMaxX() < slidingCircle.LeftPoint.X ||
				      surface.GeometrySurface.OuterLoop.GetMinX() > slidingCircle.RightPoint.X ||
				      surface.GeometrySurface.OuterLoop.GetMaxZ() < slidingCircle.Center.Z - slidingCircle.Radius))
				{
					var intersectionPoints =
						LineHelper.IntersectionPointsWithCircle(slidingCircle.Center.X, slidingCircle.Center.Z,
							slidingCircle.Radius, surface.GeometrySurface.OuterLoop.CalcPoints);
                    for (int intersectionIndex = 0; intersectionIndex < intersectionPoints.Count; intersectionIndex++)
                    {
                        Point2D point = intersectionPoints[intersectionIndex];
                        // Only intersections strictly inside the end points and above the lowest
                        // point of the circle are used.
                        if (point.X > slidingCircle.LeftPoint.X && point.X < slidingCircle.RightPoint.X &&
						    point.Z > slidingCircle.Center.Z - slidingCircle.Radius)
						{
							NextSlice(slidingCircle, point.X);
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines the circle intersection points.
		/// </summary>
		private void DetermineCircleIntersectionPoints(SlidingCircle slidingCircle, GeometryPointString line)
		{
			if (line != null)
			{
				var intersectionPoints =
					LineHelper.IntersectionPointsWithCircle(slidingCircle.Center.X, slidingCircle.Center.Z,
						slidingCircle.Radius, line.CalcPoints);
				for (int intersectionIndex = 0; intersectionIndex < intersectionPoints.Count; intersectionIndex++)
				{
					if (intersectionPoints[intersectionIndex].X > slidingCircle.LeftPoint.X &&
					    intersectionPoints[intersectionIndex].X < slidingCircle.RightPoint.X &&
					    intersectionPoints[intersectionIndex].Z < slidingCircle.Center.Z)
					{
						NextSlice(slidingCircle, intersectionPoints[intersectionIndex].X);
					}
				}
			}
		}

		/// <summary>
		/// Determines the point list from load.
		/// </summary>
		/// <param name="load">The load.</param>
		private List<Point2D> DeterminePointListFromLoad(GenericLoad load)
		{
			var pointList = new List<Point2D>();
			// The point order is: start-line end, start-line begin, end-line begin, end-line end.
			// This makes one polyline that runs down, across and up. Coinciding begin or end
			// points are added only once, to avoid a zero-length segment.
			pointList.Add(load.DistributionDirectionLineAtStart.EndPoint);
			pointList.Add(load.DistributionDirectionLineAtStart.BeginPoint);
			if (!load.DistributionDirectionLineAtStart.BeginPoint.LocationEquals(load.DistributionDirectionLineAtEnd.BeginPoint))
			{
				pointList.Add(load.DistributionDirectionLineAtEnd.BeginPoint);
			}
			if (!load.DistributionDirectionLineAtStart.EndPoint.LocationEquals(load.DistributionDirectionLineAtEnd.EndPoint))
			{
				pointList.Add(load.DistributionDirectionLineAtEnd.EndPoint);
			}
			return pointList;
		}

		/// <summary>
		/// Determines the circle intersection points with distribution lines of loads.
		/// </summary>
		/// <param name="slidingCircle">The sliding curve.</param>
		private void DetermineCircleIntersectionPointsWithDistributionLinesOfLoads(SlidingCircle slidingCircle)
		{
			foreach (GenericLoad load in loads)
			{
				if (load.DistributionAngle > 0)
				{
					var pointList = DeterminePointListFromLoad(load);
					var intersectionPoints =
						LineHelper.IntersectionPointsWithCircle(slidingCircle.Center.X, slidingCircle.Center.Z,
							slidingCircle.Radius, pointList);
					for (int intersectionIndex = 0; intersectionIndex < intersectionPoints.Count; intersectionIndex++)
					{
						if (intersectionPoints[intersectionIndex].X > slidingCircle.LeftPoint.X &&
						    intersectionPoints[intersectionIndex].X < slidingCircle.RightPoint.X &&
						    intersectionPoints[intersectionIndex].Z < slidingCircle.Center.Z)
						{
							NextSlice(slidingCircle, intersectionPoints[intersectionIndex].X);
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines the surface points.
		/// </summary>
		/// <param name="upliftVanSlidingCurve">The uplift van sliding curve.</param>
		private bool DetermineSurfacePoints(SlidingDualCircle upliftVanSlidingCurve)
		{
			// When both centres share an x and the active one is lower, the circles and their
			// radii are swapped, so that the active circle is the higher one.
			if (Math.Abs(upliftVanSlidingCurve.ActiveCircle.X - upliftVanSlidingCurve.PassiveCircle.X) < 0.001 &&
			    upliftVanSlidingCurve.ActiveCircle.Z < upliftVanSlidingCurve.PassiveCircle.Z)
			{
				//laterally located
				var tmp = upliftVanSlidingCurve.PassiveCircle; //must be left and higher
				upliftVanSlidingCurve.PassiveCircle = upliftVanSlidingCurve.ActiveCircle;
				upliftVanSlidingCurve.ActiveCircle = tmp;
				var tmpRad = upliftVanSlidingCurve.PassiveRadius;
				upliftVanSlidingCurve.PassiveRadius = upliftVanSlidingCurve.ActiveRadius;
				upliftVanSlidingCurve.ActiveRadius = tmpRad;
			}


			var smallestSize = Double.MaxValue;
			var p1 = new Point2D(); //intersection left
			var p2 = new Point2D(); //intersection right

			var geomLeft = upliftVanSlidingCurve.PassiveCircle;
			var geomRight = upliftVanSlidingCurve.ActiveCircle;

			// geomLeft is always the circle with the smaller x. The 0.001 tolerance puts
			// near-equal x values on the active circle.
			if (upliftVanSlidingCurve.ActiveCircle.X <= upliftVanSlidingCurve.PassiveCircle.X + 0.001)
			{
				geomLeft = upliftVanSlidingCurve.ActiveCircle;
				geomRight = upliftVanSlidingCurve.PassiveCircle;
			}

			var hasIntersectionLeft = false;

			var iList = new List<Point2D>();

			var xMidLeft = geomLeft.X;
			var zMidLeft = geomLeft.Z;
			var radLeft = geomLeft.Z - upliftVanSlidingCurve.TangentLine;
			for (int surfaceCount = surfaceLine.CalcPoints.Count - 1, j = 0;
				j < surfaceCount;
				j++)
			{
				var xRight = surfaceLine.CalcPoints[j + 1].X;
				if (xRight < xMidLeft - radLeft)
				{
					continue;
				}

				var zRight = surfaceLine.CalcPoints[j + 1].Z;
				var xLeft = surfaceLine.CalcPoints[j].X;
				if (xLeft > xMidLeft + radLeft)
				{
					break;
				}

				var zLeft = surfaceLine.CalcPoints[j].Z;
				if (Math.Max(zLeft, zRight) < zMidLeft - radLeft || Math.Min(zLeft, zRight) >  zMidLeft + radLeft)
				{
					continue;
				}
				iList.AddRange(Routines2D.IntersectCircleline(xMidLeft, zMidLeft, radLeft, xLeft,
					xRight, zLeft, zRight));
			}

			int iListCount = iList.Count;
            for (int intersectionIndex = 0; intersectionIndex < iListCount; intersectionIndex++)
            {
                Point2D point = iList[intersectionIndex];
                // The left entry point must be left of the left centre and not above it. The
                // candidate closest in x to the centre wins.
                if (point.X < geomLeft.X)
                {
                    var size = Math.Abs(point.X - geomLeft.X);
                    if (size < smallestSize && point.Z <= geomLeft.Z + 0.001)
                    {
                        //geomLeft lies on left circle and 
                        //point lies on left circle
                        p1 = point;
                        smallestSize = size;
                        hasIntersectionLeft = true;
                    }
                }
            }

            upliftVanSlidingCurve.LeftPoint = p1;
			// Without a left entry point the curve is rejected, and no slices are built.
			if (!hasIntersectionLeft) return false;

			//steep lines problem: problems with line that are almost vertical
			smallestSize = Double.MaxValue;
			var hasIntersectionRight = false;

			bool hasVerticalLine = false;
			iListCount = surfaceLine.CalcPoints.Count - 1;
            for (int i = 0; i < iListCount; i++)
            {
                var xRight = surfaceLine.CalcPoints[i + 1].X;
                if (xRight < geomLeft.X)
                {
                    continue;
                }

                var xLeft = surfaceLine.CalcPoints[i].X;
                if (xLeft > geomRight.X)
                {
                    break;
                }

                var dx = (xRight - xLeft);
                var r = (geomRight.X - geomLeft.X);
                double yRight = surfaceLine.CalcPoints[i + 1].Z;
                double yLeft = surfaceLine.CalcPoints[i].Z;
                var dy = yRight - yLeft;
                // This test looks for a surface segment that crosses the tangent line between the
                // two centres. Such a crossing sets hasVerticalLine, which skips the right-circle
                // search and returns false.
                var a = yLeft - upliftVanSlidingCurve.TangentLine;
                double top =
                     -dy * r;
                var direction = 1 * Math.Sign(top);

                top = Math.Abs(top);
                if (top > 0)
                {
                    var topLeft = a * r * direction;
                    if (topLeft >= 0 && topLeft <= top)
                    {
                        var topRight = dx * a * direction - dy * (xLeft - geomLeft.X) * direction;

                        if (topRight >= 0 && topRight <= top)
                        {
                            hasVerticalLine = true;
                            break;
                        }
                    }
                }
            }
			if (!hasVerticalLine)
			{
				//search manually
				var xm = geomRight.X;
				var rad = geomRight.Z - upliftVanSlidingCurve.TangentLine;

				double zm = geomRight.Z;
				var iList2 = new List<Point2D>();
				iListCount = surfaceLine.CalcPoints.Count - 1;
                
				for (int i = 0; i < iListCount; i++)
				{
					var xRight = surfaceLine.CalcPoints[i + 1].X;
					if (xRight < xm - rad)
					{
						continue;
					}

					var zRight = surfaceLine.CalcPoints[i + 1].Z;
					var xLeft = surfaceLine.CalcPoints[i].X;

					if (xLeft > xm + rad)
					{
						break;
					}

					var zLeft = surfaceLine.CalcPoints[i].Z;
					if (Math.Max(zLeft, zRight) < zm - rad || Math.Min(zLeft, zRight) > zm + rad)
					{
						continue;
					}
					iList2.AddRange(Routines2D.IntersectCircleline(xm, zm, rad, xLeft,
						xRight, zLeft, zRight));
				}
				
				int iListCount2 = iList2.Count;
                for (int intersectionIndex = 0; intersectionIndex < iListCount2; intersectionIndex++)
                {
                    Point2D point = iList2[intersectionIndex];
                    // Only points right of the right centre count. The closest one in x becomes
                    // the right exit point.
                    if (point.X > geomRight.X)
                    {
                        var size = Math.Abs(point.X - geomRight.X);
                        if (size < smallestSize)
                        {
                            p2 = point;
                            smallestSize = size;
                        }

                        hasIntersectionRight = true;
                    }
                }

				upliftVanSlidingCurve.RightPoint = p2;
			}
			return hasIntersectionRight;
		}

		/// <summary>
		/// Determines the surface points.
		/// </summary>
		/// <param name="slidingCircle">The sliding circle.</param>
		private bool DetermineSurfacePoints(SlidingCircle slidingCircle)
		{
			var intersectionPoints =
				LineHelper.ExtendedSurfaceIntersectionPointsWithCircle(slidingCircle.Center.X, slidingCircle.Center.Z,
					slidingCircle.Radius, surfaceLine.CalcPoints);
			intersectionPoints.Sort();
			if (intersectionPoints.Count == 2)
			{
				slidingCircle.LeftPoint = new Point2D {X = intersectionPoints[0].X, Z = intersectionPoints[0].Z};
				slidingCircle.RightPoint = new Point2D {X = intersectionPoints[1].X, Z = intersectionPoints[1].Z};
				return true;
			}
			// With more than two intersections, the widest pair whose midpoint under the surface
			// lies inside the circle is used. One or no intersection returns false.
			return intersectionPoints.Count > 1 &&
			       HandleIntersectionsMoreThanTwo(slidingCircle, intersectionPoints);
		}

		/// <summary>
		/// Divides the large slices in smaller.
		/// </summary>
		/// <param name="slidingCurve">The sliding curve.</param>
		private void DivideLargeSlicesInSmaller(SlidingCurve slidingCurve)
		{
			if (maximumSliceWidth > 0)
			{
				// The count is taken before the loop, and new slices are appended at the end, so i
				// still walks only the original sorted slices. This relies on the sort done before
				// the call.
				var sliceCount = slidingCurve.Slices.Count;
                for (var i = 0; i <= sliceCount - 2; i++)
                {
                    var sliceWidth = slidingCurve.Slices[i + 1].TopLeftX - slidingCurve.Slices[i].TopLeftX;
                    if (sliceWidth > maximumSliceWidth)
                    {
                        // Example: a width of 7 with a maximum of 3 gives floor(7/3) = 2 splits,
                        // so the gap becomes three slices of 7/3 ≈ 2.33.
                        var sliceSplitCount = Convert.ToInt32(Math.Floor((sliceWidth / maximumSliceWidth)));
                        var newSliceWidth = sliceWidth / (sliceSplitCount + 1);
                        for (var j = 1; j <= sliceSplitCount; j++)
                        {
                            NextSlice(slidingCurve, slidingCurve.Slices[i].TopLeftX + j * newSliceWidth);
                        }
					}
				}
			}
		}

		/// <summary>
		/// Determines the circle data.
		/// </summary>
		/// <param name="slidingCircle">The sliding circle.</param>
		/// <param name="axMid">The ax mid.</param>
		/// <param name="azMid">The az mid.</param>
		/// <param name="aRad">A rad.</param>
		/// <param name="aIsLeftRequested">if set to <c>true</c> [a is left requested].</param>
		private void DetermineCircleData(SlidingDualCircle slidingCircle, out double axMid, out double azMid,
			out double aRad, bool aIsLeftRequested)
		{
			if (aIsLeftRequested)
			{
				axMid = slidingCircle.LeftCircle.X;
				azMid = slidingCircle.LeftCircle.Z;
				aRad = slidingCircle.LeftCircle.Z - slidingCircle.TangentLine;
				return;
			}

			axMid = slidingCircle.RightCircle.X;
			azMid = slidingCircle.RightCircle.Z;
			aRad = slidingCircle.RightCircle.Z - slidingCircle.TangentLine;
		}


		/// <summary>
		/// Adds the slice at intersection.
		/// </summary>
		/// <param name="slidingCircle">The sliding circle.</param>
		/// <param name="geometryPointString">
		/// A line segment that intersects with the sliding curve.
		/// </param>
		/// <param name="lxMidRight">
		/// The right circle middle.
		/// </param>
		/// <param name="lRadRight">
		/// The right circle radius.
		/// </param>
		/// <param name="lxMidLeft">
		/// The left circle middle.
		/// </param>
		/// <param name="lRadLeft">
		/// The left circle radius.
		/// </param>
		/// <param name="lzMidLeft">
		/// The left circle depth.
		/// </param>
		/// <param name="lzMidRight">
		/// The right circle depth.
		/// </param>
		/// <param name="xs">
		/// A list of x-values of x where the slicing was performed.
		/// </param>
		private void AddSliceAtIntersection(SlidingDualCircle slidingCircle, GeometryPointString geometryPointString,
			double lxMidRight, double lRadRight, double lxMidLeft, double lRadLeft, double lzMidLeft, double lzMidRight,
			IList<double> xs)
		{
			//grid around the maximum extents
			var isOutsideCriteria = geometryPointString.GetMinX() > lxMidRight + lRadRight;
			isOutsideCriteria = isOutsideCriteria || geometryPointString.GetMaxX() < lxMidLeft - lRadLeft;
			isOutsideCriteria = isOutsideCriteria || geometryPointString.GetMaxZ() < slidingCircle.TangentLine;

			if (isOutsideCriteria)
			{
				return;
			}

            int numberOfStringPoints = geometryPointString.CalcPoints.Count;
            for (var i = 1; i < numberOfStringPoints; i++)
			{
				var xLeft = geometryPointString.CalcPoints[i - 1].X;
				var zLeft = geometryPointString.CalcPoints[i - 1].Z;
				var xRight = geometryPointString.CalcPoints[i].X;
				var zRight = geometryPointString.CalcPoints[i].Z;
				int iIntersectCount;
				double xT0, zT0, xT1, zT1;
				HelpFunctions.IntersectCircleWithLine(lxMidLeft, lzMidLeft, lRadLeft, xLeft,
					xRight, zLeft, zRight, out iIntersectCount, out xT0, out zT0, out xT1, out zT1);
				if (iIntersectCount > 0)
				{
					//exclude cases where the intersection is beyond the center
					if (xT0 < lxMidLeft && zT0 <= lzMidLeft + 0.001)
					{
						NextSlice(slidingCircle, xT0, xs);
					}
				}

				if (iIntersectCount > 1)
				{
					if (xT1 < lxMidLeft && zT1 <= lzMidLeft + 0.001)
					{
						NextSlice(slidingCircle, xT1, xs);
					}
				}

				//intersect with the tangent line
				double tangentX, tangentZ;
				if (HelpFunctions.IntersectLines(xLeft, zLeft, xRight, zRight, lxMidLeft, slidingCircle.TangentLine,
					lxMidRight, slidingCircle.TangentLine, out tangentX, out tangentZ))
				{
					NextSlice(slidingCircle, tangentX, xs);
				}

				// also intersect with right circle
				HelpFunctions.IntersectCircleWithLine(lxMidRight, lzMidRight, lRadRight, xLeft,
					xRight, zLeft, zRight, out iIntersectCount, out xT0, out zT0, out xT1, out zT1);
				if (iIntersectCount > 0)
				{
					//exclude cases where the intersection is beyond the center
					if (xT0 > lxMidRight && zT0 <= lzMidRight + 0.001)
					{
						NextSlice(slidingCircle, xT0, xs);
					}
				}

				if (iIntersectCount > 1)
				{
					if (xT1 > lxMidRight && zT1 <= lzMidRight + 0.001)
					{
						NextSlice(slidingCircle, xT1, xs);
					}
				}
			}
		}

		/// <summary>
		/// Adds the slice at intersection for load.
		/// </summary>
		/// <param name="slidingCircle">The sliding circle.</param>
		/// <param name="load">The load.</param>
		/// <param name="lxMidRight">The lx mid right.</param>
		/// <param name="lRadRight">The l rad right.</param>
		/// <param name="lxMidLeft">The lx mid left.</param>
		/// <param name="lRadLeft">The l rad left.</param>
		/// <param name="lzMidLeft">The lz mid left.</param>
		/// <param name="lzMidRight">The lz mid right.</param>
		/// <param name="xs">The xs.</param>
		private void AddSliceAtIntersectionForLoad(SlidingDualCircle slidingCircle, GenericLoad load,
			double lxMidRight, double lRadRight, double lxMidLeft, double lRadLeft, double lzMidLeft, double lzMidRight,
			IList<double> xs)
		{
			var geometryPointString = DetermineIntersectionLinesFromLoadAsGeometryPointString(load);
			AddSliceAtIntersection(slidingCircle, geometryPointString, lxMidRight, lRadRight, lxMidLeft, lRadLeft,
				lzMidLeft, lzMidRight, xs);
		}

		/// <summary>
		/// Determines the intersection lines from load as geometry point string.
		/// </summary>
		/// <param name="load">The load.</param>
		private GeometryPointString DetermineIntersectionLinesFromLoadAsGeometryPointString(GenericLoad load)
		{
			var pointList = DeterminePointListFromLoad(load);
			var geometryPointString = new GeometryPointString();
			foreach (var point in pointList)
			{
				geometryPointString.Points.Add(new GeometryPoint(point.X, point.Z));
			}
			geometryPointString.SyncCalcPoints();
			return geometryPointString;
		}
	}
}
