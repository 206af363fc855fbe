/*
 * Computes a Bishop safety factor for a circular slip surface. CreateSlices passes the stress
 * model's loads, vertex points, soil profile, yield stress field, waternet and surface line to a
 * SlicesCreator, which cuts the circle into slices. GetSafetyFactor accepts only a SlidingCircle
 * and runs BishopMethod. BishopMethod first sets the driving-moment parts and the sliding
 * direction, then sums slice shear resistance along the arc to get resisting over driving moment.
 * Moments, slice stresses and the safety factor are written back onto the circle and its slices,
 * so slices must be created before the factor is asked for.
 */
using System;
using System.Linq;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class BishopCalculation : SlidingCurveCalculation
    {
        /// <summary>
        /// When false, BishopMethod uses its non-iterating branch and stops after one pass.
        /// </summary>
        private readonly bool iterateSafetyFactor =true;

        #region Construct and destruct

        public BishopCalculation(bool iterate)
        {
            iterateSafetyFactor = iterate;
        }

        #endregion

        #region Public methods

        public override void CreateSlices(SlidingCurve slidingCurve)
        {
            // Load stress model
            SlicesCreator slicesCreator = new SlicesCreator();
            // Line loads, uniform loads and the uniform loads of each non-null tree are collected
            // into one load list for slicing.
            slicesCreator.Loads.AddRange(StressModel.LineLoads);
            slicesCreator.Loads.AddRange(StressModel.UniformLoads);
            foreach (TreeOnSlope treeOnSlope in StressModel.TreeOnSlopes.Where(treeOnSlope => treeOnSlope != null))
            {
                slicesCreator.Loads.AddRange(treeOnSlope.UniformLoads);
            }

            // Vertex points from the stress calculation are handed to the slicer as changing
            // points.
            slicesCreator.ChangingPoints.AddRange(StressCalculation.GetVertexPoints());
            slicesCreator.SetSoilProfile2D(StressModel.SoilProfile);
            slicesCreator.SetYieldStressField(StressModel.YieldStressField);
            slicesCreator.SetWaternet(StressModel.Waternet);
            slicesCreator.SetSurfaceLine(StressModel.SoilProfile.Geometry.SurfaceLine);
            slicesCreator.MaximumSliceWidth = slidingCurve.MaximumSliceWidth;
            // The explicit cast throws InvalidCastException if the curve is not a SlidingCircle.
            slicesCreator.CreateBishopSlices((SlidingCircle)slidingCurve);
            // Runs after slicing so the indices match the newly created slice list.
            slidingCurve.SetSliceIndices();
        }

        public override double GetSafetyFactor(SlidingCurve slidingCurve)
        {
            // A non-circle curve gives null here and leads to the translated ArgumentException
            // below.
            var slidingCircle = slidingCurve as SlidingCircle;

            if (slidingCircle != null)
            {
                SlidingCircle slidingCircle1 = slidingCircle;
                return CalculateSafetyFactor(slidingCircle1);
            }

            throw new ArgumentException(TranslateHelper.Translate(this, "SlidingCurveShouldBeCircle"));
        }

        private double BishopMethod(SlidingCircle slidingCircle)
        {
            // Counts passes over the slices; the result checks below rely on it.
            int itel = 0;
            // The non-iterating run uses a stress formula that ignores the current factor.
            bool scale = !iterateSafetyFactor;
            bool doIterate;
            double safetyFactor;

            DetermineDrivingMoments(slidingCircle);
            slidingCircle.ResistingMoment = 0.0;

            double factor = StartValueSafetyFactor;
            // A driving moment under 0.001 in magnitude skips the loop; the result is then
            // replaced by 9999.999 below.
            doIterate = ((Math.Abs(slidingCircle.DrivingMoment) < 0.001)? false: true);
            if (doIterate)
            {
                do
                {
                    itel++;
                    double factorOld = factor;
                    slidingCircle.ResistingMoment = 0.0;

                    for (int i = 0; i < slidingCircle.Slices.Count; i++)
                    {
                        Slice slice = slidingCircle.Slices[i];
                        double cohesion = slice.CohesionCalculated;
                        double tangPh = Math.Tan(slice.PhiCalculated * (Math.PI / 180.0));
                        // Holds the slice bottom angle, used as radians by Cos and Tan below.
                        double tanAlpha = slice.BottomAngle;
                        // The angle is negated for a positive driving moment, so one formula
                        // serves both sliding directions.
                        if (slidingCircle.DrivingMoment > 0.0)
                        {
                            tanAlpha = -tanAlpha;
                        }

                        // Lower bound on the angle. Example: phi 30 degrees and factor 1 give
                        // 0.5*atan(0.577) - 0.785 = -0.524 rad, so the angle is held at -30
                        // degrees or more.
                        double alpha = 0.5 * Math.Atan(tangPh / factor) - Math.PI / 4.0;
                        if (tanAlpha <= alpha)
                        {
                            tanAlpha = alpha;
                        }

                        // Non-iterating branch: normal stress is total stress times cos squared
                        // minus pore pressure, floored at zero, and shear is cohesion plus normal
                        // stress times tan phi.
                        if (scale)
                        {
                            double cosAlpha = Math.Cos(tanAlpha);
                            slice.NormalStress = Math.Max(0.0, slice.TotalStress * cosAlpha * cosAlpha - slice.TotalPorePressure);
                            slice.ShearStress = cohesion + slice.NormalStress * tangPh;
                        }
                        else
                        {
                            // Bishop branch. Example: cohesion 0, effective stress 100, tan phi
                            // 0.5, tan alpha 0.2, factor 1 give shear 50/1.1 = 45.45, at least the
                            // cohesion, and normal stress 100 - 45.45*0.2 = 90.9.
                            tanAlpha = Math.Tan(tanAlpha);
                            slice.ShearStress = Math.Max(cohesion, (cohesion + slice.EffectiveStress * tangPh) /
                               (1.0 + tanAlpha * tangPh / factor));
                            slice.NormalStress = Math.Max(0.0, slice.EffectiveStress - slice.ShearStress * tanAlpha / factor);
                        }
                        // Sums shear times arc length; it becomes a moment after multiplying by
                        // the radius.
                        slidingCircle.ResistingMoment = slidingCircle.ResistingMoment + slice.ArcLength * slice.ShearStress;
                    }
                    // Nail and geotextile moments add straight to the resistance.
                    slidingCircle.ResistingMoment = slidingCircle.ResistingMoment * slidingCircle.Radius + slidingCircle.NailMoment +
                        slidingCircle.GeotextileMoment;
                    // The absolute driving moment keeps the factor's sign independent of the
                    // sliding direction.
                    factor = slidingCircle.ResistingMoment / Math.Abs(slidingCircle.DrivingMoment);
                    if (itel == 1)
                    {
                        // Keeps the first-pass resisting moment, taken with the start value as
                        // factor.
                        slidingCircle.ResistingMomentUniterated = slidingCircle.ResistingMoment;
                    }
                    // Stops once the factor changes by less than 0.001 between passes.
                    if (Math.Abs(factor - factorOld) < 0.001)
                    {
                        doIterate = false;
                    }
                    if (!iterateSafetyFactor)
                    {
                        doIterate = false;
                    }
                    // The loop ends after at most 16 passes.
                    if (itel > 15)
                    {
                        doIterate = false;
                    }
                    // Only the Bishop branch stops early on a near-zero resisting moment or
                    // factor.
                    if (!scale)
                    {
                        if (Math.Abs(slidingCircle.ResistingMoment) < 0.001 || (factor < 0.001))
                        {
                            doIterate = false;
                        }
                    }
                    
                } while (doIterate);
            }
                
            safetyFactor = factor;
            // 9999.999 is returned with an error log entry when the driving moment is too small to
            // divide by.
            if (Math.Abs(slidingCircle.DrivingMoment) < 0.001)
            {
                safetyFactor = 9999.999;
                string message = string.Format(LocalizationManager.GetTranslatedText(typeof(BishopCalculation), "DrivingMomentTooSmall"), 15, slidingCircle);
                LogMessages.Add(new LogMessage(Geo.Common.Standard.LogMessageType.ERROR, this, message));
            }
            else
            {
                // Any run reaching 15 passes gets 9999.999, including one that converged on that
                // pass.
                if (itel >= 15)
                {
                    safetyFactor = 9999.999;
                    // The message text is looked up under UpliftVanCalculation.
                    string message = string.Format(LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation), "MaximumNumberOfIterationsIsReached"), 15, slidingCircle);
                    LogMessages.Add(new LogMessage(Geo.Common.Standard.LogMessageType.ERROR, this, message));
                }
                else
                {
                    // The resisting-moment check applies only to the Bishop branch.
                    if (!scale)
                    {
                        if ((Math.Abs(slidingCircle.ResistingMoment) < 0.001) || (safetyFactor < 0.001))
                        {
                            safetyFactor = 9999.999;
                            string message = string.Format(LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation), "ResistingMomentTooSmall"), slidingCircle);
                            LogMessages.Add(new LogMessage(Geo.Common.Standard.LogMessageType.ERROR, this, message));
                        }
                    }
                }
            }

            return safetyFactor;

        }

        /// <summary>
        /// Fills the circle's soil, water, load, earthquake, nail and geotextile moments and sets
        /// LeftToRight from which side of the centre carries the larger moment.
        /// </summary>
        private void DetermineDrivingMoments(SlidingCircle slidingCircle)
        {
            Circle circle = MomentsCalculation.GetCircle(slidingCircle);
            slidingCircle.SoilMoment = MomentsCalculation.GetSoilMoment(slidingCircle, circle, 0, slidingCircle.Slices.Count);
            slidingCircle.WaterMoment = MomentsCalculation.GetWaterMoment(slidingCircle, circle, 0, slidingCircle.Slices.Count);
            slidingCircle.LoadMoment = MomentsCalculation.GetLoadMoment(circle.Xcentre, circle.Zcentre, circle.XleftSide, circle.XrightSide);

            double soilSurfaceloadMoment = slidingCircle.WaterMoment + slidingCircle.SoilMoment + slidingCircle.LoadMoment;

            slidingCircle.VerticalEarthquakeMoment = MomentsCalculation.GetVerticalEarthquakeMoment(slidingCircle, circle.Xcentre, 0, slidingCircle.Slices.Count);
            slidingCircle.FreeWaterEarthquakeMoment = MomentsCalculation.GetFreeWaterEarthquakeMoment(slidingCircle.WaterMoment);
            slidingCircle.HorizontalEarthquakeMoment = MomentsCalculation.GetHorizontalEarthquakeMoment(slidingCircle, circle, soilSurfaceloadMoment, 0, slidingCircle.Slices.Count, slidingCircle.VerticalEarthquakeMoment, slidingCircle.FreeWaterEarthquakeMoment);
            slidingCircle.EarthquakeMoment = slidingCircle.VerticalEarthquakeMoment + slidingCircle.FreeWaterEarthquakeMoment + slidingCircle.HorizontalEarthquakeMoment;
            // The driving moment is the sum of soil, water, load and the three earthquake parts;
            // nail and geotextile moments are kept separate as resistance.
            slidingCircle.DrivingMoment = soilSurfaceloadMoment + slidingCircle.EarthquakeMoment;
            slidingCircle.NailMoment = MomentsCalculation.GetNailMoment(circle);
            // Must follow the driving moment, which the geotextile moment depends on.
            slidingCircle.GeotextileMoment = MomentsCalculation.GetGeoTextilesMoment(circle, slidingCircle.DrivingMoment);

            int centerSliceIndex = slidingCircle.GetCenterSliceIndex();

            // A centre index of 0 or at least the slice count puts the whole arc on one side, so
            // the direction is set without splitting moments.
            if (centerSliceIndex == 0)
            {
                slidingCircle.LeftToRight = false;
                return;
            }

            if (centerSliceIndex >= slidingCircle.Slices.Count)
            {
                slidingCircle.LeftToRight = true;
                return;
            }
            // Repeats the moment sums for slices from 0 to the centre index, with loads taken from
            // the left circle edge to the centre x.
            double soilMovementArcMoment = MomentsCalculation.GetSoilMoment(slidingCircle, circle, 0, centerSliceIndex);
            double waterMovementArcMoment = MomentsCalculation.GetWaterMoment(slidingCircle, circle, 0, centerSliceIndex);
            double loadMovementArcMoment = MomentsCalculation.GetLoadMoment(circle.Xcentre, circle.Zcentre, circle.XleftSide, circle.Xcentre);

            double centerMomentLeft = soilMovementArcMoment + waterMovementArcMoment + loadMovementArcMoment;

            double verticalEarthQuakeMovingArcMoment = MomentsCalculation.GetVerticalEarthquakeMoment(slidingCircle, circle.Xcentre, 0, centerSliceIndex);
            double waterLateralEarthQuakeMovingArcMoment = MomentsCalculation.GetFreeWaterEarthquakeMoment(waterMovementArcMoment);
            double lateralEarthQuakeMovingArcMoment = MomentsCalculation.GetHorizontalEarthquakeMoment(slidingCircle, circle,
                    centerMomentLeft, 0, centerSliceIndex, verticalEarthQuakeMovingArcMoment,
                    waterLateralEarthQuakeMovingArcMoment);

            double earthQuakeMovingArcMoment = verticalEarthQuakeMovingArcMoment + waterLateralEarthQuakeMovingArcMoment +
                                                lateralEarthQuakeMovingArcMoment;
            double movementArcMoment = soilMovementArcMoment + waterMovementArcMoment + loadMovementArcMoment +
                                       earthQuakeMovingArcMoment;
            // The right-hand part is the total driving moment minus the left-hand part.
            double movementArcMomentRight = slidingCircle.DrivingMoment - movementArcMoment;

            // Ties count as left to right.
            slidingCircle.LeftToRight = Math.Abs(movementArcMoment) >= Math.Abs(movementArcMomentRight);
        }

        /// <summary>
        /// Stores the result on the circle before returning it.
        /// </summary>
        private double CalculateSafetyFactor(SlidingCircle slidingCircle)
        {
            slidingCircle.SafetyFactor = BishopMethod(slidingCircle);
            return slidingCircle.SafetyFactor;
        }

       
        #endregion
    }
}
