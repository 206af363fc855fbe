/*
 * Computes the factor of safety of an Uplift-Van sliding curve: two circular arcs, one on each
 * side, joined by a horizontal stretch at the tangent level. CreateSlices and FillSlices build the
 * slices and cache the tangent level, circle centres, radii and whether each centre lies on a
 * vertex x value. GetSafetyFactor then runs DetermineDrivingMoments, which picks the passive side,
 * and LiftMethod, which iterates the factor. Each arc's moment becomes a horizontal force on the
 * vertical through its centre, so both arcs and the middle stretch meet in one horizontal
 * equilibrium. Steps share results through instance fields, so FillSlices must run before
 * GetSafetyFactor for the same curve.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// UpliftVanCalculation class.
    /// </summary>
    public class UpliftVanCalculation : SlidingCurveCalculation
    {
        #region Member variables

        /// <summary>
        /// Per-side forces and moments from the latest pass of CalculateForces or
        /// DetermineArmsForMoment; FillSlidingCurveWithForcesAndMoments copies them onto the curve.
        /// </summary>
        private double activeDrivingMoment;
        private double activeForce;
        private double activeResistingMoment;
        /// <summary>
        /// Resistance of the middle slices divided by the assumed factor; the resisting sum
        /// multiplies it back, so it counts there at full value.
        /// </summary>
        private double horForce;
        /// <summary>
        /// Sum of horizontal quake stress times width over the middle slices; it is subtracted from
        /// the resisting sum.
        /// </summary>
        private double horQuakeForce;
        /// <summary>
        /// Per-circle moments from DetermineDrivingMoments; the water moments also include the
        /// water on the vertical through each centre.
        /// </summary>
        private double loadMomentLeft;
        private double loadMomentRight;
        private double passiveDrivingMoment;
        private double passiveForce;
        private double passiveResistingMoment;
        /// <summary>
        /// Radii and centre x values cached by PrepareCalculation; later steps read them, so
        /// FillSlices must have run first.
        /// </summary>
        private double radLeft;
        private double radRight;
        private double resistingMoment;
        /// <summary>
        /// True when the right side drives harder than the left. Set in DetermineDrivingMoments and
        /// read by the later steps to decide which arm, height, water term and resisting moment
        /// belong to the active and which to the passive side.
        /// </summary>
        private bool isLeftSidePassive;
        private double soilMomentLeft;
        private double soilMomentRight;
        /// <summary>
        /// Total driving moment of each circle, including circle-end water and earthquake; later
        /// divided by an arm to give a horizontal force.
        /// </summary>
        private double totDrivingLeft;
        private double totDrivingRight;
        private double waterMomentLeft;
        private double waterMomentRight;
        private double xMidLeft;
        private double xMidRight;
        /// <summary>
        /// Set when a centre's x equals one of the rounded vertex x values; the water force and
        /// moment on that vertical are then evaluated just left and right of it.
        /// </summary>
        private bool isLeftCircleCenterSituatedOnAVerticalVertexBoundary;
        private bool isRightCircleCenterSituatedOnAVerticalVertexBoundary;

        #endregion

        #region DrivingMoments

        /// <summary>
        /// Determines the driving moments for the Uplift van calculation.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        public void DetermineDrivingMoments(SlidingDualCircle slidingCurve)
        {
            totDrivingLeft = 0.0;
            totDrivingRight = 0.0;

            var leftCircle = new Circle();
            var rightCircle = new Circle();

            // Each radius is the centre height above the tangent line, so a centre is expected
            // above ZTangent. The left circle spans from the left end point to its centre and the
            // right one from its centre to the right end point; the stretch between the centres
            // belongs to neither.
            leftCircle.Xcentre = slidingCurve.LeftCircle.X;
            leftCircle.Zcentre = slidingCurve.LeftCircle.Z;
            leftCircle.Radius = leftCircle.Zcentre - ZTangent;
            leftCircle.XleftSide = slidingCurve.LeftPoint.X;
            leftCircle.XrightSide = leftCircle.Xcentre;
            rightCircle.Xcentre = slidingCurve.RightCircle.X;
            rightCircle.Zcentre = slidingCurve.RightCircle.Z;
            rightCircle.Radius = rightCircle.Zcentre - ZTangent;
            rightCircle.XleftSide = rightCircle.Xcentre;
            rightCircle.XrightSide = slidingCurve.RightPoint.X;

            // The left arc uses the index pair (0, LeftNumber + 1) and the right arc (RightNumber,
            // Slices.Count); the water and earthquake moments below use the same pairs, so all
            // terms of one side cover the same slices.
            soilMomentLeft = MomentsCalculation.GetSoilMoment(slidingCurve, leftCircle, 0,
                slidingCurve.LeftNumber + 1);
            soilMomentRight = MomentsCalculation.GetSoilMoment(slidingCurve, rightCircle, slidingCurve.RightNumber,
                slidingCurve.Slices.Count);
            // The load moment takes the centre and a horizontal span; for the right circle the
            // span is passed from its right end back to the centre.
            loadMomentLeft = MomentsCalculation.GetLoadMoment(leftCircle.Xcentre, leftCircle.Zcentre,
                leftCircle.XleftSide, leftCircle.Xcentre);
            loadMomentRight = MomentsCalculation.GetLoadMoment(rightCircle.Xcentre, rightCircle.Zcentre,
                rightCircle.XrightSide, rightCircle.Xcentre);
            waterMomentLeft = MomentsCalculation.GetWaterMoment(slidingCurve, leftCircle, 0,
                slidingCurve.LeftNumber + 1);
            waterMomentRight = MomentsCalculation.GetWaterMoment(slidingCurve, rightCircle,
                slidingCurve.RightNumber, slidingCurve.Slices.Count);

            // First guess of the passive side from soil, water and load only: the side with the
            // smaller absolute moment is passive. It is needed now because the circle-end water
            // term picks a minimum or maximum by side when a centre lies on a vertex boundary.
            isLeftSidePassive =
                Math.Abs(soilMomentRight + waterMomentRight + loadMomentRight) >
                Math.Abs(soilMomentLeft + waterMomentLeft + loadMomentLeft);
            var isRightSidePassive = !isLeftSidePassive;

            // Adds the water moment on the vertical from the tangent to the surface through each
            // centre; DetermineWaterMomentOnCircleEnd negates it for the left circle.
            waterMomentLeft = waterMomentLeft + DetermineWaterMomentOnCircleEnd(leftCircle, true, isLeftSidePassive);
            waterMomentRight = waterMomentRight + DetermineWaterMomentOnCircleEnd(rightCircle, false, isRightSidePassive);

            var totalMomentOnBarLeft = soilMomentLeft + waterMomentLeft + loadMomentLeft;
            var totalMomentOnBarRight = soilMomentRight + waterMomentRight + loadMomentRight;

            // The earthquake moment receives the water moment and total that already include the
            // circle-end water.
            var earthquakeMomentLeft = MomentsCalculation.GetEarthquakeMoment(slidingCurve, leftCircle, waterMomentLeft, totalMomentOnBarLeft,
                0, slidingCurve.LeftNumber + 1, false);
            var earthquakeMomentRight = MomentsCalculation.GetEarthquakeMoment(slidingCurve, rightCircle, waterMomentRight, totalMomentOnBarRight, slidingCurve.RightNumber,
                slidingCurve.Slices.Count, false);

            totDrivingLeft = totalMomentOnBarLeft + earthquakeMomentLeft;
            totDrivingRight = totalMomentOnBarRight + earthquakeMomentRight;

            // Final choice of the passive side with the earthquake included; it can differ from
            // the first guess. Example: left total -300 and right 200 give 200 > 300 false, so the
            // left side is active and LeftToRight becomes true.
            isLeftSidePassive = Math.Abs(totDrivingRight) > Math.Abs(totDrivingLeft);
            slidingCurve.LeftToRight = !isLeftSidePassive;
        }

        #endregion DrivingMoments

        #region Calculation Model

        /// <summary>
        /// Does the Uplift van calculation.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <param name="relaxationFactor">The relaxation factor.</param>
        /// <returns>Safety factor</returns>
        public double LiftMethod(SlidingDualCircle slidingCurve, double relaxationFactor)
        {
            // Cleared so a skipped iteration leaves no resisting value from an earlier curve.
            resistingMoment = 0.0;
            // fn is the assumed factor fed into the first iteration and replaced by each computed
            // one; it stays at the start value when the iteration is skipped.
            double fn = StartValueSafetyFactor;
            int numberOfSteps = 0;
            int numberOfIterations = 0;
            var isSigmaTauAccurate = true;
            // These indices reach DetermineProperHeights in swapped order: with the left side
            // active indexIp is LeftNumber and lands in its indexActive parameter, so the active
            // height is read at the left arc's inner slice.
            var indexIa = !isLeftSidePassive ? slidingCurve.RightNumber : slidingCurve.LeftNumber;
            var indexIp = !isLeftSidePassive ? slidingCurve.LeftNumber : slidingCurve.RightNumber;

            UpliftVanDimensionsHelper upliftVanDimensionsHelper = DetermineProperHeights(slidingCurve, indexIp, indexIa);
            // The soil force on each vertical is taken to act one third of its height above the
            // tangent, as for a triangular pressure; a height of 6 gives 2.
            upliftVanDimensionsHelper.PassiveDistanceBetweenForceAndTangent = (1.0 / 3.0) * upliftVanDimensionsHelper.HeightPassive;
            upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent = (1.0 / 3.0) * upliftVanDimensionsHelper.HeightActive;

            // Arms are radius minus that distance, the lever of a horizontal force about the
            // centre: radius 10 and distance 2 give 8.
            MomentParameters momentParameters = DetermineProperMomentArms(upliftVanDimensionsHelper);
            // Dividing each circle's driving moment by its arm gives an equivalent horizontal
            // force, so DrivingMoment holds a force sum. Example: 800/8 + 600/10 = 160.
            DrivingMoment = totDrivingLeft / momentParameters.ArmLeft + totDrivingRight / momentParameters.ArmRight;

            // The net horizontal water force on the two verticals is added here and again after
            // every arm update in IterateLiftMethod.
            var horizontalWaterForceOnBoundary = DetermineResultingHorizontalWaterForce();
            DrivingMoment = DrivingMoment + horizontalWaterForceOnBoundary;
            // Below the minimum no iteration runs; EvaluateIterationResult then returns 9999.999
            // with a warning.
            if (Math.Abs(DrivingMoment) >= Constants.MinimumAllowedMoment)
            {
                numberOfSteps = IterateLiftMethod(slidingCurve, relaxationFactor, momentParameters, upliftVanDimensionsHelper, 
                    horizontalWaterForceOnBoundary, ref fn, ref numberOfIterations, out isSigmaTauAccurate);
            }

            var result = EvaluateIterationResult(slidingCurve, numberOfSteps, numberOfIterations, fn, isSigmaTauAccurate);

            return result;
        }

        #endregion Calculation Model

        #region Implementation of ISlidingCurveCalculation interface

        /// <summary>
        /// Fills the sliding circle with slices.
        /// </summary>
        /// <param name="slidingCurve">The Uplift-Van sliding curve</param>
        public override void FillSlices(SlidingCurve slidingCurve)
        {
            // The base call fills the slices; PrepareCalculation then caches the geometry that
            // DetermineDrivingMoments and LiftMethod read. A curve that is not a SlidingDualCircle
            // fails at the cast.
            base.FillSlices(slidingCurve);
            var slidingDualCircle = (SlidingDualCircle)slidingCurve;
            PrepareCalculation(slidingDualCircle);
        }

        /// <summary>
        /// Gets the safety factor.
        /// </summary>
        /// <param name="slidingCurve">The Uplift-Van sliding curve</param>
        /// <returns>
        /// The calculated safety factor
        /// </returns>
        /// <exception cref="System.ArgumentException">Thrown when SlidingCurve is not of type DualCircle</exception>
        public override double GetSafetyFactor(SlidingCurve slidingCurve)
        {
            // Only a dual-circle curve can be computed; any other type raises an ArgumentException
            // with a translated message.
            if (slidingCurve is SlidingDualCircle dualCircle)
            {
                return DetermineSafetyFactor(dualCircle);
            }

            throw new ArgumentException(Geo.Common.Standard.TranslateHelper.Translate(this,
                "SlidingCurveShouldBeDualCircle"));
        }

        /// <summary>
        /// Creates the slices required for doing the calculation.
        /// </summary>
        /// <param name="slidingCurve">The Uplift-Van sliding curve</param>
        public override void CreateSlices(SlidingCurve slidingCurve)
        {
            // The slice creator gets the line and uniform loads, the uniform loads of each tree
            // entry, and the vertex points of the stress calculation as changing points, plus
            // soil, yield stress, water and surface data.
            var slicesCreator = new SlicesCreator();
            slicesCreator.Loads.AddRange(StressModel.LineLoads);
            slicesCreator.Loads.AddRange(StressModel.UniformLoads);
            foreach (var treeOnSlopePoleLoad in StressModel.TreeOnSlopes)
            {
                // Null tree entries are skipped rather than passed on.
                if (treeOnSlopePoleLoad == null)
                {
                    continue;
                }

                slicesCreator.Loads.AddRange(treeOnSlopePoleLoad.UniformLoads);
            }

            slicesCreator.ChangingPoints.AddRange(StressCalculation.GetVertexPoints());

            slicesCreator.SetSoilProfile2D(StressModel.SoilProfile);
            slicesCreator.SetYieldStressField(StressModel.YieldStressField);
            slicesCreator.SetWaterData(StressModel.WaterDefinition, StressModel.Waternet, StressModel.WaterMeshModel);
            slicesCreator.SetSurfaceLine(StressModel.SoilProfile.Geometry.SurfaceLine);
            slicesCreator.MaximumSliceWidth = slidingCurve.MaximumSliceWidth;

            // The cast throws for a curve that is not a SlidingDualCircle. Slice indices are set
            // only after the slices exist.
            slicesCreator.CreateUpliftVanSlices((SlidingDualCircle)slidingCurve);

            slidingCurve.SetSliceIndices();
        }

        #endregion Implementation of ISlidingCurveCalculation interface

        #region Private methods

        /// <summary>
        /// Level of the horizontal tangent, set in PrepareCalculation; radii, water integration
        /// ranges and the free-water lever are measured from it.
        /// </summary>
        private double ZTangent { get; set; }
        /// <summary>
        /// Holds the driving moments divided by their arms plus the net horizontal water force, so
        /// it is a force sum; LiftMethod and IterateLiftMethod overwrite it, and
        /// EvaluateIterationResult and the geotextile moment read it.
        /// </summary>
        private double DrivingMoment { get; set; }
        /// <summary>
        /// Moment of horizontal pore pressure on one vertical segment about the level zRotPoint.
        /// Pressure is sampled at the quarter points and, taken as linear, extrapolated to the
        /// ends: a is the top and b the bottom pressure. The load splits into a uniform part at
        /// mid-height and a triangle whose resultant lies a third of the height from its larger
        /// end; both parts count positive.
        /// </summary>
        private double CalculateWaterMomentOnVerticalSegment(double x, double zTop, double zBottom, double zRotPoint)
        {
            var height = Math.Abs(zTop - zBottom);
            var z1 = 0.25 * zBottom + 0.75 * zTop;
            var z2 = 0.75 * zBottom + 0.25 * zTop;

            var p1 = StressCalculation.GetCalcTotalPorePressure(x, z1);
            var p2 = StressCalculation.GetCalcTotalPorePressure(x, z2);

            var avg = 0.5 * (p2 + p1);

            // a = 1.5·p1 − 0.5·p2 and b = 1.5·p2 − 0.5·p1. Example: zBottom 0, zTop 4, p1 = 10 at
            // z = 3 and p2 = 30 at z = 1 give avg 20, a = 0 and b = 40.
            var a = avg + 2.0 * (p1 - avg);
            var b = avg + 2.0 * (p2 - avg);

            //Triangle with the minimum pressure as height
            var smaller = Math.Min(a, b) * height;
            // The uniform part min(a, b)·height acts at mid-height; in the example it is zero.
            var distanceCenterTriangle = Math.Abs(zRotPoint - 0.5 * (zTop + zBottom));
            var momentOfBottomTriangle = smaller * distanceCenterTriangle;

            // The triangular part is half the height times the pressure difference, 0.5 · 4 · 40 =
            // 80 in the example. For a < b its resultant sits at zBottom + 4/3, so with zRotPoint
            // 0 the moment is about 106.7.
            var bigger = 0.5 * height * Math.Abs(a - b);
            
            var distanceCenterOppositeTriangle = a < b 
                ? Math.Abs(zRotPoint - (zBottom + height / 3))  
                : Math.Abs(zRotPoint - (zTop - height / 3));
            var momentOppositeTriangle = bigger * distanceCenterOppositeTriangle;

            var momentSumVerticalSegment = momentOfBottomTriangle + momentOppositeTriangle;
            return  momentSumVerticalSegment;
        }

        private void PrepareCalculation(SlidingDualCircle slidingCurve)
        {
            // Caches the tangent level, centre x values and radii from the curve for the later
            // steps.
            ZTangent = slidingCurve.TangentLine;
            xMidLeft = slidingCurve.LeftCircle.X;
            radLeft = slidingCurve.LeftRadius;
            xMidRight = slidingCurve.RightCircle.X;
            radRight = slidingCurve.RightRadius;

            // Distinct vertex x values rounded to six decimals. The centre x is compared unrounded
            // with exact equality, so it only counts as on a boundary when it matches a rounded
            // value exactly.
            var verticalBoundariesx = StressCalculation.GetVertexPoints()
                .Select(p => Math.Round(p.X,6)).Distinct().ToList();
            isLeftCircleCenterSituatedOnAVerticalVertexBoundary = verticalBoundariesx.Contains(xMidLeft);
            isRightCircleCenterSituatedOnAVerticalVertexBoundary = verticalBoundariesx.Contains(xMidRight);
        }

        private void DeterminePassiveAndActiveCircles(SlidingDualCircle slidingCurve)
        {
            // Copies circle and radius into the passive and active slots; it must follow
            // DetermineDrivingMoments, which sets isLeftSidePassive, and precede
            // IterateLiftMethod, which builds its reinforcement circle from ActiveCircle.
            if (isLeftSidePassive)
            {
                slidingCurve.PassiveCircle = slidingCurve.LeftCircle;
                slidingCurve.ActiveCircle = slidingCurve.RightCircle;
                slidingCurve.PassiveRadius = slidingCurve.LeftRadius;
                slidingCurve.ActiveRadius = slidingCurve.RightRadius;
            }
            else
            {
                slidingCurve.PassiveCircle = slidingCurve.RightCircle;
                slidingCurve.ActiveCircle = slidingCurve.LeftCircle;
                slidingCurve.PassiveRadius = slidingCurve.RightRadius;
                slidingCurve.ActiveRadius = slidingCurve.LeftRadius;
            }
        }

        private double DetermineWaterMomentOnCircleEnd(Circle circle, bool isLeft, bool isPassiveSide)
        {
            var isSituatedOnAVerticalVertexBoundary = isLeft
                ? isLeftCircleCenterSituatedOnAVerticalVertexBoundary
                : isRightCircleCenterSituatedOnAVerticalVertexBoundary;

            var surfaceHeightAtCircleCenter = this.StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(circle.Xcentre);
            // With the tangent at or above the surface there is no soil column on the vertical, so
            // the water moment is zero.
            if (ZTangent >= surfaceHeightAtCircleCenter)
                return 0.0;

            double waterMoment;
            // On a vertex boundary pore pressure can differ on either side, so the moment is
            // evaluated 1e-6 to the right and left; the passive side takes the smaller and the
            // active side the larger value.
            if (isSituatedOnAVerticalVertexBoundary)
            {
                var xShifted = circle.Xcentre + 1e-6;
                var firstWaterMomentOnVertical = CalculateWaterMomentOnCircleEndAtX(xShifted, circle.Zcentre);

                var xMinors = circle.Xcentre - 1e-6;
                var secondWaterMomentOnVertical = CalculateWaterMomentOnCircleEndAtX(xMinors, circle.Zcentre);

                waterMoment = isPassiveSide ? Math.Min(firstWaterMomentOnVertical, secondWaterMomentOnVertical)
                              : Math.Max(firstWaterMomentOnVertical, secondWaterMomentOnVertical);
            }
            else
            {
                waterMoment = CalculateWaterMomentOnCircleEndAtX(circle.Xcentre, circle.Zcentre); 
            }

            // The left circle's moment is negated, giving it the opposite sign to the right one.
            return isLeft ? -waterMoment : waterMoment;
        }

        /// <summary>
        /// Sums segment moments about z over the vertical from the tangent to the surface at x,
        /// split at the vertex levels on that vertical.
        /// </summary>
        private double CalculateWaterMomentOnCircleEndAtX(double x, double z)
        {
            var surfaceHeightAtCircleCenter = this.StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(x);
            var orderedVertexes = GetVertexesInRange(x, ZTangent, surfaceHeightAtCircleCenter);

            var waterMoment = 0.0;
            for (var i = 0; i < orderedVertexes.Length - 1; i++)
            {
                // Levels are ascending, so i + 1 is passed as the segment top and i as its bottom.
                waterMoment += CalculateWaterMomentOnVerticalSegment(x, orderedVertexes[i + 1], orderedVertexes[i], z);
            }

            return waterMoment;
        }

        /// <summary>
        /// Returns levels from zBottom to zTop with the vertex levels between them; both ends are
        /// rounded to nine decimals. The trimming loops only look at the ends, so they act as a
        /// clip when GetVerticalVertexes yields ascending z values.
        /// </summary>
        private double[] GetVertexesInRange(double x, double zBottom, double zTop)
        {
            var verticalVertexes = StressCalculation.GetVerticalVertexes(x, false).Select(vertex => vertex.ZCoordinate).ToList();
            verticalVertexes.Insert(0, Math.Round(zBottom, 9));
            verticalVertexes.Add(Math.Round(zTop, 9));

            // Drops entries directly after the bottom that are not above it. Example: bottom -5,
            // vertexes -8, -3, 0, 2 and top 1 give -5, -8, -3, 0, 2, 1; -8 goes here and 2 in the
            // next loop, leaving -5, -3, 0, 1.
            while (verticalVertexes.Count > 1 && verticalVertexes[1] <= verticalVertexes[0])
            {
                verticalVertexes.RemoveAt(1);
            }

            // Drops entries directly before the top that are not below it. With ascending vertexes
            // and zTop not above zBottom a single point remains, giving no segments.
            while (verticalVertexes.Count > 1 && verticalVertexes[verticalVertexes.Count - 2] >= verticalVertexes[verticalVertexes.Count - 1])
            {
                verticalVertexes.RemoveAt(verticalVertexes.Count - 2);
            }

            return verticalVertexes.ToArray();
        }

        /// <summary>
        /// Same pattern as DetermineWaterMomentOnCircleEnd for the horizontal water force on the
        /// vertical at xBar: zero when the tangent is not below the surface, minimum or maximum of
        /// the two shifted values on a boundary, and no sign change.
        /// </summary>
        private double WaterForceOnBarEnd(double xBar, bool isPassiveSide, bool isBarSituatedOnAVerticalVertexBoundary)
        {
            var surfaceHeightAtCircleCenter = this.StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(xBar);
            if (ZTangent >= surfaceHeightAtCircleCenter)
                return 0.0;

            if (isBarSituatedOnAVerticalVertexBoundary)
            {
                var xShifted = xBar + 1e-6;
                var firstWaterForce = CalculateWaterForceAtX(xShifted);

                var xMinors = xBar - 1e-6;
                var secondWaterForce = CalculateWaterForceAtX(xMinors);

                return isPassiveSide ? Math.Min(firstWaterForce, secondWaterForce) 
                    : Math.Max(firstWaterForce, secondWaterForce);
            }

            return CalculateWaterForceAtX(xBar);
        }

        private double CalculateWaterForceAtX(double x)
        {
            var surfaceHeightAtCircleCenter = this.StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(x);
            var orderedVertexes = GetVertexesInRange(x, ZTangent, surfaceHeightAtCircleCenter);

            var waterForce = 0.0;
            for (var i = 0; i < orderedVertexes.Length - 1; i++)
            {
                // Midpoint rule per segment: pressure at mid-level times segment height, so 10 at
                // the middle of a 2 m segment gives 20.
                double porePressureInSegment = StressCalculation.GetCalcTotalPorePressure(x, (orderedVertexes[i]+ orderedVertexes[i+1])/2);
                waterForce += porePressureInSegment * (orderedVertexes[i + 1] - orderedVertexes[i]);
            }

            return waterForce;
        }

        /// <summary>
        /// Triangular free-water force above the surface: half the water depth times the free water
        /// pressure at the surface, so depth 2 and pressure 20 give 20. Without a phreatic line it
        /// is zero.
        /// </summary>
        private double DeterminePoreOnSurface(double x)
        {
            var headLine = GetCurrentPhreaticLine();
            if (headLine != null)
            {
                var zSurface = StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(x);
                var zPhreaticLineOnSurface = SoilStressHelperFunctions.DeterminePhreaticLevelAtX(
                    x, StressModel.WaterDefinition, headLine, zSurface);
                return 0.5 * (zPhreaticLineOnSurface - zSurface) * StressCalculation.GetFreeWaterPressure(x, zSurface);
            }

            return 0.0;
        }

        private double DetermineHorizontalWaterForceAtBarDueToFreeWater(bool isLeft)
        {
            if (isLeft)
            {
                // The left side uses the left centre x, otherwise the right one.
                return DeterminePoreOnSurface(xMidLeft);
            }

            return DeterminePoreOnSurface(xMidRight);
        }

        private double DetermineHorizontalWaterForceOnBarDueToInternPorePressures(bool isLeft)
        {
            bool isPassiveSide;
            double waterForceOnBar;
            if (isLeft)
            {
                // The chosen side's passive flag decides minimum or maximum when its centre lies
                // on a vertex boundary.
                isPassiveSide = isLeftSidePassive;
                waterForceOnBar = WaterForceOnBarEnd(xMidLeft, isPassiveSide, isLeftCircleCenterSituatedOnAVerticalVertexBoundary);
            }
            else
            {
                isPassiveSide = !isLeftSidePassive;
                waterForceOnBar = WaterForceOnBarEnd(xMidRight, isPassiveSide, isRightCircleCenterSituatedOnAVerticalVertexBoundary);
            }

            return waterForceOnBar;
        }

        private double DetermineResultingHorizontalWaterForce()
        {
            // Net horizontal water force: free and internal water on the left vertical count
            // positive, those on the right negative. Example: left 50 + 30 and right 20 + 10 give
            // 50.
            var waterForceDueToFreeWaterOnLeftBoundary = DetermineHorizontalWaterForceAtBarDueToFreeWater(true);
            var waterForceDueToFreeWaterOnRightBoundary = DetermineHorizontalWaterForceAtBarDueToFreeWater(false);

            var waterForceDueToInternPorePressureOnLeftBoundary = DetermineHorizontalWaterForceOnBarDueToInternPorePressures(true);
            var waterForceDueToInternPorePressureOnRightBoundary = DetermineHorizontalWaterForceOnBarDueToInternPorePressures(false);
            return waterForceDueToFreeWaterOnLeftBoundary + waterForceDueToInternPorePressureOnLeftBoundary -
                (waterForceDueToFreeWaterOnRightBoundary + waterForceDueToInternPorePressureOnRightBoundary);
        }

        /// <summary>
        /// Moment about the tangent level of the free-water triangle, whose resultant lies a third
        /// of the water depth above the surface. Depth 3, surface 1 and tangent -4 give a lever of
        /// 1 + 1 + 4 = 6. Zero when there is no phreatic line or it is not above the surface.
        /// </summary>
        private double DetermineWaterMomentOnBarDueToFreeWater(bool isLeft)
        {
            var headLine = GetCurrentPhreaticLine();
            if (headLine != null)
            {
                var x = isLeft ? xMidLeft : xMidRight;
                var poreOnsurface = DeterminePoreOnSurface(x);
                var zSurface = StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(x);
                var zPhreaticLineOnSurface = SoilStressHelperFunctions.DeterminePhreaticLevelAtX(x,
                    StressModel.WaterDefinition, headLine, zSurface);
                return zPhreaticLineOnSurface > zSurface
                    ? poreOnsurface * ((zPhreaticLineOnSurface - zSurface) / 3 + zSurface - ZTangent)
                    : 0.0;
            }

            return 0.0;
        }

        private HeadLine GetCurrentPhreaticLine()
        {
            // Phreatic line of the water net or water mesh definition; null for any other option,
            // which makes both free-water terms zero.
            HeadLine headLine = null;
            if (StressModel.WaterDefinition == WaterDefinitionOptions.WaterNet)
            {
                headLine = StressModel.Waternet.PhreaticLine;
            }
            if (StressModel.WaterDefinition == WaterDefinitionOptions.WaterMesh)
            {
                headLine = StressModel.WaterMeshModel.MeshPhreaticLine;
            }

            return headLine;
        }

        private double DetermineWaterMomentOnBarDueToInternPorePressures(bool isLeft, double zRotationalPoint, bool isPassiveSide)
        {
            // Same scheme as DetermineWaterMomentOnCircleEnd, but for the cached centre x and
            // about a given rotation level; the left result is negated.
            double xMid;
            bool isCircleCenterSituatedOnAVerticalVertexBoundary;
            if (isLeft)
            {
                xMid = xMidLeft;
                isCircleCenterSituatedOnAVerticalVertexBoundary = isLeftCircleCenterSituatedOnAVerticalVertexBoundary;
            }
            else
            {
                xMid = xMidRight;
                isCircleCenterSituatedOnAVerticalVertexBoundary = isRightCircleCenterSituatedOnAVerticalVertexBoundary;
            }

            var surfaceHeightAtCircleCenter = this.StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(xMid);
            if (ZTangent >= surfaceHeightAtCircleCenter)
                return 0.0;

            double waterMoment;
            if (isCircleCenterSituatedOnAVerticalVertexBoundary)
            {
                var xMinors = xMid - 1e-6;
                var firstWaterMomentOnVertical = CalculateWaterMomentOnBarDueToInternPorePressuresAtX(xMinors, 
                    zRotationalPoint);

                var xShifted = xMid + 1e-6;
                var secondWaterMomentOnVertical = CalculateWaterMomentOnBarDueToInternPorePressuresAtX(xShifted,
                    zRotationalPoint);

                // Passive takes the smaller and active the larger of the two shifted values; the
                // order of evaluation does not change the result.
                waterMoment = isPassiveSide ? Math.Min(firstWaterMomentOnVertical, secondWaterMomentOnVertical)
                              : Math.Max(firstWaterMomentOnVertical, secondWaterMomentOnVertical);
            }
            else
            {
                waterMoment = CalculateWaterMomentOnBarDueToInternPorePressuresAtX(xMid, zRotationalPoint);
            }

            return isLeft ? -waterMoment : waterMoment;
        }

        private double CalculateWaterMomentOnBarDueToInternPorePressuresAtX(double x, double zRotationalPoint)
        {
            // Sums segment moments about zRotationalPoint over the vertical from the tangent to
            // the surface at x.
            var surfaceHeightAtCircleCenter = this.StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(x);
            var orderedVertexes = GetVertexesInRange(x, ZTangent, surfaceHeightAtCircleCenter);

            var waterMoment = 0.0;
            for (var i = 0; i < orderedVertexes.Length - 1; i++)
            {
                waterMoment += CalculateWaterMomentOnVerticalSegment(x, orderedVertexes[i + 1], orderedVertexes[i], zRotationalPoint);
            }

            return waterMoment;
        }

        private double DetermineWaterMomentOnActiveBarAroundGivenRotationalPoint(double zRotationalPoint)
        {
            // Free plus internal water moment on the active vertical, with the active flag for
            // boundary cases; the caller uses its absolute value.
            return isLeftSidePassive ? DetermineWaterMomentOnBarDueToFreeWater(false) +
                                       DetermineWaterMomentOnBarDueToInternPorePressures(false, zRotationalPoint, false)
                : DetermineWaterMomentOnBarDueToFreeWater(true) +
                  DetermineWaterMomentOnBarDueToInternPorePressures(true, zRotationalPoint, false);
        }

        private double DetermineWaterMomentOnPassiveBarAroundGivenRotationalPoint(double zRotationalPoint)
        {
            // Same for the passive vertical, using the passive flag.
            return isLeftSidePassive ? DetermineWaterMomentOnBarDueToFreeWater(true) + 
                                       DetermineWaterMomentOnBarDueToInternPorePressures(true, zRotationalPoint, true)
                : DetermineWaterMomentOnBarDueToFreeWater(false) +
                  DetermineWaterMomentOnBarDueToInternPorePressures(false, zRotationalPoint, true);
        }

        private static double CalculateHorizontalQuakeForce(SlidingDualCircle slidingCurve, int startSlice, int endSlice)
        {
            // endSlice is inclusive. Called with LeftNumber + 1 to RightNumber − 1, the slices
            // between the two arc resistance ranges.
            var forceQuake = 0.0;
            for (var i = startSlice; i <= endSlice; i++)
            {
                var slice = slidingCurve.Slices[i];
                var fQH = slice.HorizontalSoilQuakeStress * slice.Width;

                forceQuake += fQH;
            }

            return forceQuake;
        }

        private Circle GetCircle(GeometryPoint slidingCircle)
        {
            // Radius is the distance between centre and tangent; used for the geotextile and nail
            // moments of the active circle.
            return new Circle
            {
                Xcentre = slidingCircle.X, Zcentre = slidingCircle.Z, Radius = Math.Abs(slidingCircle.Z - ZTangent)
            };
        }

        private MomentParameters DetermineProperMomentArms(UpliftVanDimensionsHelper upliftVanDimensionsHelper)
        {
            var momentParameters = new MomentParameters();
            // Each arm is the radius minus the height of that side's force above the tangent;
            // active and passive distances go to the left or right arm by isLeftSidePassive.
            if (!isLeftSidePassive)
            {
                momentParameters.ArmLeft = radLeft - upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent;
                momentParameters.ArmRight = radRight - upliftVanDimensionsHelper.PassiveDistanceBetweenForceAndTangent;
            }
            else
            {
                momentParameters.ArmLeft = radLeft - upliftVanDimensionsHelper.PassiveDistanceBetweenForceAndTangent;
                momentParameters.ArmRight = radRight - upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent;
            }

            return momentParameters;
        }

        private UpliftVanDimensionsHelper DetermineProperHeights(SlidingDualCircle slidingCurve, int indexActive, int indexPassive)
        {
            var upliftVanDimensionsHelper = new UpliftVanDimensionsHelper();
            // With the left side active, the active height comes from the right edge of slice
            // indexActive and the passive one from the left edge of slice indexPassive, otherwise
            // the other edges. Given the swapped call in LiftMethod, this reads the right edge of
            // slice LeftNumber and the left edge of slice RightNumber either way.
            if (!isLeftSidePassive)
            {
                upliftVanDimensionsHelper.HeightActive = slidingCurve.Slices[indexActive].TopRightZ - slidingCurve.Slices[indexActive].BottomRightZ;
                upliftVanDimensionsHelper.HeightPassive = slidingCurve.Slices[indexPassive].TopLeftZ - slidingCurve.Slices[indexPassive].BottomLeftZ;
            }
            else
            {
                upliftVanDimensionsHelper.HeightPassive = slidingCurve.Slices[indexPassive].TopRightZ - slidingCurve.Slices[indexPassive].BottomRightZ;
                upliftVanDimensionsHelper.HeightActive = slidingCurve.Slices[indexActive].TopLeftZ - slidingCurve.Slices[indexActive].BottomLeftZ;
            }

            return upliftVanDimensionsHelper;
        }

        private double EvaluateIterationResult(SlidingDualCircle slidingCurve, int numberOfSteps, int numberOfIterations, double fn, bool isSigmaTauAccurate)
        {
            // Checks run in order: tiny driving sum, arm steps at the limit, factor iterations
            // over the limit, then tiny resisting sum or factor below the minimum. The first match
            // sets 9999.999 and logs one warning; the sigma-tau warning is logged on its own and
            // leaves the factor as is.
            double foslift = fn;
            if (Math.Abs(DrivingMoment) < Constants.MinimumAllowedMoment)
            {
                foslift = 9999.999;
                var message = string.Format(
                    LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation),
                        "DrivingMomentTooSmall"), slidingCurve);

                LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
            }
            else if (numberOfSteps >= Constants.CMaxIterUpliftEquilibrium)
            {
                foslift = 9999.999;
                var message = string.Format(
                    LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation),
                        "MaximumNumberOfIterationsIsReachedForMomentEquilibrium"), 15, slidingCurve);

                LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
            }
            else if (numberOfIterations > Constants.CMaxIterationsFoS)
            {
                foslift = 9999.999;
                var message = string.Format(
                    LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation),
                        "MaximumNumberOfIterationsIsReached"), Constants.CMaxIterationsFoS, slidingCurve);

                LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
            }
            else if (Math.Abs(resistingMoment) < Constants.MinimumAllowedMoment || fn < Constants.MinimumAllowedSafetyFactor)
            {
                foslift = 9999.999;
                var message = string.Format(
                    LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation),
                        "ResistingMomentTooSmall"), slidingCurve);

                LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
            }

            if (!isSigmaTauAccurate)
            {
                var message = string.Format
                (
                    LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation),
                        "MaximumNumberOfIterationsForSigmaTauTableIsReached"),
                    Constants.CMaxIterationsSigmaTauTable,
                    slidingCurve
                );

                LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
            }

            return foslift;
        }

        #region Private methods of lift method for de average time

        private int IterateLiftMethod(SlidingDualCircle slidingCurve, 
                                              double relaxationFactor, 
                                              MomentParameters momentParameters, 
                                              UpliftVanDimensionsHelper upliftVanDimensionsHelper, 
                                              double horWaterForce, 
                                              ref double fn, 
                                              ref int numberOfIterations, 
                                              out bool isSigmaTauAccurate)
        {

            // Geotextile and nail moments are computed once, about the active circle and with the
            // driving sum at entry, and stored on the curve with the nail output.
            Circle circle = GetCircle(slidingCurve.ActiveCircle);
            slidingCurve.GeotextileMoment = MomentsCalculation.GetGeoTextilesMoment(circle, DrivingMoment);

            slidingCurve.NailMoment = MomentsCalculation.GetNailMoment(circle, out var nailOutput);
            slidingCurve.Nails = nailOutput;

            // The return value is the left-side geotextile moment and the out value the right-side
            // one; each reinforcement moment goes only to the active side, the other side gets
            // zero.
            var geotextileMomentRight = DetermineCorrectMoments(slidingCurve, out var geoTextileMomentRight, out var nailMomentLeft, out var nailMomentRight);
            // Water moments on the two verticals about the tangent, taken as magnitudes and kept
            // fixed for all iterations.
            var waterMomentActive = Math.Abs(DetermineWaterMomentOnActiveBarAroundGivenRotationalPoint(ZTangent));
            var waterMomentPassive = Math.Abs(DetermineWaterMomentOnPassiveBarAroundGivenRotationalPoint(ZTangent));

            SoilResistanceCalculation soilResistanceCalculation;
            double resistingMomentLeft;
            double resistingMomentRight;
            int numberOfSteps;
            double forceIa;
            double forceIp;
            bool isCalculationConverged;
            do
            {
                // momentParameters is a copy of the caller's struct; DetermineArmsForMoment
                // updates it and the dimensions by ref, so arms and the active distance carry over
                // between iterations.
                ++numberOfIterations;
                momentParameters.FactorOfSafety = fn;
                resistingMoment = 0.0;
                isSigmaTauAccurate = true;

                //Determine the mobilised stress in the calculation
                soilResistanceCalculation =
                    new SoilResistanceCalculation(true, momentParameters.FactorOfSafety, DrivingMoment);

                // Resisting moments of each arc at the assumed factor, over slices 0 to LeftNumber
                // and RightNumber to the last slice.
                resistingMomentLeft =
                    soilResistanceCalculation.CalculateResistingMoment(slidingCurve.Slices, radLeft, 0,
                        slidingCurve.LeftNumber, ref isSigmaTauAccurate);
                resistingMomentRight =
                    soilResistanceCalculation.CalculateResistingMoment(slidingCurve.Slices, radRight,
                        slidingCurve.RightNumber, slidingCurve.Slices.Count - 1,
                        ref isSigmaTauAccurate);

                // Reinforcement moments are added to the arc resistances; the passive side gets
                // zeros from DetermineCorrectMoments.
                momentParameters.LeftResultingMoment = resistingMomentLeft + geotextileMomentRight + nailMomentLeft;
                momentParameters.RightResultingMoment = resistingMomentRight + geoTextileMomentRight + nailMomentRight;

                // Resistance of the middle slices, divided by the assumed factor here and
                // multiplied back in the resisting sum below.
                horForce =
                    soilResistanceCalculation.CalculateResistingForce(slidingCurve.Slices,
                        slidingCurve.LeftNumber + 1, slidingCurve.RightNumber - 1, ref isSigmaTauAccurate) /
                    momentParameters.FactorOfSafety;

                horQuakeForce = CalculateHorizontalQuakeForce(slidingCurve, slidingCurve.LeftNumber + 1,
                    slidingCurve.RightNumber - 1);
                numberOfSteps = 0;

                // Each arc's unbalanced moment over its arm gives its bar force: (|driving| −
                // |resisting|/F)/arm. Arms are refined only when both bar forces are positive.
                DetermineForcesByMomentsEquilibrium(momentParameters, out forceIa, out forceIp);

                //The average active pressure works on the back side of Ip. The other way around with Ia.
                //Repeat this until we find a more or less stable AA' value
                if (forceIa > 0 && forceIp > 0)
                {
                    DetermineArmsForMoment(ref momentParameters, relaxationFactor, waterMomentPassive, waterMomentActive, 
                                                ref upliftVanDimensionsHelper, ref numberOfSteps);
                }

                // Driving and resisting sums are recomputed with the updated arms. Example: a
                // resisting sum of 120 against a driving sum of 100 gives fn = 1.2, the assumed
                // factor of the next iteration.
                DrivingMoment = totDrivingLeft / momentParameters.ArmLeft + totDrivingRight / momentParameters.ArmRight;

                DrivingMoment += horWaterForce;

                resistingMoment = Math.Abs(momentParameters.LeftResultingMoment) / momentParameters.ArmLeft +
                                  Math.Abs(momentParameters.RightResultingMoment) / momentParameters.ArmRight +
                                  Math.Abs(horForce) * momentParameters.FactorOfSafety - Math.Abs(horQuakeForce);

                // CalculateForces must precede the fill call, which copies the fields it sets; the
                // first iteration's forces go to the 0-suffixed properties.
                CalculateForces(momentParameters);

                FillSlidingCurveWithForcesAndMoments(slidingCurve, numberOfIterations);
                fn = resistingMoment / Math.Abs(DrivingMoment);

                // Stops on convergence of the factor, on exceeding the iteration limit or on a too
                // small resisting sum or factor; EvaluateIterationResult tells these apart.
                isCalculationConverged = IsIterativeMethodForSafetyFactorFinished(numberOfIterations, momentParameters.FactorOfSafety, fn);
            }
            while (!isCalculationConverged);

            // Only the step count of the last iteration is returned.
            return numberOfSteps;
        }

        private bool IsIterativeMethodForSafetyFactorFinished(int iterationCount, double safetyFactorAssumed, 
            double safetyFactorCalculated)
        {
            // Reads the field resistingMoment, so it must be called after the current iteration
            // has set it.
            var isSafetyfactorFinished = Math.Abs(safetyFactorCalculated - safetyFactorAssumed) < Constants.AccuracySafetyFactor;
            var isNumberOfIterationsReached = iterationCount > Constants.CMaxIterationsFoS;
            var isResistingMomentTooSmall = Math.Abs(resistingMoment) < Constants.MinimumAllowedMoment || safetyFactorCalculated < Constants.MinimumAllowedSafetyFactor;

            return isSafetyfactorFinished || isNumberOfIterationsReached || isResistingMomentTooSmall;
        }

        private double DetermineCorrectMoments(SlidingDualCircle slidingCurve, out double geotextileMomentRight, 
            out double nailMomentLeft, out double nailMomentRight)
        {
            // Assigns geotextile and nail moments to the active side: left when isLeftSidePassive
            // is false, right otherwise; the other side gets zero. The left geotextile value is
            // returned, the rest come out through the out parameters.
            var geotextileMomentLeft = !isLeftSidePassive ? slidingCurve.GeotextileMoment : 0.0; 
            geotextileMomentRight = isLeftSidePassive ? slidingCurve.GeotextileMoment : 0.0; 
            nailMomentLeft = !isLeftSidePassive ? slidingCurve.NailMoment : 0.0;
            nailMomentRight = isLeftSidePassive ? slidingCurve.NailMoment : 0.0;
            return geotextileMomentLeft;
        }

        private void FillSlidingCurveWithForcesAndMoments(SlidingDualCircle slidingCurve, int numberOfIterations)
        {
            // The first iteration fills the initial force properties; later iterations fill the
            // final forces and moments. If the loop ends after one iteration, only the initial
            // ones are written.
            if (numberOfIterations == 1)
            {
                slidingCurve.ActiveForce0 = activeForce;
                slidingCurve.PassiveForce0 = passiveForce;
                slidingCurve.HorizontalForce0 = horForce;
            }
            else
            {
                slidingCurve.ActiveForce = activeForce;
                slidingCurve.PassiveForce = passiveForce;
                slidingCurve.HorizontalForce = horForce;
                slidingCurve.DrivingMomentActive = activeDrivingMoment;
                slidingCurve.DrivingMomentPassive = passiveDrivingMoment;
                slidingCurve.ResistingMomentActive = activeResistingMoment;
                slidingCurve.ResistingMomentPassive = passiveResistingMoment;
            }
        }

        private void CalculateForces(MomentParameters momentParameters)
        {
            // Same equilibrium as DetermineForcesByMomentsEquilibrium, storing each side's bar
            // force and its driving and resisting moments for the curve.
            if (!isLeftSidePassive)
            {
                activeForce = (Math.Abs(totDrivingLeft) - Math.Abs(momentParameters.LeftResultingMoment) / momentParameters.FactorOfSafety) / momentParameters.ArmLeft;
                passiveForce = (Math.Abs(totDrivingRight) - Math.Abs(momentParameters.RightResultingMoment / momentParameters.FactorOfSafety)) / momentParameters.ArmRight;
                activeDrivingMoment = totDrivingLeft;
                activeResistingMoment = momentParameters.LeftResultingMoment;
                passiveDrivingMoment = totDrivingRight;
                passiveResistingMoment = momentParameters.RightResultingMoment;
            }
            else
            {
                //Passive side is the left side
                passiveForce = (Math.Abs(totDrivingLeft) -
                                Math.Abs(momentParameters.LeftResultingMoment / momentParameters.FactorOfSafety)) /
                               momentParameters.ArmLeft;
                activeForce = (Math.Abs(totDrivingRight) -
                               Math.Abs(momentParameters.RightResultingMoment / momentParameters.FactorOfSafety)) /
                              momentParameters.ArmRight;
                activeDrivingMoment = totDrivingRight;
                activeResistingMoment = momentParameters.RightResultingMoment;
                passiveDrivingMoment = totDrivingLeft;
                passiveResistingMoment = momentParameters.LeftResultingMoment;
            }
        }

        private void DetermineArmsForMoment(ref MomentParameters momentParameters, double relaxationFactor,
                                                        double waterMomentPassive, double waterMomentActive, 
                                                        ref UpliftVanDimensionsHelper upliftVanDimensionsHelper, ref int numberOfSteps)
        {
            double iaProxy;
            double ipProxy;
            double currentActiveDistanceBetweenForceAndTangent;
            do
            {
                // Solves the active force height d from moment balance about the tangent with the
                // passive height fixed at a third of its bar: Ia·d = Ip·Hp/3 + Wp − Wa. Each step
                // first recomputes arms and bar forces with the current d.
                if (!isLeftSidePassive)
                {
                    momentParameters.ArmLeft = radLeft - upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent;
                    momentParameters.ArmRight = radRight - upliftVanDimensionsHelper.PassiveDistanceBetweenForceAndTangent;

                    iaProxy = (Math.Abs(totDrivingLeft) -
                               Math.Abs(momentParameters.LeftResultingMoment /
                                        momentParameters.FactorOfSafety)) / momentParameters.ArmLeft;
                    ipProxy = (Math.Abs(totDrivingRight) -
                               Math.Abs(momentParameters.RightResultingMoment /
                                        momentParameters.FactorOfSafety)) / momentParameters.ArmRight;

                    activeDrivingMoment = totDrivingLeft;
                    activeResistingMoment = momentParameters.LeftResultingMoment;
                    passiveDrivingMoment = totDrivingRight;
                    passiveResistingMoment = momentParameters.RightResultingMoment;
                }
                else
                {
                    momentParameters.ArmLeft = radLeft - upliftVanDimensionsHelper.PassiveDistanceBetweenForceAndTangent;
                    momentParameters.ArmRight = radRight - upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent;

                    iaProxy = (Math.Abs(totDrivingRight) -
                               Math.Abs(momentParameters.RightResultingMoment /
                                        momentParameters.FactorOfSafety)) / momentParameters.ArmRight;
                    ipProxy = (Math.Abs(totDrivingLeft) -
                               Math.Abs(momentParameters.LeftResultingMoment /
                                        momentParameters.FactorOfSafety)) / momentParameters.ArmLeft;

                    activeDrivingMoment = totDrivingRight;
                    activeResistingMoment = momentParameters.RightResultingMoment;
                    passiveDrivingMoment = totDrivingLeft;
                    passiveResistingMoment = momentParameters.LeftResultingMoment;
                }

                // Determine the active height
                currentActiveDistanceBetweenForceAndTangent = upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent;
                // Relaxed update clamped to [0, HeightActive]. Example: old 2, solved 3 and
                // relaxation 0.5 give 2.5; a change under 0.001 ends the loop.
                upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent = (1.0 / 3.0 * ipProxy * upliftVanDimensionsHelper.HeightPassive + waterMomentPassive - waterMomentActive) / iaProxy;
                upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent = currentActiveDistanceBetweenForceAndTangent + relaxationFactor *
                        (upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent - currentActiveDistanceBetweenForceAndTangent);
                upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent = Math.Max(0.0, upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent);
                upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent = Math.Min(upliftVanDimensionsHelper.HeightActive, upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent);

                double currentIaArm = Math.Abs(upliftVanDimensionsHelper.ActiveDistanceBetweenForceAndTangent - currentActiveDistanceBetweenForceAndTangent);
                // The loop also ends at CMaxIterUpliftEquilibrium steps, which
                // EvaluateIterationResult reports as a failed moment equilibrium.
                numberOfSteps = numberOfSteps + 1;
                if (currentIaArm < 0.001)
                {
                    break;
                }
            } while (numberOfSteps < Constants.CMaxIterUpliftEquilibrium);
        }

        private void DetermineForcesByMomentsEquilibrium(MomentParameters momentParameters, out double forceIa, out double forceIp)
        {
            // Bar forces from moment equilibrium of each arc with the current arms and assumed
            // factor: Ia on the active and Ip on the passive side.
            if (!isLeftSidePassive)
            {
                forceIa = (Math.Abs(totDrivingLeft) - Math.Abs(momentParameters.LeftResultingMoment / momentParameters.FactorOfSafety)) / momentParameters.ArmLeft;
                forceIp = (Math.Abs(totDrivingRight) - Math.Abs(momentParameters.RightResultingMoment / momentParameters.FactorOfSafety)) / momentParameters.ArmRight;
            }
            else
            {
                forceIa = (Math.Abs(totDrivingRight) - Math.Abs(momentParameters.RightResultingMoment / momentParameters.FactorOfSafety)) / momentParameters.ArmRight;
                forceIp = (Math.Abs(totDrivingLeft) - Math.Abs(momentParameters.LeftResultingMoment / momentParameters.FactorOfSafety)) / momentParameters.ArmLeft;
            }
        }

        #endregion

        private double DetermineSafetyFactor(SlidingDualCircle slidingCurve)
        {
            // Order matters: the driving moments set the passive side, the circles copy that
            // choice, and LiftMethod uses both. The result is also stored on the curve.
            DetermineDrivingMoments(slidingCurve); 
            DeterminePassiveAndActiveCircles(slidingCurve); 

            slidingCurve.SafetyFactor = LiftMethod(slidingCurve, Constants.RelaxationFactorUpliftMomentEquilibrium);
            return slidingCurve.SafetyFactor;
        }

        /// <summary>
        /// Value type, so copies are independent; DetermineArmsForMoment takes it by ref to keep
        /// its changes.
        /// </summary>
        private struct MomentParameters
        {
            public double ArmLeft;
            public double ArmRight;
            public double LeftResultingMoment;
            public double RightResultingMoment;
            public double FactorOfSafety;
        }

        /// <summary>
        /// Soil heights on the active and passive verticals and the height above the tangent at
        /// which each side's horizontal force acts.
        /// </summary>
        private struct UpliftVanDimensionsHelper
        {
            public double ActiveDistanceBetweenForceAndTangent;
            public double PassiveDistanceBetweenForceAndTangent;
            public double HeightPassive;
            public double HeightActive;
        }

        #endregion
    }
}
