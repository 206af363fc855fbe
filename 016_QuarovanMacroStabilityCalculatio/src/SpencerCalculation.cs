/*
 * Computes the safety factor of a SlidingPlane with a two-variable Newton iteration. The unknowns
 * are one inclination delta shared by every interslice force, and the safety factor; the iteration
 * drives the force and moment imbalance left at the last slice towards zero. CreateSlices must run
 * first, building slices from the stress model's loads, soil profile, yield stress field, waternet
 * and the plane's points. GetSafetyFactor stores the plane in a field that every private helper
 * reads. CalculateStabilityFactor mirrors the plane when its first slice top lies lower, then
 * mirrors it back. A run that fails to converge or turns negative ends with 9999.999, which
 * SlidingCurvesProcessor treats as a rejected curve.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class SpencerCalculation : SlidingCurveCalculation
    {
        public const int CBoundsMin = 0;
        public const int CBoundsInc = 1;

        /// <summary>
        /// Step in delta, in radians, for the finite-difference derivatives in
        /// IterateConstantResultantSlopes.
        /// </summary>
        private const double cDeltaShift = 0.01;
        /// <summary>
        /// Step in the inverse safety factor for the other pair of derivatives, also used as a
        /// margin in ForceSolutionWithinRestraints.
        /// </summary>
        private const double cInverseSafetyShift = 0.01;

        /// <summary>
        /// Iteration state read by all private helpers; each GetSafetyFactor call overwrites it.
        /// </summary>
        private double delta;
        private double safety;
        private SlidingPlane slidingCurve;

        public override double GetSafetyFactor(SlidingCurve aSlidingCurve)
        {
            if (!(aSlidingCurve is SlidingPlane))
            {
                throw new ArgumentException(TranslateHelper.Translate(this, @"SlidingCurveShouldBeSlidingPlane"));
            }
            var slidingPlane = (SlidingPlane)aSlidingCurve;
            // The helpers read this field, not the argument, so it must be set before
            // CalculateStabilityFactor.
            slidingCurve = slidingPlane;

            return CalculateStabilityFactor(slidingPlane);
        }

        public override void CreateSlices(SlidingCurve aSlidingCurve)
        {
            var slicesCreator = new SlicesCreator();

            // Add loading
            slicesCreator.Loads.AddRange(StressModel.LineLoads);
            slicesCreator.Loads.AddRange(StressModel.UniformLoads);
            // Null tree entries are skipped; each tree contributes only its uniform loads.
            foreach (TreeOnSlope treeOnSlope in StressModel.TreeOnSlopes)
            {
                if (treeOnSlope != null)
                {
                    slicesCreator.Loads.AddRange(treeOnSlope.UniformLoads);
                }
            }

            slicesCreator.ChangingPoints.AddRange(StressCalculation.GetVertexPoints());
            slicesCreator.SetSoilProfile2D(StressModel.SoilProfile);
            slicesCreator.SetYieldStressField(StressModel.YieldStressField);
            slicesCreator.SetWaternet(StressModel.Waternet);
            slicesCreator.SetSurfaceLine(StressModel.SoilProfile.Geometry.SurfaceLine);
            // The slices creator gets a copy of the plane's points as a GeometryPointString.
            slicesCreator.SpencerPlane = FillPlane((SlidingPlane) aSlidingCurve);
            slicesCreator.MaximumSliceWidth = aSlidingCurve.MaximumSliceWidth;
            slicesCreator.CreateSpencerSlices((SlidingPlane) aSlidingCurve);
            aSlidingCurve.SetSliceIndices();
        }

        private void SwapSlices(int firstIndex, int secondIndex, SlidingCurve aSlidingCurve)
        {
            Slice firstSlice = aSlidingCurve.Slices[firstIndex];
            aSlidingCurve.Slices[firstIndex] = aSlidingCurve.Slices[secondIndex];
            aSlidingCurve.Slices[secondIndex] = firstSlice;
        }

        private void ReverseData()
        {
            int i;
            // Mirrors the plane through the origin: both exit points are negated and exchanged.
            // For example, left (2,5) and right (10,1) become left (-10,-1) and right (-2,-5).
            GeometryPoint tmpVector = new GeometryPoint { X = slidingCurve.LeftPoint.X, Z = slidingCurve.LeftPoint.Z };
            slidingCurve.LeftPoint.X = -slidingCurve.RightPoint.X;
            slidingCurve.LeftPoint.Z = -slidingCurve.RightPoint.Z;
            slidingCurve.RightPoint.X = -tmpVector.X;
            slidingCurve.RightPoint.Z = -tmpVector.Z;

            for (i = 0; i < slidingCurve.Slices.Count; i++)
            {
                slidingCurve.Slices[i].Reverse();
            }

            int j;
            // Swaps each slice in the first half with its mirror. With 5 slices it swaps 0 with 4
            // and 1 with 3, and leaves the middle one in place.
            int sliceCount = Convert.ToInt32(slidingCurve.Slices.Count / 2);
            for (j = 0; j < sliceCount; j++)
            {
                int swapSlice = slidingCurve.Slices.Count - 1 - j;
                SwapSlices(j, swapSlice, slidingCurve);
            }
        }

        private void DetermineResultantMoment()
        {
            int i;
            for (i = 0; i < slidingCurve.Slices.Count; i++)
            {
                slidingCurve.Slices[i].DetermineResultantMoment();
            }
        }

        private void ForceSolutionWithinRestraints()
        {
            int i;
            double inverseSafety = (1.0 / safety) + cInverseSafetyShift;
            const double arctanMax = 1.5707963267948966; // Math.atan double.MaxValue
            const double arctanMin = -1.5707963267948966; // Math.atan double.MinValue

            double maxDeltaLimit = double.MinValue;
            double minDeltaLimit = double.MaxValue;
            for (i = 0; i < slidingCurve.Slices.Count; i++)
            {
                // delta must stay above -π/2 minus each slice's bottom angle, so the largest of
                // these values is the lower limit.
                maxDeltaLimit = Math.Max(maxDeltaLimit, arctanMin - slidingCurve.Slices[i].BottomAngle);
                // Upper limit per slice is π/2, minus the mobilised friction angle atan(tan φ ·
                // inverseSafety), minus the bottom angle; the smallest over all slices is used.
                minDeltaLimit = Math.Min(minDeltaLimit, arctanMax - Math.Atan(Math.Tan(slidingCurve.Slices[i].PhiCalculated * Constants.CDegreeToRad) * inverseSafety) - slidingCurve.Slices[i].BottomAngle);
            }

            // Clamps delta into [lower + 0.02, upper - 0.01]; if those cross, the lower bound wins
            // because Max is applied last. Example: lower -1.0, upper 0.5, delta 0.8 gives
            // Min(0.8, 0.49) = 0.49, then Max(-0.98, 0.49) = 0.49.
            double newDelta = Math.Max(maxDeltaLimit + 0.02, Math.Min(delta, minDeltaLimit - cInverseSafetyShift));
            delta = newDelta;
        }

        private void DetermineInterSliceForces()
        {
            int i;
            Slice tmpSlice = slidingCurve.Slices[0];
            // Boundary condition: no force enters the first slice, and its left force acts at the
            // bottom-left corner.
            tmpSlice.LeftForce = 0.0;
            tmpSlice.LeftForceY = tmpSlice.BottomLeftZ;
            tmpSlice.LeftForceAngle = delta;

            for (i = 0; i < slidingCurve.Slices.Count; i++)
            {
                tmpSlice = slidingCurve.Slices[i];
                tmpSlice.TmpSafety = safety;
                tmpSlice.ResultantAngle = delta;
                tmpSlice.DetermineResultantNorm();
                tmpSlice.DetermineResultantForce();
            }

            for (i = 0; i < slidingCurve.Slices.Count - 1; i++)
            {
                tmpSlice = slidingCurve.Slices[i];
                // Forward pass: each slice's right force becomes the next slice's left force, so
                // slice i+1 depends on slice i.
                tmpSlice.DetermineInterSliceForces();
                slidingCurve.Slices[i + 1].LeftForce = tmpSlice.RightForce;
                slidingCurve.Slices[i + 1].LeftForceY = tmpSlice.RightForceY;
                slidingCurve.Slices[i + 1].LeftForceAngle = tmpSlice.RightForceAngle;
            }

            tmpSlice = slidingCurve.Slices[slidingCurve.Slices.Count - 1];
            // The last slice's right force is fixed at zero rather than computed, so whatever the
            // forward pass leaves unbalanced there is what the imbalance methods measure.
            tmpSlice.RightForce = 0;
            tmpSlice.RightForceY = tmpSlice.BottomRightZ;
            tmpSlice.RightForceAngle = delta;
        }

        private double DetermineForceImbalance()
        {
            Slice tmpSlice = slidingCurve.Slices[slidingCurve.Slices.Count - 1];
            // Adds the last slice's left force and resultant, each projected on its right-force
            // direction; the sum is zero at force equilibrium.
            return tmpSlice.LeftForce * Math.Cos(tmpSlice.LeftForceAngle - tmpSlice.RightForceAngle) + tmpSlice.ResultantForce * Math.Cos(tmpSlice.ResultantAngle - tmpSlice.RightForceAngle);
        }

        private double DetermineMomentImbalance()
        {
            Slice tmpSlice = slidingCurve.Slices[slidingCurve.Slices.Count - 1];
            // Moment about the last slice's bottom centre: its resultant moment plus the
            // horizontal part of the left force. That part is multiplied by a lever arm:
            // LeftForceY minus ZCenterBottom minus tan(angle) times half the width.
            return tmpSlice.ResultantMoment + (tmpSlice.LeftForce * Math.Cos(tmpSlice.LeftForceAngle) * (tmpSlice.LeftForceY - tmpSlice.ZCenterBottom - Math.Tan(tmpSlice.LeftForceAngle) * tmpSlice.Width / 2.0));
        }

        private bool IterateConstantResultantSlopes()
        {
            DetermineInterSliceForces();
            double momentImbalance = DetermineMomentImbalance();
            double forceImbalance = DetermineForceImbalance();

            // partial derivatives
            delta -= cDeltaShift;
            DetermineInterSliceForces();
            double dMdd = (momentImbalance - DetermineMomentImbalance()) / cDeltaShift;
            double dFdd = (forceImbalance - DetermineForceImbalance()) / cDeltaShift;

            // partial derivatives
            delta += cDeltaShift;
            // Raises 1/safety by exactly 0.01. With safety 2, 2 / 1.02 = 1.9608, whose inverse is
            // 0.51. The division after the derivatives restores the old value.
            safety /= 1 + safety * cInverseSafetyShift;
            DetermineInterSliceForces();
            double dMds = (DetermineMomentImbalance() - momentImbalance) / cInverseSafetyShift;
            double dFds = (DetermineForceImbalance() - forceImbalance) / cInverseSafetyShift;
            safety /= 1 - safety * cInverseSafetyShift;

            // Solves the 2x2 Newton system by Cramer's rule for the changes in 1/safety and in
            // delta.
            double det = (dFds * dMdd) - (dFdd * dMds);
            double deltaInverseSafety = ((dMdd * forceImbalance) - (dFdd * momentImbalance)) / det;
            double deltaDelta = ((dFds * momentImbalance) - (dMds * forceImbalance)) / det;
            // Convergence is judged on the size of this step, computed before it is applied.
            bool convergenceSucces = Math.Abs(deltaInverseSafety) < Constants.CSafetyAccuracySpencer && Math.Abs(deltaDelta) < Constants.CDeltaAccuracySpencer;

            // Lowers 1/safety by deltaInverseSafety: the new inverse is (1 - safety·d)/safety =
            // 1/safety - d.
            safety /= 1 - (safety * deltaInverseSafety);
            delta -= deltaDelta;

            return convergenceSucces;
        }

        /// <summary>
        /// Returns true when, at any boundary between two slices, the interslice force acts below
        /// the slice bottom or above its top on the right side. The last slice's right side is
        /// fixed and not tested.
        /// </summary>
        private bool IsInterSliceForceOutsideSlice()
        {
            for (int i = 0; i < slidingCurve.Slices.Count - 1; i++)
            {
                if (slidingCurve.Slices[i].RightForceY < slidingCurve.Slices[i].BottomRightZ || slidingCurve.Slices[i].RightForceY > slidingCurve.Slices[i].TopRightZ)
                {
                    return true;
                }
            }

            return false;
        }

        private void GetShearForces()
        {
            for (int i = 0; i < slidingCurve.Slices.Count; i++)
            {
                Slice curSlice = slidingCurve.Slices[i];
                // Slices with zero arc length are left untouched, which also avoids division by
                // zero.
                if (curSlice.ArcLength > 0)
                {
                    double leftForce = curSlice.LeftForce * Math.Sin(-curSlice.BottomAngle - curSlice.LeftForceAngle);
                    double rightForce = curSlice.RightForce * Math.Sin(-curSlice.BottomAngle - curSlice.RightForceAngle);

                    // Calculate the total external normal stress on the slice:
                    double resHeadforce = Math.Sqrt(curSlice.VPoreOnSurface * curSlice.VPoreOnSurface + curSlice.HPoreOnSurface * curSlice.HPoreOnSurface);
                    double resPorePressure = curSlice.TotalPorePressure;
                    double cosResHead = Math.Cos(curSlice.TopAngle - curSlice.BottomAngle);
                    double cosBottom = Math.Cos(-curSlice.BottomAngle);
                    double resExForce = curSlice.Weight + curSlice.ExternalLoad;
                    // Normal force is built from the water head on the surface, weight plus
                    // external load, and the two interslice forces, less pore pressure along the
                    // base. It is clipped at zero and divided by the base length.
                    curSlice.NormalStress = Math.Max(0, (resHeadforce * cosResHead) - (resPorePressure * curSlice.ArcLength) + (resExForce * cosBottom) - leftForce + rightForce) / curSlice.ArcLength;

                    double tanPhiCalculated = Math.Tan(curSlice.PhiCalculated * Constants.CDegreeToRad);
                    // Mohr-Coulomb strength from the calculated phi and cohesion, divided by the
                    // safety factor.
                    curSlice.ShearStress = ((curSlice.NormalStress * tanPhiCalculated) + curSlice.CohesionCalculated) / safety;
                }
            }
        }

        private double CalculateStabilityFactor(SlidingPlane spencerPlane)
        {
            bool convergenceSucces = false;
            // A first slice whose top centre lies lower than the last one's triggers mirroring;
            // LeftToRight is later stored as the negation of this test.
            bool isLeftToRight = slidingCurve.Slices[0].ZCenterTop < slidingCurve.Slices[slidingCurve.Slices.Count - 1].ZCenterTop;
            if (isLeftToRight)
            {
                ReverseData();
            }
            int iterations = 0;
            // Starting at 9999.999 makes 1/safety nearly zero; delta starts at zero and is then
            // clamped.
            safety = 9999.999;

            delta = 0;
            DetermineResultantMoment();
            ForceSolutionWithinRestraints();

            // At most 10 Newton steps are taken; a tenth step that does not converge ends in the
            // marker value.
            while (!convergenceSucces && iterations <= Constants.CMaxSpencerIterations)
            {
                convergenceSucces = IterateConstantResultantSlopes();
                ForceSolutionWithinRestraints();

                iterations++;
                // A negative safety factor also aborts, with the same result as non-convergence.
                if ((!convergenceSucces && iterations == Constants.CMaxSpencerIterations) || safety < 0.0)
                {
                    safety = 9999.999;
                    convergenceSucces = false;
                    break;
                }
            }
            if (convergenceSucces)
            {
                // Recomputes the forces with the final delta and safety, because the last step and
                // clamp changed them after the last evaluation.
                DetermineInterSliceForces();
            }

            IsInterSliceForceOutsideSlice();
            if (convergenceSucces)
            {
                GetShearForces();
            }

            if (isLeftToRight)
            {
                // Mirrors back so callers see the plane in its original orientation.
                ReverseData();
            }

            spencerPlane.SafetyFactor = safety;
            spencerPlane.LeftToRight = !isLeftToRight;

            return safety;
        }

        /// <summary>
        /// Fill the sliding plane as GeometryPointString for calculations in other modules.
        /// </summary>
        /// <param name="slidingPlane">The SlidingPlane.</param>
        /// <returns>The SlidingPlane as a GeometryPointString.</returns>
        private static GeometryPointString FillPlane(SlidingPlane slidingPlane)
        {
            // Builds new Point2D instances, so the result shares no point objects with the plane.
            GeometryPointString result = new GeometryPointString();
            foreach (Point2D geometryPoint in slidingPlane.SpencerSlipPlane)
            {
                Point2D point = new Point2D { X = geometryPoint.X, Z = geometryPoint.Z };
                result.CalcPoints.Add(point);
            }
            return result;
        }
    }
}
