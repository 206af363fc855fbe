using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.SearchAlgorithms;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// This class contains the code to process sliding curves.
    /// </summary>
    public class SlidingCurvesProcessor
    {
        /// <summary>
        /// The converter to get a search area and a sliding curve from the model.
        /// </summary>
        private readonly SlidingCurveConverter converter = new SlidingCurveConverter();

        /// <summary>
        /// This this list the validations will be perfomed for each slidingcircle.
        /// </summary>
        public List<ISlidingCurveValidator> SlidingCurveValidators { get; } = new List<ISlidingCurveValidator>();

        /// <summary>
        /// This calculation knows what to do with sliding curves and can be used to determine the safety factor
        /// used to search for the best sliding curve.
        /// </summary>
        public SlidingCurveCalculation Calculation { get; set; }

        /// <summary>
        /// The algorithm used for this search.
        /// </summary>
        public ExtremeSearchAlgorithm SearchAlgorithm { get; set; }

        /// <summary>
        /// The algorithm used for the final refinement of the search.
        /// </summary>
        public ExtremeSearchAlgorithm FinalSearchAlgorithm { get; set; }

        /// <summary>
        /// Every valid slip plane evaluated by the searches, with its safety factor, in the order of evaluation.
        /// </summary>
        public List<ICalculatedSlipPlane> CalculatedSlipPlanes { get; } = new List<ICalculatedSlipPlane>();

        /// <summary>
        /// Maximum slice width for sliding curve calculation.
        /// </summary>
        private double maximumSliceWidth;

        /// <summary>
        /// The stability model.
        /// </summary>
        private StabilityModel stabilityModel;

        /// <summary>
        /// This boolean indicates if search algorithms can modify the data container passed by the algorithm.
        /// </summary>
        private bool allowInputModification;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="myStabilityModel">The stability model.</param>
        public void Initialize(StabilityModel myStabilityModel)
        {
            // The model and slice width are captured here; Calculate and GetSafetyFactor depend on
            // Initialize having been called first.
            stabilityModel = myStabilityModel;
            maximumSliceWidth = stabilityModel.MaximumSliceWidth;

            // Validators are appended, never cleared, so calling Initialize twice runs every check
            // twice.
            if (stabilityModel.IsSpencer)
            {
                SlidingCurveValidators.Add(new SmoothSlidingPlaneValidator(
                    stabilityModel.MaxAllowedAngleBetweenSlices,
                    stabilityModel.RequiredForcePointsInSlices));
                SlidingCurveValidators.Add(new AscendingSlidingPlaneValidator());
                SlidingCurveValidators.Add(
                    new SlidingPlaneBelowSurfaceLineValidator(stabilityModel.LastStage.GeometryData.SurfaceLine));
            }
            else if (stabilityModel.IsUpliftVan)
            {
                SlidingCurveValidators.Add(new DualCircleShapeValidator());
            }

            // These validators apply to every model type and run after the shape-specific ones, so
            // a shape rejection is reached first.
            SlidingCurveValidators.Add(new SlidingCurveThroughGeometryValidator());
            SlidingCurveValidators.Add(new SlidingCurveValidator(stabilityModel.SlipPlaneConstraints));
            SlidingCurveValidators.Add(
                new SlidingCurveWithGeometryValidator(stabilityModel.LastStage.GeometryData.SurfaceLine,
                                                      stabilityModel.LastStage.GeometryData.Bottom));
            SlidingCurveValidators.Add(new ForbiddenLinesValidator(stabilityModel.LastStage.ForbiddenLines));
            SlidingCurveValidators.Add(new DirectionValidator(stabilityModel.SlipPlaneConstraints.AllowLeftToRight,
                                                              stabilityModel.SlipPlaneConstraints.AllowRightToLeft));
        }

        /// <summary>
        /// Calculates the best sliding curve.
        /// </summary>
        /// <param name="doProgress">The do progress action.</param>
        /// <param name="doTextualProgress">The do textual progress.</param>
        /// <param name="doBestResultProgress">Do the best result progress.</param>
        /// <returns>The best sliding curve.</returns>
        public SlidingCurve Calculate(DoProgress doProgress = null, DoTextualProgress doTextualProgress = null,
                                      DoBestResultProgress doBestResultProgress = null)
        {
            // The first pass searches the full area defined by the model's own search algorithm
            // setting.
            SearchArea regularArea = converter.GetSearchArea(stabilityModel, stabilityModel.SearchAlgorithm);
            UpdateAllowInputModification(SearchAlgorithm);
            // Each sample's data is the sliding curve built for it, or null when the curve was
            // rejected with the 9999.999 marker.
            ModelSample sample = SearchAlgorithm.FindExtreme(regularArea, GetModelValue, doProgress, doTextualProgress,
                                                             doBestResultProgress);

            if (FinalSearchAlgorithm == null)
            {
                // Without a refinement step the first result is returned as is, which can be null
                // when no sample produced a curve.
                return (SlidingCurve) sample?.Data;
            }

            // The refined area is seeded with the best input of the first pass, so the final
            // search starts from that optimum rather than from defaults.
            SearchArea refinedArea = converter.GetSearchArea(stabilityModel, Data.SearchAlgorithm.FinalSearchAlgorithm);
            for (int i = 0; i < refinedArea.Dimensions.Count; i++)
            {
                refinedArea.Dimensions[i].StartValue = sample.Input[i];
            }

            // The modification flag is recomputed because the final algorithm may be of a
            // different type than the first.
            UpdateAllowInputModification(FinalSearchAlgorithm);
            ModelSample refinedSample = FinalSearchAlgorithm.FindExtreme(refinedArea, GetModelValue, doProgress,
                                                                         doTextualProgress, doBestResultProgress);

            // The refined result is only taken when strictly lower; on a tie the first-pass curve
            // is kept.
            if (refinedSample.ModelValue < sample.ModelValue)
            {
                return (SlidingCurve) refinedSample.Data;
            }

            return (SlidingCurve) sample.Data;
        }

        /// <summary>
        /// Gets the safety factor for the sliding curve.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <returns>The safety factor for the sliding curve.</returns>
        public double GetSafetyFactor(SlidingCurve slidingCurve)
        {
            // set max slice width for the curve
            slidingCurve.MaximumSliceWidth = maximumSliceWidth;
            // Slices must exist before validation because several validators read slice depths and
            // arc lengths.
            Calculation.CreateSlices(slidingCurve);

            // check if sliding curve is valid
            foreach (ISlidingCurveValidator curveValidator in SlidingCurveValidators)
            {
                // The first pass runs only validators that work on unfilled slices, so costly
                // filling and the safety solve are skipped for curves rejected on geometry alone.
                if (!curveValidator.SlicesMustBeFilled() && !curveValidator.IsValid(slidingCurve))
                {
                    // 9999.999 is the rejection marker used throughout; GetModelValue relies on
                    // this exact value to discard the curve.
                    slidingCurve.SafetyFactor = 9999.999;
                    return slidingCurve.SafetyFactor;
                }
            }

            // Filling and solving must happen before the second pass, since those validators
            // inspect filled slices and results.
            Calculation.FillSlices(slidingCurve);
            Calculation.GetSafetyFactor(slidingCurve);

            foreach (ISlidingCurveValidator curveValidator in SlidingCurveValidators)
            {
                if (curveValidator.SlicesMustBeFilled() && !curveValidator.IsValid(slidingCurve))
                {
                    slidingCurve.SafetyFactor = 9999.999;
                    return slidingCurve.SafetyFactor;
                }
            }
            return slidingCurve.SafetyFactor;
        }

        private void UpdateAllowInputModification(ExtremeSearchAlgorithm mySearchAlgorithm)
        {
            // Only genetic and Levenberg-Marquardt searches allow the converter to adjust the
            // input parameters; every other algorithm leaves them untouched.
            allowInputModification = (mySearchAlgorithm is GeneticAlgorithm || mySearchAlgorithm is LevenbergMarquardt);
        }

        private double GetModelValue(double[] parameters, out object data)
        {
            bool useFixedPoint = stabilityModel.SlipCircle.UseFixedPoint;
            GeometryPoint fixedPoint = stabilityModel.SlipCircle.FixedPoint.FixedGeometryPoint;
            GeometryPointString surface = stabilityModel.LastStage.SoilProfile.Geometry.SurfaceLine;
            ModelOptions modelOptions = stabilityModel.ModelOption;
            SpencerSlipPlane innerSpencerSlipPlane = stabilityModel.InnerSpencerSlipPlane;
            SpencerSlipPlane outerSpencerSlipPlane = stabilityModel.OuterSpencerSlipPlane;
            SlidingCurve slidingCurve = converter.GetSlidingCurve(useFixedPoint, fixedPoint, surface, modelOptions,
                                                                  innerSpencerSlipPlane, outerSpencerSlipPlane,
                                                                  parameters, allowInputModification);

            double safetyFactor = GetSafetyFactor(slidingCurve);
            // Any value below the marker counts as a real result; rejected curves return null data
            // so the search cannot select them as best.
            if (safetyFactor < 9999.999)
            {
                AddCalculatedSlipPlane(slidingCurve, safetyFactor);
                data = slidingCurve;
                return safetyFactor;
            }
            data = null;
            return 9999.999;
        }

        private void AddCalculatedSlipPlane(SlidingCurve slidingCurve, double safetyFactor)
        {
            switch (slidingCurve)
            {
                case SlidingCircle circle:
                    CalculatedSlipPlanes.Add(new BishopCalculatedSlipPlane
                    {
                        Center = new Point2D(circle.Center.X, circle.Center.Z), Radius = circle.Radius, SafetyFactor = safetyFactor
                    });
                    break;
                case SlidingDualCircle dualCircle:
                    CalculatedSlipPlanes.Add(new UpliftVanCalculatedSlipPlane
                    {
                        LeftCenter = new Point2D(dualCircle.LeftCircle.X, dualCircle.LeftCircle.Z),
                        RightCenter = new Point2D(dualCircle.RightCircle.X, dualCircle.RightCircle.Z),
                        TangentHeight = dualCircle.TangentLine,
                        SafetyFactor = safetyFactor
                    });
                    break;
                case SlidingPlane plane:
                    CalculatedSlipPlanes.Add(new SpencerCalculatedSlipPlane
                    {
                        SlipPlane = plane.SpencerSlipPlane.Select(p => new Point2D(p.X, p.Z)).ToList(), SafetyFactor = safetyFactor
                    });
                    break;
            }
        }
    }
}
