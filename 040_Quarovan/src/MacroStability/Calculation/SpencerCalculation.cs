using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// A SpencerCalculation object can be used to perform a stability calculation according to the 
    /// Spencer criterion. The result of the calculation is a safety factor. 
    /// </summary>
    //This file contains the methods for performing the iteration loop of Spencer.
    //The iteration is required to obtain a correct calculation of the Spencer and moment equilibrium
    public class SpencerCalculation : SlidingCurveCalculation
    {
        /// <summary>
        /// Lower bound of the range used by callers, with CBoundsInc as its step size; neither is
        /// read in this file.
        /// </summary>
        public const int CBoundsMin = 0;
        public const int CBoundsInc = 1;
        /// <summary>
        /// Step in radians for the finite-difference derivative with respect to the interslice
        /// force angle delta.
        /// </summary>
        private const double cDeltaShift = 0.01;
        /// <summary>
        /// Step in the inverse safety factor for the finite-difference derivative; applied as
        /// safety /= 1 + safety*0.01, which lowers 1/safety by exactly 0.01.
        /// </summary>
        private const double cInverseSafetyShift = 0.01;
        private const double cDegreesToRadians = Math.PI / 180.0;
        private SlidingPlane slidingCurve;
        private double delta;
        private double safety;
        private readonly IList<double> assumedNormalStressPerSlice = new List<double>();

        /// <summary>
        /// Only planar sliding curves are accepted; any other SlidingCurve type throws before any
        /// slice data is touched.
        /// </summary>
        public override double GetSafetyFactor(SlidingCurve aSlidingCurve)
        {
            slidingCurve = aSlidingCurve as SlidingPlane;
            if (slidingCurve == null)
            {
                throw new ArgumentException(TranslateHelper.Translate(this, "SlidingCurveShouldBeSlidingPlane"));
            }

            return CalculateStabilityFactor(slidingCurve);
        }

        /// <summary>
        /// Fill the sliding curve, with soil slices, calculated in the specified soil profile and specified stress model.
        /// </summary>
        /// <param name="aSlidingCurve">Sliding curve</param>
        public override void CreateSlices(SlidingCurve aSlidingCurve)
        {
            var createSlices = new SlicesCreator();
            createSlices.Loads.AddRange(StressModel.LineLoads);
            createSlices.Loads.AddRange(StressModel.UniformLoads);
            foreach (var tos in StressModel.TreeOnSlopes)
            {
                if (tos != null)
                {
                    createSlices.Loads.AddRange(tos.UniformLoads);
                }
            }

            createSlices.ChangingPoints.AddRange(StressCalculation.GetVertexPoints());
            createSlices.SetSoilProfile2D(StressModel.SoilProfile);
            createSlices.SetYieldStressField(StressModel.YieldStressField);
            createSlices.SetWaterData(StressModel.WaterDefinition, StressModel.Waternet, StressModel.WaterMeshModel);
            createSlices.SetSurfaceLine(StressModel.SoilProfile.Geometry.SurfaceLine);
            // The slice creator needs both a point string copied from the plane and the plane
            // itself, so FillPlane is called before CreateSpencerSlices.
            createSlices.SpencerPlane = FillPlane((SlidingPlane)aSlidingCurve);
            createSlices.MaximumSliceWidth = aSlidingCurve.MaximumSliceWidth;
            createSlices.CreateSpencerSlices((SlidingPlane)aSlidingCurve);
            // Indices are assigned after the slices exist so that later reordering in ReverseData
            // works on a numbered list.
            aSlidingCurve.SetSliceIndices();
        }

        private static void SwapSlices(int firstIndex, int secondIndex, SlidingCurve aSlidingCurve)
        {
            var temporarySlice = aSlidingCurve.Slices[firstIndex];
            aSlidingCurve.Slices[firstIndex] = aSlidingCurve.Slices[secondIndex];
            aSlidingCurve.Slices[secondIndex] = temporarySlice;
        }

        /// <summary>
        /// Mirrors the problem in x and z so the iteration always runs from the higher top to the
        /// lower top. Running it twice restores the original data, which is why
        /// CalculateStabilityFactor calls it before and after the iteration.
        /// </summary>
        private void ReverseData()
        {
            var leftPoint = new GeometryPoint() { X = slidingCurve.LeftPoint.X, Z = slidingCurve.LeftPoint.Z };
            slidingCurve.LeftPoint.X = -slidingCurve.RightPoint.X;
            slidingCurve.LeftPoint.Z = -slidingCurve.RightPoint.Z;
            slidingCurve.RightPoint.X = -leftPoint.X;
            slidingCurve.RightPoint.Z = -leftPoint.Z;
            foreach (var slice in slidingCurve.Slices)
            {
                slice.Reverse();
            }

            // Integer division already truncates, so with 5 slices the loop swaps pairs (0,4) and
            // (1,3) and leaves the middle slice in place.
            var halfNumberOfSlices = Convert.ToInt32(slidingCurve.Slices.Count / 2);
            for (var i = 0; i < halfNumberOfSlices; i++)
            {
                var backSliceIndex = slidingCurve.Slices.Count - 1 - i;
                SwapSlices(i, backSliceIndex, slidingCurve);
            }
        }

        /// <summary>
        /// This method determines the resultant moment for all slices
        /// </summary>
        private void DetermineResultantMomentForAllSlices()
        {
            foreach (var slice in slidingCurve.Slices)
            {
                slice.ResultantMoment = DetermineResultantMoment(slice);
            }
        }

        /// <summary>
        /// Clamps delta into the range where every slice still has a finite resultant direction.
        /// Without the clamp the Atan-based terms approach plus or minus pi/2 and the Newton step
        /// diverges.
        /// </summary>
        private void ForceSolutionWithinRestraints()
        {
            //It cannot be exactly neccessary to limit deltaMin and deltaMax since 
            //the function Atan only exist for values between -pi/2,pi/2...
            //but towards these limits are steps getting larger and larger...especially
            //for the Bishop formula but it is also for the detached slices (due the Norm component)
            //Hence the algorithm to find a minimum will not find the minimum in most cases
            var inverseSafety = 1 / safety + cInverseSafetyShift;
            var deltaMin = double.MinValue;
            var deltaMax = double.MaxValue;
            for (var i = 0; i < slidingCurve.Slices.Count; i++)
            {
                deltaMin = Math.Max(deltaMin, -Math.PI / 2 - slidingCurve.Slices[i].BottomAngle);
                deltaMax = Math.Min(deltaMax,
                    Math.PI / 2 - Math.Atan(Math.Tan(slidingCurve.Slices[i].PhiCalculated * cDegreesToRadians) * inverseSafety) - slidingCurve.Slices[i].BottomAngle);
            }

            // The margins are asymmetric, 0.02 above deltaMin and 0.01 below deltaMax. If deltaMin
            // + 0.02 exceeds deltaMax - 0.01, the lower bound wins.
            var shiftedDelta = Math.Max(deltaMin + 0.02, Math.Min(delta, deltaMax - 0.01));
            delta = shiftedDelta;
        }

        /// <summary>
        /// This method determines the interslice forces. 
        /// Purpose of iteration first in the force direction: since the magnitude depends on the assumed direction
        /// Purpose of iteration in the temporary Safety value: the resultant force Norm is calculated with auxilary safety value
        /// Purpose of iteration in the direction for forces: estimate the correct safety value and the correct direction
        /// </summary>
        private void DetermineInterSliceForces()
        {
            // The list must hold at least one slice; an empty list throws here.
            var slice = slidingCurve.Slices[0];

            //Give the first slice zero force at the left side
            slice.LeftForce = 0.0;
            slice.LeftForceY = slice.BottomLeftZ;
            slice.LeftForceAngle = delta;

            // All resultant forces are computed first, using the current safety and delta, because
            // the interslice pass below reads ResultantForce of each slice.
            for (var i = 0; i < slidingCurve.Slices.Count; i++)
            {
                slice = slidingCurve.Slices[i];
                slice.TmpSafety = safety;
                slice.ResultantAngle = delta;
                DetermineResultantForce(slice);
            }

            // Each right-hand force becomes the left-hand force of the next slice. The last slice
            // is skipped, so its leftover imbalance stays measurable in DetermineForceImbalance
            // and DetermineMomentImbalance.
            for (var i = 0; i < slidingCurve.Slices.Count - 1; i++)
            {
                slice = slidingCurve.Slices[i];
                DetermineInterSliceForces(slice);
                slidingCurve.Slices[i + 1].LeftForce = slice.RightForce;
                slidingCurve.Slices[i + 1].LeftForceY = slice.RightForceY;
                slidingCurve.Slices[i + 1].LeftForceAngle = slice.RightForceAngle;
            }

            //Give the right side of the last slice zero force
            slice = slidingCurve.Slices[slidingCurve.Slices.Count - 1];
            slice.RightForce = 0.0;
            slice.RightForceY = slice.BottomRightZ;
            slice.RightForceAngle = delta;
        }

        /// <summary>
        /// This method determines the remaining force imbalance at the last slice.
        /// </summary>
        /// <returns>Magnitude of force imbalance</returns>
        private double DetermineForceImbalance()
        {
            var slice = slidingCurve.Slices[slidingCurve.Slices.Count - 1];
            // Sum of the forces on the last slice projected onto the right-force direction. It is
            // zero when the force equilibrium is closed.
            return slice.LeftForce * Math.Cos(slice.LeftForceAngle - slice.RightForceAngle) + slice.ResultantForce * Math.Cos(slice.ResultantAngle - slice.RightForceAngle);
        }

        private double DetermineMomentImbalance()
        {
            var slice = slidingCurve.Slices[slidingCurve.Slices.Count - 1];
            // Moment about the bottom midpoint of the last slice from its resultant moment and
            // left force. It is zero when the moment equilibrium is closed.
            return slice.ResultantMoment + slice.LeftForce * Math.Cos(slice.LeftForceAngle) * (slice.LeftForceY - slice.ZCenterBottom - Math.Tan(slice.LeftForceAngle) * slice.Width / 2);
        }

        /// <summary>
        /// This algorithm will iterate towards two equations simultaneously (that are solved by using a Newton-Raphson iteration).
        /// </summary>
        /// <returns>true if slope indicators are sufficiently small</returns>
        private bool IterateConstantResultantSlopes()
        {
            DetermineInterSliceForces();
            var momentImbalancePreviousSlopeAngle = DetermineMomentImbalance();
            var forceImbalancePreviousSlopeAngle = DetermineForceImbalance();

            // Perturbs delta downward, so the sign in the difference quotient is reversed to give
            // d/d(delta).
            delta -= cDeltaShift;
            DetermineInterSliceForces();

            var momentDerivativeWrtSlopeAngle = (momentImbalancePreviousSlopeAngle - DetermineMomentImbalance()) / cDeltaShift;
            var forceDerivativeWrtSlopeAngle = (forceImbalancePreviousSlopeAngle - DetermineForceImbalance()) / cDeltaShift;

            delta += cDeltaShift;
            // Perturbs 1/safety by +0.01. With safety 2.0, safety becomes 2/(1+0.02), about
            // 1.9608, and 1/safety goes from 0.5 to 0.51.
            safety /= 1.0 + safety * cInverseSafetyShift;
            DetermineInterSliceForces();

            var momentDerivativeWrtSafetyInv = (DetermineMomentImbalance() - momentImbalancePreviousSlopeAngle) / cInverseSafetyShift;
            var forceDerivativeWrtSafetyInv = (DetermineForceImbalance() - forceImbalancePreviousSlopeAngle) / cInverseSafetyShift;
            // This exactly undoes the perturbation above and restores the original safety.
            safety /= 1.0 - safety * cInverseSafetyShift;
            // A zero determinant gives infinite or NaN steps. The caller's iteration cap and the
            // negative-safety check reset safety in that case.
            var determinant = forceDerivativeWrtSafetyInv * momentDerivativeWrtSlopeAngle - momentDerivativeWrtSafetyInv * forceDerivativeWrtSlopeAngle;
            var deltaSafety = (momentDerivativeWrtSlopeAngle * forceImbalancePreviousSlopeAngle - forceDerivativeWrtSlopeAngle * momentImbalancePreviousSlopeAngle) / determinant;
            var deltaSlope = (forceDerivativeWrtSafetyInv * momentImbalancePreviousSlopeAngle - momentDerivativeWrtSafetyInv * forceImbalancePreviousSlopeAngle) / determinant;
            // Convergence is judged on the size of the step, not on the residual imbalances.
            var converged = (Math.Abs(deltaSafety) < Constants.CSafetyAccuracySpencer) && (Math.Abs(deltaSlope) < Constants.CDeltaAccuracySpencer);

            // deltaSafety is a step in 1/safety. For example, safety 2.0 with deltaSafety 0.1
            // gives 1/safety 0.4, so safety becomes 2.5.
            safety /= 1.0 - safety * deltaSafety;
            delta -= deltaSlope;
            return converged;
        }

        //This method calculates the normal stress and the shear stress at the bottom of each slice,
        //using the interslice forces of the converged solution.
        private void GetShearForces()
        {
            foreach (var slice in slidingCurve.Slices)
            {
                // Slices without a bottom length are skipped, because the normal stress divides by
                // ArcLength.
                if (slice.ArcLength <= 0)
                {
                    continue;
                }

                var force1 = slice.LeftForce * Math.Sin(-slice.BottomAngle - slice.LeftForceAngle);
                var force2 = slice.RightForce * Math.Sin(-slice.BottomAngle - slice.RightForceAngle);

                var forceAngle = slice.VPoreOnSurface * slice.VPoreOnSurface + slice.HPoreOnSurface * slice.HPoreOnSurface;
                var intermediateVariable1 = Math.Sqrt(forceAngle);
                var intermediateVariable2 = slice.TotalPorePressure;
                var intermediateVariable3 = Math.Cos(slice.TopAngle - slice.BottomAngle);
                var intermediateVariable4 = Math.Cos(-slice.BottomAngle);
                var intermediateVariable5 = Math.Sin(-slice.BottomAngle);
                var intermediateVariable6 = slice.Weight + slice.ExternalLoad;
                var intermediateVariable7 = slice.ArcLength;
                var intermediateVariable8 = slice.WaterForceOnSliceSide;
                // Negative normal force is clipped to zero before dividing by the arc length, so
                // the normal stress is never negative.
                slice.NormalStress = Math.Max(0, (intermediateVariable1 * intermediateVariable3 - intermediateVariable2 * intermediateVariable7 - intermediateVariable8 * intermediateVariable5 + intermediateVariable6 * intermediateVariable4 - force1 + force2)) / intermediateVariable7;

                // For table soils the shear stress is read directly from the table at the computed
                // normal stress, instead of from the c and phi fitted earlier.
                if (slice.ShearStrengthModel == ShearStrengthModel.SigmaTauTable)
                {
                    slice.SigmaTauTable.DetermineStrengthParametersForGivenSigmaValue(slice.NormalStress, slice.TauMultiplier, out var shearStress, out _, out _);

                    slice.ShearStressCalculated = shearStress;
                }
                else
                {
                    var phiTan = Math.Tan(slice.PhiCalculated * cDegreesToRadians);
                    slice.ShearStressCalculated = slice.NormalStress * phiTan + slice.CohesionCalculated;
                }
            }
        }

        /// <summary>
        /// Iteratively solves for force and moment equilibrium.
        /// </summary>
        /// <param name="spencerPlane">Planar sliding curve</param>
        private double CalculateStabilityFactor(SlidingPlane spencerPlane)
        {
            // The data is reversed only when the left top lies lower than the right top, so the
            // solver always starts at the higher end.
            var calculateFromLeftToRight = slidingCurve.Slices[0].ZCenterTop < slidingCurve.Slices[slidingCurve.Slices.Count - 1].ZCenterTop;
            if (calculateFromLeftToRight)
            {
                ReverseData();
            }

            var iterationsPhiAndStress = 0;
            var phiAndSigmaTauCalculationHasConverged = false;
            // Outer loop refits c and phi from the sigma-tau tables until the assumed and computed
            // normal stresses agree, for at most 6 passes (0 to 5).
            while (!phiAndSigmaTauCalculationHasConverged && iterationsPhiAndStress <= Constants.CMaxIterationsSigmaTauTable)
            {
                DetermineCohesionAndFrictionAngleFromSigmaTauTable(iterationsPhiAndStress == 0);

                var iterations = 0;
                var converged = false;
                // Every pass restarts from a very large safety and delta 0, so the Newton
                // iteration starts over after c and phi change.
                safety = 9999.999;
                delta = 0.0;
                // Resultant moments depend only on slice data, not on safety or delta, so they are
                // computed once per pass.
                DetermineResultantMomentForAllSlices();
                ForceSolutionWithinRestraints();

                while (!converged && (iterations <= Constants.CMaxSpencerIterations))
                {
                    converged = IterateConstantResultantSlopes();
                    ForceSolutionWithinRestraints();
                    iterations++;
                    // Reaching 10 iterations without convergence, or a negative safety, is
                    // reported as the sentinel value 9999.999 rather than an error.
                    if ((!converged && iterations == Constants.CMaxSpencerIterations) || safety < 0)
                    {
                        safety = 9999.999;
                        converged = false;
                        break;
                    }
                }

                // Normal stresses are refreshed only after convergence. Otherwise
                // IsSigmaTauAccurate compares against stale stresses.
                if (converged)
                {
                    DetermineInterSliceForces();
                    GetShearForces();
                }

                phiAndSigmaTauCalculationHasConverged = IsSigmaTauAccurate();
                ++iterationsPhiAndStress;
            }

            if (iterationsPhiAndStress > Constants.CMaxIterationsSigmaTauTable && !phiAndSigmaTauCalculationHasConverged)
            {
                safety = 9999.999;
                var message = string.Format(LocalizationManager.GetTranslatedText(typeof(SpencerCalculation), "MaximumNumberOfIterationsForSigmaTauTableIsReached"), Constants.CMaxIterationsSigmaTauTable, slidingCurve);
                LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
            }

            // Undoes the earlier mirroring so callers see the slices and points in their original
            // order.
            if (calculateFromLeftToRight)
            {
                ReverseData();
            }

            spencerPlane.SafetyFactor = safety;
            spencerPlane.LeftToRight = !calculateFromLeftToRight;

            return safety;
        }

        /// <summary>
        /// The first pass seeds the assumed sigma per slice from its effective stress. Later passes
        /// use the normal stress from the previous solution. The list holds one entry per slice, so
        /// the indices line up.
        /// </summary>
        private void DetermineCohesionAndFrictionAngleFromSigmaTauTable(bool isFirstIteration)
        {
            var anySigmaTauTable = slidingCurve.Slices.Any(slice => slice.ShearStrengthModel == ShearStrengthModel.SigmaTauTable);
            if (!anySigmaTauTable)
            {
                return;
            }

            if (isFirstIteration)
            {
                assumedNormalStressPerSlice.Clear();
            }

            for (var i = 0; i < slidingCurve.Slices.Count; i++)
            {
                if (isFirstIteration)
                {
                    assumedNormalStressPerSlice.Add(slidingCurve.Slices[i].EffectiveStress);
                }
                else
                {
                    assumedNormalStressPerSlice[i] = slidingCurve.Slices[i].NormalStress;
                }

                var isSigmaTauTable = slidingCurve.Slices[i].ShearStrengthModel == ShearStrengthModel.SigmaTauTable;
                if (isSigmaTauTable)
                {
                    slidingCurve.Slices[i].SigmaTauTable.DetermineStrengthParametersForGivenSigmaValue(assumedNormalStressPerSlice[i], slidingCurve.Slices[i].TauMultiplier, out _, out var cohesion, out var frictionAngle);

                    // The uplift reduction factor scales both the cohesion and the friction angle
                    // taken from the table.
                    slidingCurve.Slices[i].CohesionCalculated = cohesion * slidingCurve.Slices[i].UpliftReductionFactor;
                    slidingCurve.Slices[i].PhiCalculated = frictionAngle * slidingCurve.Slices[i].UpliftReductionFactor;
                }
            }
        }

        /// <summary>
        /// Returns true when no slice uses a table. The tolerance is 0.01 in stress units, applied
        /// per slice.
        /// </summary>
        private bool IsSigmaTauAccurate()
        {
            var accuracyReached = true;
            for (var i = 0; i < slidingCurve.Slices.Count; i++)
            {
                var isSigmaTauTable = slidingCurve.Slices[i].ShearStrengthModel == ShearStrengthModel.SigmaTauTable;
                if (isSigmaTauTable)
                {
                    var sigmaDifference = assumedNormalStressPerSlice[i] - slidingCurve.Slices[i].NormalStress;
                    accuracyReached = accuracyReached && Math.Abs(sigmaDifference) < Constants.AccuracySigmaTauTable;
                }
            }

            return accuracyReached;
        }

        //The resultant moment is taken around the mid-bottom coordinate of the slice.
        //It includes the horizontal water pressure on the surface, the horizontal quake force
        //and the moment of the water forces on the slice sides.
        private static double DetermineResultantMoment(Slice slice)
        {
            var returnValue = slice.HPoreOnSurface * (slice.ZCenterTop - slice.ZCenterBottom);
            if (Math.Abs(slice.HorizontalSoilQuakeStress) > 1.0E-9)
            {
                returnValue += slice.HorizontalSoilQuakeStress * slice.Width * (slice.CenterOfGravity - slice.ZCenterBottom);
            }

            returnValue += slice.MomentFromWaterForceOnSliceSideAroundMidBottom;
            return returnValue;
        }

        private static GeometryPointString FillPlane(SlidingPlane slidingPlane)
        {
            var spencerPlane = new GeometryPointString();

            foreach (var point2D in slidingPlane.SpencerSlipPlane)
            {
                var newPoint = new Point2D() { X = point2D.X, Z = point2D.Z };

                spencerPlane.CalcPoints.Add(newPoint);
            }

            return spencerPlane;
        }

        private void DetermineResultantForce(Slice slice)
        {
            var resultantNorm = DetermineResultantNorm(slice);
            var phiEqRad = Math.Atan(Math.Tan(slice.PhiCalculated * cDegreesToRadians) / slice.TmpSafety);
            slice.ResultantForce = resultantNorm / Math.Cos(-slice.BottomAngle - phiEqRad - slice.ResultantAngle);
        }

        //When a cohesive component is present, then this force might become negative and change in direction
        private static double DetermineResultantNorm(Slice slice)
        {
            var normStress = slice.Weight + slice.ExternalLoad;

            // The water force on the top surface is the pressure times the inclined top length,
            // width divided by cos of the top angle.
            var forceAngleFromWater = slice.PoreOnSurface * slice.Width / Math.Cos(-slice.TopAngle);

            var phiEqRad = Math.Atan(Math.Tan(slice.PhiCalculated * cDegreesToRadians) / slice.TmpSafety);

            return forceAngleFromWater * Math.Sin(-slice.BottomAngle + slice.TopAngle - phiEqRad)
                   + normStress * Math.Sin(-slice.BottomAngle - phiEqRad) + slice.HorizontalSoilQuakeStress * slice.Width * Math.Cos(-slice.BottomAngle - phiEqRad)
                   + slice.WaterForceOnSliceSide * Math.Cos(-slice.BottomAngle - phiEqRad) - slice.CohesionCalculated * slice.ArcLength / slice.TmpSafety * Math.Cos(phiEqRad)
                   + slice.TotalPorePressure * slice.ArcLength * Math.Sin(phiEqRad);
        }

        private void DetermineInterSliceForces(Slice slice)
        {
            //This routine calculates the interslice forces
            //We can express the increase in interslice forces as:
            slice.RightForce = slice.LeftForce + slice.ResultantForce;

            //Equilibrium of moments around the midpoint of the bottom of the slice yields the height of the right force:
            var cosSlopeAngle = Math.Cos(slice.ResultantAngle);

            // Moment balance about the bottom midpoint, solved for the height of the right force.
            // A zero RightForce gives an infinite or NaN height.
            slice.RightForceY = (slice.ResultantMoment + slice.LeftForce * cosSlopeAngle * (slice.LeftForceY - slice.ZCenterBottom)
                                 - (slice.LeftForce + slice.RightForce) * Math.Sin(slice.ResultantAngle) * slice.Width / 2.0) / slice.RightForce / cosSlopeAngle + slice.ZCenterBottom;

            slice.RightForceAngle = slice.ResultantAngle;
        }
    }
}
