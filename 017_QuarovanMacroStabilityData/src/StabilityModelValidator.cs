/*
 * Checks a StabilityModel for input problems before a slope stability calculation and returns them
 * as arrays of IValidationResult, with one public Validate method per topic: loads, Spencer slip
 * planes, Bishop circles, Uplift-Van grids and tangent lines, soils, geometry, waternet and model
 * options. Range checks on geometry run in two steps. PopulateErrorList first rebuilds the shared
 * error lists and the three ErrorInput results, reading named properties by reflection through
 * OutsideGeometryAlone. The Validate methods then turn the stored IDs into readable texts through
 * SetValidationResultText. Because those lists and the range texts live in fields, what one call
 * reports depends on the last PopulateErrorList run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Holds one model for its whole lifetime. Each Validate method reads the model's current
    /// state, so the same instance can be asked again after the model has been edited.
    /// </summary>
    public class StabilityModelValidator
    {
        /// <summary>
        /// These ID strings are written into ValidationResult.ID by GetInvalidProperties and
        /// matched by the switch statements in SetValidationResultText and
        /// PopulateValidationResult. A value changed here therefore changes both producer and
        /// consumer together; the strings are compared exactly, spaces included.
        /// </summary>
        private const string greaterThanMax = "GreaterThanMax";
        private const string lessThanMin = "LessThanMin";
        private const string notincreasing = "NotIncreasing";
        private const string cannotBeZero = "CannotBeZero";
        private const string notOnSurface = "Not on surface";
        private const string atSamePoint = "AtSamePoint";
        private const string sameStartAndEndPoint = "Same Start and End Point";

        /// <summary>
        /// The model every check reads; it is set once in the constructor and never replaced, so
        /// the public Model property exposes the same instance.
        /// </summary>
        private readonly StabilityModel model;
        /// <summary>
        /// Built from the same model in the constructor; ValidatePreconsolidationStresses only
        /// forwards to it.
        /// </summary>
        private readonly PreConsolidationStressListValidator preConsolidationStressListValidator;

        /// <summary>
        /// These lists are created once in the constructor and cleared and refilled in place by
        /// PopulateErrorList, so references handed out through the properties or GetErrorList see
        /// each refill.
        /// </summary>
        private readonly List<IValidationResult> spencerSlipPlaneErrorList;
        private readonly List<IValidationResult> uniformLoadErrorList;
        private readonly List<IValidationResult> upliftVanSlipPlaneErrorList;
        private readonly List<IValidationResult> bishopSlipCircleErrorList;
        /// <summary>
        /// Lazily created by the ErrorInputSlipCircle getter and replaced by PopulateErrorList
        /// whenever the model has a slip circle.
        /// </summary>
        private IValidationResult errorInputSlipCircle;

        private IValidationResult errorInputSlipPlaneUpliftVanLeftGridAndTangentLine;
        private IValidationResult errorInputSlipPlaneUpliftVanRightGrid;
        /// <summary>
        /// Suffix texts naming the geometry's X or Z limits, built by PopulateErrorList. They stay
        /// null until PopulateErrorList has run with a soil profile, and SetValidationResultText
        /// appends them to out-of-range messages.
        /// </summary>
        private string isOutsideGeometryX;
        private string isOutsideGeometryZ;

        /// <summary>
        /// A null model throws ArgumentNullException at once. Everything else only allocates: the
        /// four lists are created here so their references never change, and no validation runs
        /// until a Validate method is called.
        /// </summary>
        public StabilityModelValidator(StabilityModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.model = model;
            upliftVanSlipPlaneErrorList = new List<IValidationResult>();
            bishopSlipCircleErrorList = new List<IValidationResult>();
            uniformLoadErrorList = new List<IValidationResult>();
            spencerSlipPlaneErrorList = new List<IValidationResult>();
            preConsolidationStressListValidator = new PreConsolidationStressListValidator(model);
        }

        /// <summary>
        /// The getter never returns null: when the field is empty it stores and returns a new,
        /// empty ValidationResult. Assigning null therefore just makes the next read create a fresh
        /// empty result.
        /// </summary>
        public IValidationResult ErrorInputSlipCircle
        {
            get
            {
                if (errorInputSlipCircle == null)
                {
                    errorInputSlipCircle = new ValidationResult();
                }
                return errorInputSlipCircle;
            }
            set { errorInputSlipCircle = value; }
        }

        /// <summary>
        /// Holds the range problems of the Uplift-Van left grid and, for a fixed tangent line, its
        /// Z values; created lazily like ErrorInputSlipCircle and replaced by PopulateErrorList.
        /// </summary>
        public IValidationResult ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine
        {
            get
            {
                if (errorInputSlipPlaneUpliftVanLeftGridAndTangentLine == null)
                {
                    errorInputSlipPlaneUpliftVanLeftGridAndTangentLine = new ValidationResult();
                }
                return errorInputSlipPlaneUpliftVanLeftGridAndTangentLine;
            }
            set { errorInputSlipPlaneUpliftVanLeftGridAndTangentLine = value; }
        }

        /// <summary>
        /// Holds the range problems of the Uplift-Van right grid; created lazily and replaced by
        /// PopulateErrorList when the model has an Uplift-Van slip plane.
        /// </summary>
        public IValidationResult ErrorInputSlipPlaneUpliftVanRightGrid
        {
            get
            {
                if (errorInputSlipPlaneUpliftVanRightGrid == null)
                {
                    errorInputSlipPlaneUpliftVanRightGrid = new ValidationResult();
                }
                return errorInputSlipPlaneUpliftVanRightGrid;
            }
            set { errorInputSlipPlaneUpliftVanRightGrid = value; }
        }

        public StabilityModel Model
        {
            get { return model; }
        }

        /// <summary>
        /// Returns the live list itself rather than a copy.
        /// </summary>
        public List<IValidationResult> UpliftVanSlipPlaneErrorList
        {
            get { return upliftVanSlipPlaneErrorList; }
        }

        public List<IValidationResult> BishopSlipCircleErrorList
        {
            get { return bishopSlipCircleErrorList; }
        }

        public List<IValidationResult> SpencerSlipPlaneErrorList
        {
            get { return spencerSlipPlaneErrorList; }
        }

        public List<IValidationResult> UniformLoadErrorList
        {
            get { return uniformLoadErrorList; }
        }

        /// <summary>
        /// Maps the object that raised a change to the stored results for it. A UniformLoad gets
        /// the live uniform load list. A GeometryPoint gets the Spencer list, but only when the
        /// point belongs to the first or second Spencer slip plane. A SlipCircle gets a one-item
        /// list, and an Uplift-Van slip plane or any SlipCircleGrid gets both Uplift-Van results. A
        /// null sender or any other type yields a new empty list.
        /// </summary>
        public List<IValidationResult> GetErrorList(object sender)
        {
            var resultList = new List<IValidationResult>();
            if (sender != null)
            {
                if (sender is UniformLoad)
                {
                    return uniformLoadErrorList;
                }
                // A GeometryPoint skips the else branch entirely. A point found in neither of the
                // first two slip planes falls through to the empty list at the end.
                if (sender is GeometryPoint)
                {
                    if (model.SpencerSlipPlanes.Count > 0)
                    {
                        if (model.SpencerSlipPlanes[0].Points.Contains(sender as GeometryPoint))
                        {
                            return SpencerSlipPlaneErrorList;
                        }
                        if (model.SpencerSlipPlanes.Count > 1 && model.SpencerSlipPlanes[1].Points.Contains(sender as GeometryPoint))
                        {
                            return SpencerSlipPlaneErrorList;
                        }
                    }
                }
                else
                {
                    if (sender is SlipCircle)
                    {
                        resultList.Add(ErrorInputSlipCircle);
                        return resultList;
                    }
                    // The test is on the type only, so a SlipCircleGrid belonging to a Bishop slip
                    // circle also receives the two Uplift-Van results.
                    if (sender is SlipPlaneUpliftVan || sender is SlipCircleGrid)
                    {
                        resultList.Add(ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine);
                        resultList.Add(ErrorInputSlipPlaneUpliftVanRightGrid);
                        return resultList;
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Walks every construction stage and checks its uniform loads, line loads and trees on
        /// slopes. Each bad item gives one Error naming the item, with a category string and the
        /// item itself as subject. An empty model gives an empty array.
        /// </summary>
        public IValidationResult[] ValidateLoads()
        {
            var resultList = new List<IValidationResult>();

            //Check if the loads in each construction stage are reasonable
            foreach (ConstructionStage constructionStage in model.ConstructionStages)
            {
                //Uniform load
                foreach (var uniformLoad in constructionStage.UniformLoads)
                {
                    // Check on coordinates are not done. This is to be compliant with Msi
                    if (uniformLoad.Pressure.AlmostZero() || (uniformLoad.XEnd - uniformLoad.XStart).AlmostZero())
                    {
                        // A uniform load is rejected when its pressure or its width (XEnd minus
                        // XStart) is zero as judged by AlmostZero. For example XStart 5 with XEnd
                        // 5 fails even if the pressure is large.
                        var subject = uniformLoad;
                        var text = string.Format(TranslateHelper.Translate(this, "ForceInUniformLoadIsZero"), uniformLoad.Name);
                        resultList.Add(new ValidationResult(ValidationResultType.Error, text, "Uniform loads", subject));
                    }
                }
                //Line load
                foreach (var lineLoad in constructionStage.LineLoads)
                {
                    // A line load fails on zero force or when its centre lies above the stage's
                    // surface line at XCentre. For example, with the surface at Z 3.0 there, a
                    // ZCentre of 3.5 fails and a ZCentre of exactly 3.0 passes, because the
                    // comparison is strict.
                    if (lineLoad.Force.AlmostZero() || lineLoad.ZCentre > constructionStage.SoilProfile.Geometry.SurfaceLine.GetZatX(lineLoad.XCentre))
                    {
                        var subject = lineLoad;
                        var text = string.Format(TranslateHelper.Translate(this, "LineLoadIsInvalid"), lineLoad.Name);
                        resultList.Add(new ValidationResult(ValidationResultType.Error, text, "Line loads", subject));
                    }
                }
                //TreeOnSlope
                foreach (var treeOnSlope in constructionStage.TreeOnSlopes)
                {
                    // A tree on a slope fails when either the wind force or the root zone width is
                    // zero by AlmostZero.
                    if (treeOnSlope.WindForce.AlmostZero() || treeOnSlope.WidthOfRootZone.AlmostZero())
                    {
                        var subject = treeOnSlope;
                        var text = string.Format(TranslateHelper.Translate(this, "ForceOfTreeOnSlopeIsZero"), treeOnSlope.Name);
                        resultList.Add(new ValidationResult(ValidationResultType.Error, text, "Tree on slopes", subject));
                    }
                }
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// Checks the two slip plane constraints against fixed ranges: minimum depth 0 to 100 and
        /// minimum length 0 to 1000. ValidateProperty returns an empty string for a value in range,
        /// and those are dropped here. A depth of 150, for instance, yields one Warning carrying
        /// the above-upper-bound text with 150 and 100; the Warnings have no subject.
        /// </summary>
        public IValidationResult[] ValidateSlipPlaneConstraints()
        {
            var errorList = new List<string>();

            errorList.Add(ValidateProperty(
                model.SlipPlaneConstraints.SlipPlaneMinDepth, 0, 100, "SlipPlaneMinDepth"));

            errorList.Add(ValidateProperty(
                model.SlipPlaneConstraints.SlipPlaneMinLength, 0, 1000, "SlipPlaneMinLength"));

            var validationResults = new List<IValidationResult>();
            foreach (var err in errorList)
            {
                if (err != string.Empty)
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, err));
                }
            }
            return validationResults.ToArray();
        }

        /// <summary>
        /// Reports Spencer slip planes whose points lie outside the geometry, and end points that
        /// are not on the surface, only when the model option is Spencer. A missing soil profile in
        /// the last stage gives an empty result.
        /// </summary>
        public IValidationResult[] ValidateSpencerSlipPlane()
        {
            var resultList = new List<IValidationResult>();

            //Check if soilprofile not exists
            if (model.LastStage.SoilProfile == null)
            {
                return resultList.ToArray();
            }

            if (model.ModelOption == ModelOptions.Spencer)
            {
                // spencerSlipPlaneErrorList is assigned in the constructor, so this method works
                // on whatever the latest PopulateErrorList call left in it. That call happens in
                // ValidateSlipPlaneUpliftVan, ValidateSlipCircle and ValidateUniformLoads; if none
                // of them has run, the list is empty and only the surface checks below can report.
                if (spencerSlipPlaneErrorList == null)
                {
                    PopulateErrorList();
                }
                if (spencerSlipPlaneErrorList == null)
                {
                    return resultList.ToArray();
                }
                var invalidSlipPlanes = new List<SpencerSlipPlane>();
                // Each entry was created by GetInvalidProperties as a ValidationResult for one
                // slip plane point, so this cast holds for lists filled by PopulateErrorList.
                foreach (ValidationResult valresult in spencerSlipPlaneErrorList)
                {
                    foreach (var inValidProperty in valresult.InvalidProperties)
                    {
                        if (inValidProperty.Contains(atSamePoint))
                        {
                            resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                                ((IGeometryObject)valresult.Subject).Name +
                                                                " values are similar to the previous points values",
                                                                valresult.Subject, "Geometry Point", sameStartAndEndPoint));
                        }
                    }
                    // Any LessThanMin or GreaterThanMax ID, whether for X or for Z, marks the
                    // point's owning slip plane as invalid. The cast assumes a point in this list
                    // is owned by a SpencerSlipPlane.
                    if (valresult.ID.Contains(lessThanMin) || valresult.ID.Contains(greaterThanMax))
                    {
                        var point = valresult.Subject as GeometryPoint;
                        if (point != null)
                        {
                            invalidSlipPlanes.Add((SpencerSlipPlane) point.Owner);
                        }
                    }
                }
                // Distinct collapses repeated planes, so a plane with three bad points still gives
                // a single Error.
                foreach (SpencerSlipPlane slipPlane in invalidSlipPlanes.Distinct())
                {
                    string errorValue = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator), "SlipPlaneOutsideProfile");
                    var subject = slipPlane;
                    resultList.Add(new ValidationResult(ValidationResultType.Error, errorValue, "Slip planes", subject));
                }

                // Planes already reported as outside the profile, and planes without points, skip
                // the surface checks, so at most one kind of error is reported per plane.
                foreach (SpencerSlipPlane slipPlane in model.SpencerSlipPlanes)
                {
                    if (!invalidSlipPlanes.Contains(slipPlane) && slipPlane.Points.Count > 0) // No errors
                    {
                        //Point must be on surface line.
                        var subject = slipPlane;
                        string errorValue = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),
                                                                                  "SlipPlaneBeginPointNotOnSurface");
                        GeometryPoint beginPoint = slipPlane.Points[0];
                        // Both heights are rounded to two decimals before comparing. For example,
                        // surface 2.004 and point 2.0 both become 2.00 and pass, while surface
                        // 3.456 (3.46) and point 3.4549 (3.45) differ by 0.01 and fail. Math.Round
                        // here uses its default round-half-to-even rule.
                        if (Math.Abs(Math.Round(model.LastStage.GeometryData.GetSurfaceHeight(beginPoint.X), 2) - Math.Round(beginPoint.Z, 2)) > 1e-9)
                        {
                            resultList.Add(new ValidationResult(ValidationResultType.Error, errorValue,"Slip planes", subject));
                        }
                        errorValue = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator), "SlipPlaneEndPointNotOnSurface");
                        GeometryPoint endPoint = slipPlane.Points[slipPlane.Points.Count - 1];
                        if (Math.Abs(Math.Round(model.LastStage.GeometryData.GetSurfaceHeight(endPoint.X), 2) - Math.Round(endPoint.Z, 2)) > 1e-9)
                        {
                            resultList.Add(new ValidationResult(ValidationResultType.Error, errorValue, "Slip planes", subject));
                        }
                    }
                }
            }
            return resultList.ToArray();

        }

        /// <summary>
        /// Checks that the Spencer slip plane setup fits the search algorithm and returns the first
        /// group of problems found, so a maintainer fixing one warning may see the next one only on
        /// a later call. Non-Spencer models give an empty array.
        /// </summary>
        public IValidationResult[] ValidateSpencer()
        {
            if (model.ModelOption == ModelOptions.Spencer)
            {
                // Any search other than Genetic needs at least one slip plane defined; with none,
                // a single Warning whose subject is the model is returned.
                if (model.SearchAlgorithm != SearchAlgorithm.Genetic && model.SpencerSlipPlanes.Count == 0)
                {
                    string errorValue = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),"NoSlipPlanesDefined");
                    return new[]
                           {
                               new ValidationResult(ValidationResultType.Warning,
                                                    errorValue, model)
                           };
                }
                // Genetic search needs exactly two slip planes. One or three planes, for example,
                // return only this Warning and skip all later checks.
                if (model.SearchAlgorithm == SearchAlgorithm.Genetic && model.SpencerSlipPlanes.Count != 2)
                {
                    string errorValue = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),
                                                                              "NeedTwoSlipPlanes");
                    return new[]
                           {
                               new ValidationResult(ValidationResultType.Warning,
                                                    errorValue, model)
                           };
                }
                // Genetic option problems are returned as a whole, ahead of the point count check
                // below.
                if (model.SearchAlgorithm == SearchAlgorithm.Genetic)
                {
                    IValidationResult[] geneticOptions = ValidateGeneticAlgorithmOptions();
                    if (geneticOptions.Length > 0)
                    {
                        return geneticOptions;
                    }
                }
                // With two planes their point counts must match. For example, 4 and 5 points
                // return one Warning with the first plane as subject.
                if (model.SpencerSlipPlanes.Count == 2 && model.SpencerSlipPlanes[0].Points.Count != model.SpencerSlipPlanes[1].Points.Count)
                {
                    string errorValue = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),
                                                                              "NumberOfPointsInSlipPlanesShouldBeEqual");
                    return new[]
                           {
                               new ValidationResult(ValidationResultType.Warning,
                                                    errorValue, model.SpencerSlipPlanes[0])
                           };
                }
            }
            return new IValidationResult[0];
        }

        /// <summary>
        /// Only runs for Uplift-Van with Grid search. It first converts the stored geometry range
        /// problems of both grids and the tangent line into texts, then adds the plain grid checks
        /// and, for a fixed tangent line, its own checks; all results are Warnings.
        /// </summary>
        public IValidationResult[] ValidateSlipPlaneUpliftVan()
        {
            var resultList = new List<IValidationResult>();
            if (model.ModelOption == ModelOptions.UpliftVan && model.SearchAlgorithm == SearchAlgorithm.Grid)
            {
                if (model.SlipPlaneUpliftVan != null)
                {
                    // Rebuilds every shared error list, not only the Uplift-Van results, before
                    // reading them.
                    PopulateErrorList();
                    if (ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties != null)
                    {
                        foreach (string prop in ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties)
                        {
                            // isHorizontal chooses the X-limits text for the X properties and the
                            // Z-limits text for the rest. The left result also carries
                            // TangentLineZTop and TangentLineZBottom when the tangent line is
                            // fixed.
                            bool isHorizontal = prop == "TangentLineXLeft" || prop == "TangentLineXRight" ||
                                                prop == "GridXLeft" || prop == "GridXRight";
                            resultList.Add(
                                SetValidationResultText(
                                    ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.Subject,
                                    prop, isHorizontal,
                                    ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.ID[
                                        ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties.IndexOf(
                                            prop)]));
                        }
                    }
                    if (ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties != null)
                    {
                        foreach (string prop in ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties)
                        {
                            bool isHorizontal = prop == "GridXLeft" || prop == "GridXRight";
                            resultList.Add(
                                SetValidationResultText(
                                    ErrorInputSlipPlaneUpliftVanRightGrid.Subject,
                                    prop, isHorizontal,
                                    ErrorInputSlipPlaneUpliftVanRightGrid.ID[
                                        ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties.IndexOf(prop)]));
                        }
                    }
                }

                //grid
                if (model.SlipPlaneUpliftVan != null)
                {
                    // The right grid's NaN, count and ordering warnings come before the left
                    // grid's; ValidateSlipCircleGrid uses the name key only as a translated
                    // message prefix.
                    IValidationResult[] rightGridValidationResults = ValidateSlipCircleGrid(model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "RightGrid");
                    IValidationResult[] leftGridValidationResults = ValidateSlipCircleGrid(model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "LeftGrid");
                    resultList.AddRange(rightGridValidationResults);
                    resultList.AddRange(leftGridValidationResults);

                    //tangentline
                    SlipCircleTangentLine tangentLine = model.SlipPlaneUpliftVan.SlipPlaneTangentLine;
                    // The fixed-value checks below are skipped for a variable tangent line, whose
                    // heights are given as boundary heights instead.
                    if (tangentLine.SearchValuesType == SearchValuesType.Fix)
                    {
                        Type myType = typeof(SlipPlaneUpliftVan);
                        string errorValue = LocalizationManager.GetTranslatedText(myType, "ValidationIsNaN");
                        string errorString;

                        // The tangent line count must be at least 1; the int is widened to double
                        // for ValidateProperty, so a count of 0 gives a below-lower-bound Warning.
                        errorString = this.ValidateProperty(
                            model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineNumber, 1, int.MaxValue, "TangentLineNumber");

                        if (!string.IsNullOrEmpty(errorString))
                            resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                                errorString));
                        // A bottom below the lowest point of the soil geometry gives a Warning
                        // that quotes the last stage's Z limits, rounded to three decimals with a
                        // unit text.
                        if (model.LastStage.SoilProfile != null && model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom < 
                            model.LastStage.SoilProfile.Geometry.MinGeometryPointsZ)
                        {
                            errorString = LocalizationManager.GetTranslatedText(this, "TangentLineZBottom") +
                                LocalizationManager.GetTranslatedText(this, "IsOutsideGeometryLimits") +
                                                  this.GetUserValue(model.LastStage.GeometryData.MinGeometryPointsZ) + " - " + this.GetUserValue(model.LastStage.GeometryData.MaxGeometryPointsZ) + " )";

                            resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                                errorString));
                        }
                        // Bottom above top, for example bottom −2 with top −5, gives a Warning
                        // built from three translated pieces.
                        if (model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom >
                            model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop)
                        {
                            errorString = LocalizationManager.GetTranslatedText(this, "TangentLineZBottom") +
                                          LocalizationManager.GetTranslatedText(this, "ValidationIsGreaterThan") +
                                          LocalizationManager.GetTranslatedText(this, "TangentLineZTop");
                            resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                                errorString));
                        }
                        // A NaN bottom or top fails the comparisons above silently, so only these
                        // checks report it.
                        if (double.IsNaN(tangentLine.TangentLineZBottom))
                        {
                            errorString = LocalizationManager.GetTranslatedText(myType, "TangentLineZBottom") + errorValue;
                            resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                                errorString, this));
                        }
                        if (double.IsNaN(tangentLine.TangentLineZTop))
                        {
                            errorString = LocalizationManager.GetTranslatedText(myType, "TangentLineZTop") + errorValue;
                            resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                                errorString, this));
                        }
                    }
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Shared helper for the genetic options: ValidateProperty returns an empty string for a
        /// value in range, and any other text becomes a subjectless Warning.
        /// </summary>
        private void CheckAndAddPropertyWhenNeeded(List<IValidationResult> validationResults,
                                                   double value, double min, double max, string propertyName)
        {
            string errorString = ValidateProperty(value, min, max, propertyName);
            if (!string.IsNullOrEmpty(errorString))
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Warning,
                                                           errorString));
            }
        }

        /// <summary>
        /// Checks each genetic algorithm option against its range, then checks that the crossover
        /// fractions and the mutation fractions each add up to one. Fractions and rates must lie in
        /// 0 to 1, generation count at least 1, population count at least 2, and seed at least 0.
        /// </summary>
        public IValidationResult[] ValidateGeneticAlgorithmOptions()
        {
            var resultList = new List<IValidationResult>();
            if (model.SearchAlgorithm == SearchAlgorithm.Genetic)
            {
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.CrossOverDoublePointFraction, 0, 1, "CrossOverDoublePointFraction");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.CrossOverScatterFraction, 0, 1, "CrossOverScatterFraction");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.CrossOverSinglePointFraction, 0, 1, "CrossOverSinglePointFraction");
                // The elite count may not reach the population size. With a population of 10 the
                // allowed range is 0 to 9, so an elite count of 10 gives a Warning.
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.EliteCount, 0, model.GeneticAlgorithmOptions.PopulationCount - 1, "EliteCount");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.GenerationCount, 1, int.MaxValue, "GenerationCount");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.MutationCreepFraction, 0, 1, "MutationCreepFraction");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.MutationCreepReduction, 0, 1, "MutationCreepReduction");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.MutationInverseFraction, 0, 1, "MutationInverseFraction");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.MutationJumpFraction, 0, 1, "MutationJumpFraction");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.MutationRate, 0, 1, "MutationRate");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.PopulationCount, 2, int.MaxValue, "PopulationCount");
                CheckAndAddPropertyWhenNeeded(resultList, model.GeneticAlgorithmOptions.Seed, 0, int.MaxValue, "Seed");
                
            }
            // The two sum checks sit outside the Genetic condition, so they run for every search
            // algorithm. With a tolerance of 1e-7, fractions 0.5, 0.3 and 0.3 sum to 1.1 and give
            // a Warning, while 0.5, 0.25 and 0.25 pass.
            if (Math.Abs(model.GeneticAlgorithmOptions.CrossOverDoublePointFraction + model.GeneticAlgorithmOptions.CrossOverScatterFraction + model.GeneticAlgorithmOptions.CrossOverSinglePointFraction - 1.0) > 0.0000001)
            {
                string errorString = LocalizationManager.GetTranslatedText(this, "InCorrectSummedValueCrossOverFractions");
                resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                    errorString));
            }

            if (Math.Abs(model.GeneticAlgorithmOptions.MutationCreepFraction + model.GeneticAlgorithmOptions.MutationInverseFraction + model.GeneticAlgorithmOptions.MutationJumpFraction - 1.0) > 0.0000001)
            {
                string errorString = LocalizationManager.GetTranslatedText(this, "InCorrectSummedValueMutationFractions");
                resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                    errorString));
            }
            return resultList.ToArray();
        }
        
        /// <summary>
        /// For Bishop or Fellenius with Grid search, combines the library validation of the slip
        /// circle grid and tangent line with the geometry range problems stored by
        /// PopulateErrorList. A null slip circle or any other model option gives an empty array.
        /// </summary>
        public IValidationResult[] ValidateSlipCircle()
        {
            var resultList = new List<IValidationResult>();
            if (IsBishopVariant() && model.SearchAlgorithm == SearchAlgorithm.Grid)
            {
                if (model.SlipCircle != null)
                {
                    //validate grid
                    resultList.AddRange(Validator.Validate((SlipCircleGrid) model.SlipCircle.SlipCircleGrid));

                    //validate tangentline
                    resultList.AddRange(Validator.Validate(model.SlipCircle.SlipCircleTangentLine));

                    // PopulateErrorList runs after the Validator calls and before
                    // ErrorInputSlipCircle is read, so the stored range result describes the model
                    // as it is now.
                    PopulateErrorList();
                    if (ErrorInputSlipCircle.InvalidProperties != null)
                    {
                        foreach (string prop in ErrorInputSlipCircle.InvalidProperties)
                        {
                            // Only a property named XFixed gets the X-limits text; every other
                            // property is described with the Z limits.
                            bool isHorizontal = prop == "XFixed";
                            resultList.Add(
                                SetValidationResultText(
                                    ErrorInputSlipCircle.Subject,
                                    prop, isHorizontal,
                                    ErrorInputSlipCircle.ID[ErrorInputSlipCircle.InvalidProperties.IndexOf(prop)]));
                        }
                    }
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Plain checks on one grid: each edge must be a number, both point counts must be at least
        /// 1, and left must not exceed right nor bottom exceed top. Every message is prefixed with
        /// the translated gridName and has this validator as subject.
        /// </summary>
        public IValidationResult[] ValidateSlipCircleGrid(SlipCircleGrid slipCircleGrid, string gridName)
        {
            Type myType = typeof(SlipCircleGrid);
            string errorValue = LocalizationManager.GetTranslatedText(myType, "ValidationIsNaN");
            string error;
            // The parameter is overwritten with its translation, so callers pass a translation key
            // such as RightGrid or LeftGrid rather than display text.
            gridName = LocalizationManager.GetTranslatedText(myType, gridName);
            var resultList = new List<IValidationResult>();
            if (double.IsNaN(slipCircleGrid.GridXLeft))
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridXLeft") + errorValue;
                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));
            }
            if (double.IsNaN(slipCircleGrid.GridXRight))
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridXRight") + errorValue;
                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));
            }
            if (double.IsNaN(slipCircleGrid.GridZBottom))
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridZBottom") + errorValue;
                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));
            }
            if (double.IsNaN(slipCircleGrid.GridZTop))
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridZTop") + errorValue;
                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));
            }
            // A grid with 0 points in X, for example, gives a Warning ending in the digit 1 as the
            // lower bound.
            if (slipCircleGrid.GridXNumber < 1)
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridXNumber")
                        + LocalizationManager.GetTranslatedText(myType, "ValidationIsLessThan")
                        + 1.ToString();

                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));
            }

            if (slipCircleGrid.GridZNumber < 1)
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridZNumber")
                        + LocalizationManager.GetTranslatedText(myType, "ValidationIsLessThan")
                        + 1.ToString();

                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));
            }

            // For example, GridXLeft 10 with GridXRight 5 gives a Warning. Comparisons with NaN
            // are false, so an edge already reported as NaN adds no ordering warning.
            if (slipCircleGrid.GridXLeft > slipCircleGrid.GridXRight)
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridXLeft")
                        + LocalizationManager.GetTranslatedText(myType, "ValidationIsGreaterThan")
                        + gridName + LocalizationManager.GetTranslatedText(myType, "GridXRight");

                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));

            }

            if (slipCircleGrid.GridZBottom > slipCircleGrid.GridZTop)
            {
                error = gridName + LocalizationManager.GetTranslatedText(myType, "GridZBottom")
                        + LocalizationManager.GetTranslatedText(myType, "ValidationIsGreaterThan")
                        + gridName + LocalizationManager.GetTranslatedText(myType, "GridZTop");

                resultList.Add(new ValidationResult(ValidationResultType.Warning, error, this));
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// For Bishop, Spencer, Fellenius and Uplift-Van models, combines each uniform load's own
        /// validation with the geometry range messages taken from uniformLoadErrorList. Other model
        /// options give an empty array.
        /// </summary>
        public IValidationResult[] ValidateUniformLoads()
        {
            var resultList = new List<IValidationResult>();
            if (model.ModelOption == ModelOptions.Bishop || model.ModelOption == ModelOptions.Spencer ||
                model.ModelOption == ModelOptions.Fellenius ||
                model.ModelOption == ModelOptions.UpliftVan)
            {
                foreach (ConstructionStage cs in model.ConstructionStages)
                {
                    foreach (UniformLoad uniformLoad in cs.UniformLoads)
                    {
                        resultList.AddRange(Validator.Validate(uniformLoad));
                    }
                    // PopulateValidationResult calls PopulateErrorList, which rebuilds
                    // uniformLoadErrorList from the uniform loads of all stages, not only the
                    // current one. XStart is passed as the key that gets the X-limits text.
                    resultList.AddRange(PopulateValidationResult(uniformLoadErrorList, "XStart"));
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Checks the soil of every layer in the last stage's soil profile, choosing the parameter
        /// checks from the shear strength models used above and below the phreatic level. It then
        /// checks POP values of fixed soil stresses when the yield stress field uses OCR/POP. A
        /// missing profile gives an empty array.
        /// </summary>
        public IValidationResult[] ValidateSoilSurfaces()
        {
            var resultList = new List<IValidationResult>();

            //Check if soilprofile not exists
            if (model.LastStage.SoilProfile == null)
            {
                return resultList.ToArray();
            }
            //validate each SoilLayer2D
            if (model.LastStage.SoilProfile.Surfaces.Count > 0)
            {
                foreach (SoilLayer2D soilLayer2D in model.LastStage.SoilProfile.Surfaces)
                {
                    // A layer without soil gives a Warning naming the layer; none of its parameter
                    // checks run.
                    if (soilLayer2D.Soil == null)
                    {
                        resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                            soilLayer2D.Name + " does not have soil", "Soil surface.",
                                                            soilLayer2D));
                    }
                    else
                    {
                        // A model counts when it is used on either side of the phreatic level, so
                        // a soil that is SHANSEP only below the phreatic level still has its
                        // cohesion and friction angle checked.
                        bool isSuAle = soilLayer2D.Soil.ShearStrengthAbovePhreaticLevelModel ==
                                       ShearStrengthModel.SHANSEP ||
                                       soilLayer2D.Soil.ShearStrengthBelowPhreaticLevelModel ==
                                       ShearStrengthModel.SHANSEP;

                        bool isCpcAle = soilLayer2D.Soil.ShearStrengthAbovePhreaticLevelModel ==
                                        ShearStrengthModel.CuPc ||
                                        soilLayer2D.Soil.ShearStrengthBelowPhreaticLevelModel ==
                                        ShearStrengthModel.CuPc;

                        // A soil using the Su table has its strength increase exponent checked
                        // against 0 to 1, and its table contents checked by ValidateSuTableValues.
                        if (soilLayer2D.Soil.ShearStrengthAbovePhreaticLevelModel == ShearStrengthModel.SuTable
                            || soilLayer2D.Soil.ShearStrengthBelowPhreaticLevelModel == ShearStrengthModel.SuTable)
                        {
                            resultList.AddRange(
                                ValidateSoilProperty(soilLayer2D.Soil.StrengthIncreaseExponent, 0, 1, soilLayer2D.Name,
                                                     "StrengthIncreaseExponent"));
                            resultList.AddRange(this.ValidateSuTableValues(soilLayer2D.Soil.SuTableCurve));
                        }

                        // SHANSEP soils need non-negative cohesion and a friction angle of 0 to 89
                        // degrees. A friction angle of 90, for example, gives a Warning prefixed
                        // with the layer name.
                        if (isSuAle)
                        {
                            //Check if Cohesion is used
                            resultList.AddRange(ValidateSoilProperty(soilLayer2D.Soil.Cohesion, 0, double.PositiveInfinity,
                                                                     soilLayer2D.Name, "Cohesion"));
                            //Check if FrictionAngle is used
                            resultList.AddRange(ValidateSoilProperty(soilLayer2D.Soil.FrictionAngle, 0, 89, soilLayer2D.Name, "FrictionAngle"));
                        }

                        // CuPc soils need an exponent of 0 to 1 and a non-negative RatioCuPc up to
                        // 1e9.
                        if (isCpcAle)
                        {
                            resultList.AddRange(ValidateSoilProperty(soilLayer2D.Soil.StrengthIncreaseExponent, 0, 1, soilLayer2D.Name, "StrengthIncreaseExponent"));
                            resultList.AddRange(ValidateSoilProperty(soilLayer2D.Soil.RatioCuPc, 0, 1e09, soilLayer2D.Name, "RatioCuPc"));
                        }
                        // Both unit weights are checked for every layer that has soil, whatever
                        // its model; they must be at least 0.001, so 0 fails.
                        resultList.AddRange(ValidateSoilProperty(soilLayer2D.Soil.BelowPhreaticLevel, 0.001, 
                            double.PositiveInfinity, soilLayer2D.Name, "BelowPhreaticLevel"));
                        resultList.AddRange(ValidateSoilProperty(soilLayer2D.Soil.AbovePhreaticLevel, 0.001, 
                            double.PositiveInfinity, soilLayer2D.Name, "AbovePhreaticLevel"));
                    }
                }
            }


            // Only fixed soil stresses whose soil uses CuPc on either side of the phreatic level
            // are checked; their POP must not be negative.
            if (model.LastStage.YieldStressField.InterpolationType == StressValueType.OcrPop)
            {
                foreach (FixedSoilStress fixedSoilStress in model.LastStage.SoilStresses)
                {
                    if (fixedSoilStress.Soil.ShearStrengthAbovePhreaticLevelModel ==
                        ShearStrengthModel.CuPc ||
                        fixedSoilStress.Soil.ShearStrengthBelowPhreaticLevelModel ==
                        ShearStrengthModel.CuPc)
                    {
                        resultList.AddRange(ValidateSoilProperty(
                            fixedSoilStress.CenterStressValue.POP, 0, double.PositiveInfinity, fixedSoilStress.Soil.Name,
                            "POP"));
                    }
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Checks an Su table in order: first effective stress equal to 0, no negative values, at
        /// least one effective stress above 0, and effective stresses strictly ascending. Each
        /// failure is a separate Warning, so one table can give several. An empty table gives only
        /// the empty-table Warning.
        /// </summary>
        private IEnumerable<ValidationResult> ValidateSuTableValues(SuTableCurve suTableCurve)
        {
            var validationList = new List<ValidationResult>();
            
            if (suTableCurve.SuTablePoints.Any())
            {
                // The int literal 0 is widened to double for the comparison, so only an exact 0.0
                // passes; a first value of 0.001 gives a Warning.
                if (!suTableCurve.SuTablePoints[0].EffectiveStress.Equals(0))
                {
                    validationList.Add(new ValidationResult(ValidationResultType.Warning,
                                                "Su table first point must have an effective stress of 0"));
                }

                if (suTableCurve.ContainsNegatives())
                {
                    validationList.Add(new ValidationResult(ValidationResultType.Warning,
                        "Su table contains negative values, which is not allowed"));
                }

                if (suTableCurve.ContainsEffectiveStressThatAreOnlyZeros())
                {
                    validationList.Add(new ValidationResult(ValidationResultType.Warning,
                        "At least 1 point of the Su table must have an effective stress higher than 0"));
                }

                if (suTableCurve.EffectiveStressValuesAreNotStrictlyAscending())
                {
                    validationList.Add(new ValidationResult(
                        ValidationResultType.Warning, "Values of effective stress defined in the Su table are not strictly ascending"));
                }
            }
            else
            {
                validationList.Add(new ValidationResult(
                    ValidationResultType.Warning, "Su Table curve was not defined. List of values is empty"));
            }

            return validationList;
        }

        /// <summary>
        /// Wraps ValidateProperty for soils. A failing value gives a one-item list whose Warning
        /// text is the layer or soil name, a colon and the message, for example "Clay: ..."; a
        /// value in range gives an empty list.
        /// </summary>
        private IEnumerable<ValidationResult> ValidateSoilProperty(double x, double min, double max, string surfaceName, string propName)
        {
            var validationList = new List<ValidationResult>();
            string errorString = ValidateProperty(x, min, max, propName);
            if (errorString != string.Empty)
            {
                validationList.Add(new ValidationResult(ValidationResultType.Warning,
                                                        surfaceName + ": " + errorString));
            }
            return validationList;
        }

        /// <summary>
        /// Returns an empty string when the value is within min and max inclusive, and otherwise a
        /// translated message with the translated property name filled in. For example, x 120 with
        /// range 0 to 100 gives the above-upper-bound text filled with the name, 120 and 100.
        /// </summary>
        private string ValidateProperty(double x, double min, double max, string propName)
        {
            string errorString = string.Empty;
            // NaN is tested first because both range comparisons are false for NaN, and without
            // this branch a NaN would pass as valid.
            if (double.IsNaN(x))
            {
                errorString = string.Format(TranslateHelper.Translate(this, "Validation::IsNaN"),
                                            TranslateHelper.Translate(this, propName));
            }
            else if (x < min)
            {
                errorString = string.Format(TranslateHelper.Translate(this, "Validation::IsBelowLowerBound"),
                                            TranslateHelper.Translate(this, propName), x, min);
            }
            else if (x > max)
            {
                errorString = string.Format(TranslateHelper.Translate(this, "Validation::IsAboveUpperBound"),
                                            TranslateHelper.Translate(this, propName), x, max);
            }
            return errorString;
        }

        /// <summary>
        /// Warns when no trial circle could reach the surface line. For Bishop or Fellenius it
        /// tests circles around the four corners of the slip circle grid. For Uplift-Van it tests
        /// each of the two grids and stops at the first grid that fails. A missing profile, or one
        /// without surfaces, gives an empty array.
        /// </summary>
        public IValidationResult[] ValidateIntersectionCircleAndSurfaceLine()
        {
            var resultList = new List<IValidationResult>();

            //Check if soilprofile not exists
            if (model.LastStage.SoilProfile == null || model.LastStage.SoilProfile.Surfaces.Count == 0)
            {
                // Past this point the profile is known to exist, so the repeated null checks below
                // always pass.
                return resultList.ToArray();
            }

            // The Bishop branch reads model.SlipCircle with no null check, so a Bishop or
            // Fellenius model is expected to have a slip circle here.
            if (model.LastStage.SoilProfile != null && IsBishopVariant())
            {
                // Get the distance from begin and end of the surface line to gridLeftX
                double lengthToNotIntersectLeftBegin = GetDistance(model.SlipCircle.SlipCircleGrid.GridXLeft,model.SlipCircle.SlipCircleGrid.GridZBottom,
                                                            model.SlipCircle.SlipCircleGrid.GridXLeft,model.SlipCircle.SlipCircleTangentLine.TangentLineZBottom);
                // Both points share GridXLeft, so GetDistance reduces to the vertical gap: for the
                // grid top this is |GridZTop − TangentLineZTop|, and for the grid bottom
                // |GridZBottom − TangentLineZBottom|. The same radii serve the right corners,
                // which have the same heights.
                double lengthToNotIntersectLeftEnd = GetDistance(model.SlipCircle.SlipCircleGrid.GridXLeft,model.SlipCircle.SlipCircleGrid.GridZTop,
                                                            model.SlipCircle.SlipCircleGrid.GridXLeft,model.SlipCircle.SlipCircleTangentLine.TangentLineZTop);
                GeometryPointString g1 = model.LastStage.GeometryData.SurfaceLine;
                // The Warning is added only when all four corner circles cross the surface line's
                // calculation points fewer than twice. For example, if only the top-right circle
                // cuts the surface in two points, nothing is reported.
                if (LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXLeft, model.SlipCircle.SlipCircleGrid.GridZTop, lengthToNotIntersectLeftEnd, g1.CalcPoints).Count < 2
                    && LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXRight, model.SlipCircle.SlipCircleGrid.GridZTop, lengthToNotIntersectLeftEnd, g1.CalcPoints).Count <2
                    && LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXLeft, model.SlipCircle.SlipCircleGrid.GridZBottom, lengthToNotIntersectLeftBegin, g1.CalcPoints).Count < 2
                    && LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXRight, model.SlipCircle.SlipCircleGrid.GridZBottom, lengthToNotIntersectLeftBegin, g1.CalcPoints).Count < 2)
                {
                    resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                        LocalizationManager.GetTranslatedText(model.SlipCircle.SlipCircleTangentLine,
                            "Validation::NoIntersection")));
                }
            }

            if (model.LastStage.SoilProfile != null && model.IsUpliftVan && model.SlipPlaneUpliftVan!=null)
            {
                double tangentLineZBottom;
                double tangentLineZTop;
                // For a variable tangent line the two heights come from the extremes of
                // BoundaryHeights. Both heights are tried for every corner below, so which one is
                // called bottom does not change the outcome.
                if (model.SlipPlaneUpliftVan.SlipCircleTangentLine.SearchValuesType == SearchValuesType.Variable)
                {
                    tangentLineZBottom = model.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Max().Height;
                    tangentLineZTop = model.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Min().Height;
                }
                else
                {
                    tangentLineZBottom = model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom;
                    tangentLineZTop = model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop;
                }
                GeometryPointString g1 = model.LastStage.GeometryData.SurfaceLine;
                // Each grid passes as soon as one of its four corners, with either tangent height,
                // gives a circle cutting the surface in at least two points, so up to eight
                // circles are tried per grid.
                foreach (SlipCircleGrid scg in new[] {model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, model.SlipPlaneUpliftVan.SlipPlaneRightGrid})
                {
                    var pointsToCheck = new List<Point2D>();
                    pointsToCheck.Add(new Point2D(scg.GridXLeft, scg.GridZTop));
                    pointsToCheck.Add(new Point2D(scg.GridXLeft, scg.GridZBottom));
                    pointsToCheck.Add(new Point2D(scg.GridXRight, scg.GridZTop));
                    pointsToCheck.Add(new Point2D(scg.GridXRight, scg.GridZBottom));
                    bool found = false;
                    foreach (var pointToCheck in pointsToCheck)
                    {
                        foreach (var tangentLineToCheck in new[] {tangentLineZBottom, tangentLineZTop})
                        {
                            // Same X on both ends, so the radius is the vertical distance from the
                            // corner down or up to the tangent height.
                            var lengthToNotIntersection = this.GetDistance(pointToCheck.X, pointToCheck.Z, pointToCheck.X, tangentLineToCheck);
                            if (LineHelper.IntersectionPointsWithCircle(pointToCheck.X, pointToCheck.Z, lengthToNotIntersection, g1.CalcPoints).Count >= 2)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                            break;
                    }
                    // The first grid with no crossing circle adds one Warning and ends the loop,
                    // so at most one Warning comes from this branch.
                    if (!found)
                    {
                        resultList.Add(new ValidationResult(ValidationResultType.Warning,
                                                        LocalizationManager.GetTranslatedText(model.SlipCircle.SlipCircleTangentLine,
                                                                                              "Validation::NoIntersection")));
                        break;
                    }
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Reports an Error when the largest trial circle, running from the top of the grid down to
        /// the lowest tangent line, would reach past the left or right end of the geometry. Circle
        /// size and the distance to the surface end are compared as squares, so no square root is
        /// needed. A missing profile or one without surfaces gives an empty array.
        /// </summary>
        public IValidationResult[] ValidateAllSlidingCurvesWithinSurfaceLine()
        {
            var resultList = new List<IValidationResult>();

            //Check if soilprofile not exists
            if (model.LastStage.SoilProfile == null || model.LastStage.SoilProfile.Surfaces.Count == 0)
            {
                return resultList.ToArray();
            }

            if (model.LastStage.SoilProfile != null && IsBishopVariant())
            {
                // Get the distance from begin and end of the surface line to gridLeftX
                GeometryPointString g1 = model.LastStage.GeometryData.SurfaceLine;
                // The radius is the vertical span from grid top to tangent bottom, for example 10
                // − 2 = 8; Math.Abs keeps it positive when the tangent line lies above the grid
                // top.
                double lengthToNotIntersectLeftToEnd = model.SlipCircle.SlipCircleGrid.GridZTop - model.SlipCircle.SlipCircleTangentLine.TangentLineZBottom;
                lengthToNotIntersectLeftToEnd = Math.Abs(lengthToNotIntersectLeftToEnd);
                double xDiffLeftToend = model.SlipCircle.SlipCircleGrid.GridXLeft - model.LastStage.GeometryData.Left;
                double yDiffLeftToEnd = model.SlipCircle.SlipCircleGrid.GridZTop - g1.GetZatX(model.LastStage.GeometryData.Left);


                // The distance runs from the grid's top-left corner to the surface point at the
                // geometry's left boundary. For example, with GridXLeft 5, left boundary 0 and
                // surface Z 6 there, dx is 5 and dz is 4, so 64 > 25 + 16 gives the Error.
                if (lengthToNotIntersectLeftToEnd * lengthToNotIntersectLeftToEnd > (xDiffLeftToend * xDiffLeftToend + yDiffLeftToEnd * yDiffLeftToEnd ))
                {
                    resultList.Add(new ValidationResult(ValidationResultType.Error,
                                                        LocalizationManager.GetTranslatedText(
                                                            GetType(), "NoIntersectionForAllSlidingPlanes")));
                }

                // The same test on the right, from the grid's top-right corner to the surface at
                // the geometry's right boundary; a model can receive both Errors.
                double xDiffRightToend = model.SlipCircle.SlipCircleGrid.GridXRight - model.LastStage.GeometryData.Right;
                double yDiffRightToEnd = model.SlipCircle.SlipCircleGrid.GridZTop - g1.GetZatX(model.LastStage.GeometryData.Right);

                if (lengthToNotIntersectLeftToEnd*lengthToNotIntersectLeftToEnd >
                    (xDiffRightToend*xDiffRightToend + yDiffRightToEnd*yDiffRightToEnd))
                {
                    resultList.Add(new ValidationResult(ValidationResultType.Error,
                                                        LocalizationManager.GetTranslatedText(
                                                            GetType(), "NoIntersectionForAllSlidingPlanes")));
                }
            }

            if (model.LastStage.SoilProfile != null && model.IsUpliftVan && model.SlipPlaneUpliftVan != null)
            {

                // Get the distance from begin and end of the surface line to gridLeftX
                GeometryPointString g1 = model.LastStage.GeometryData.SurfaceLine;
                // This radius uses the top of the left Uplift-Van grid.
                double lengthToNotIntersectLeftToEnd = model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop - model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom;
                lengthToNotIntersectLeftToEnd = Math.Abs(lengthToNotIntersectLeftToEnd);
                // The left end is tested from the top-left corner of the left grid and the right
                // end from the top-right corner of the right grid, using the same squared-radius
                // comparison as the Bishop branch.
                double xDiffLeftToend = model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft - model.LastStage.GeometryData.Left;
                double yDiffLeftToEnd = model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop - g1.GetZatX(model.LastStage.GeometryData.Left);


                if (lengthToNotIntersectLeftToEnd * lengthToNotIntersectLeftToEnd > (xDiffLeftToend * xDiffLeftToend + yDiffLeftToEnd * yDiffLeftToEnd))
                {
                    resultList.Add(new ValidationResult(ValidationResultType.Error,
                                                        LocalizationManager.GetTranslatedText(
                                                            GetType(), "NoIntersectionForAllSlidingPlanes")));
                }

                double xDiffRightToend = model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight - model.LastStage.GeometryData.Right;
                double yDiffRightToEnd = model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop - g1.GetZatX(model.LastStage.GeometryData.Right);

                if (lengthToNotIntersectLeftToEnd * lengthToNotIntersectLeftToEnd >
                    (xDiffRightToend * xDiffRightToend + yDiffRightToEnd * yDiffRightToEnd))
                {
                    resultList.Add(new ValidationResult(ValidationResultType.Error,
                                                        LocalizationManager.GetTranslatedText(
                                                            GetType(), "NoIntersectionForAllSlidingPlanes")));
                }
            }




            return resultList.ToArray();
        }

        /// <summary>
        /// Collects tangent line warnings for the slip circle under Bishop or Fellenius, or for the
        /// Uplift-Van slip plane otherwise. For other options the array is empty; both Bishop and
        /// Uplift-Van paths read their object without a null check.
        /// </summary>
        public IValidationResult[] ValidateTangentLine()
        {
            var resultList = new List<IValidationResult>();
            if (IsBishopVariant())
            {
                resultList.AddRange(this.GetTangentLineValidationErrors(model.SlipCircle.SlipCircleTangentLine));
            }
            else if (model.IsUpliftVan)
            {
                resultList.AddRange(this.GetTangentLineValidationErrors(model.SlipPlaneUpliftVan.SlipCircleTangentLine));
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Delegates to the validator created from the same model in the constructor.
        /// </summary>
        public IValidationResult[] ValidatePreconsolidationStresses()
        {
            return this.preConsolidationStressListValidator.Validate();
        }

        /// <summary>
        /// Compares the last stage's stated left and right boundaries with the outermost geometry
        /// points. For example, Left 0 with a smallest point X of 0.002 exceeds the 1e-3 tolerance
        /// and gives a Warning.
        /// </summary>
        public IValidationResult[] ValidateGeometryBoundaries()
        {
            var resultList = new List<IValidationResult>();
            GeometryData geometry = model.LastStage.GeometryData;
            if (Math.Abs(geometry.MinGeometryPointsX - geometry.Left) > 1e-3)
            {
                string errorValue = LocalizationManager.GetTranslatedText(this, "GeometryLeftBoundaryInvalid");
                resultList.Add(new ValidationResult(ValidationResultType.Warning, errorValue, this));
            }

            if (Math.Abs(geometry.MaxGeometryPointsX - geometry.Right) > 1e-3)
            {
                string errorValue = LocalizationManager.GetTranslatedText(this, "GeometryRightBoundaryInvalid");
                resultList.Add(new ValidationResult(ValidationResultType.Warning, errorValue, this));
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// Adds one Error when the last stage has no current waternet; the subject is this
        /// validator rather than the stage.
        /// </summary>
        public IValidationResult[] ValidateWaternetInfo()
        {
            var resultList = new List<IValidationResult>();
            if (model.LastStage.GeotechnicsData.CurrentWaternet == null)
            {
                string errorValue = LocalizationManager.GetTranslatedText(this, "WaternetMissing");
                resultList.Add(new ValidationResult(ValidationResultType.Error, errorValue, "Waternet", this));
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Requires a daily waternet, modelled as a second construction stage, when any stage uses
        /// calculated undrained shear strength and the model says a daily waternet is needed.
        /// </summary>
        public IValidationResult[] ValidateDailyInfo()
        {
            var shearStrengthOption = model.ConstructionStages.Any(p => p.IsCuCalculatedUsed());

            var resultList = new List<IValidationResult>();
            // All three conditions must hold: for example, one stage using calculated Cu with
            // IsDailyWaternetRequired set gives the Error, while two stages give nothing.
            if (shearStrengthOption && (model.ConstructionStages.Count < 2)
                && model.IsDailyWaternetRequired)
            {
                string errorValue = LocalizationManager.GetTranslatedText(this, "WaternetDailyMissing");
                resultList.Add(new ValidationResult(ValidationResultType.Error, errorValue, "Waternet Daily", this));
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// Checks per construction stage which loads and reinforcements the chosen model option
        /// supports. Each finding is a Warning or Error with the stage as subject. Spencer then
        /// adds Warnings for geotextiles, line loads and trees on slopes.
        /// </summary>
        public IValidationResult[] ValidateModelOptions()
        {
            var result = new List<IValidationResult>();

            foreach (ConstructionStage stage in model.ConstructionStages)
            {
                // Nails are accepted only for Bishop and Fellenius; a stage with nails under any
                // other option gives one Warning.
                if (model.ModelOption != ModelOptions.Bishop && model.ModelOption != ModelOptions.Fellenius && stage.Nails.Count > 0)
                {
                    const string errorValue = "NailsAreNotAllowed";
                    var subject = stage;
                    string translatedText = LocalizationManager.GetTranslatedText(this, errorValue);
                    result.Add(new ValidationResult(ValidationResultType.Warning, translatedText, "ConstructionStages", subject));
                }

                // For a stage with geotextiles exactly one geotextile message appears: this Error
                // for non-Spencer options, or the Spencer Warning further down.
                if (stage.Geotextiles.Count > 0 && model.ModelOption != ModelOptions.Spencer)
                {
                    const string errorValue = "GeotextilesAreNotFullyTested";
                    var subject = stage;
                    string translatedText = LocalizationManager.GetTranslatedText(this, errorValue);
                    result.Add(new ValidationResult(ValidationResultType.Error, translatedText, "ConstructionStages", subject));
                }

                if (stage.Earthquake != null)
                {
                    // Any non-zero earthquake factor, in either sign, gives the Error; a stage
                    // whose earthquake has all three factors at zero passes.
                    if (Math.Abs(stage.Earthquake.FreeWaterFactor) > 0 || Math.Abs(stage.Earthquake.VerticalQuakeFactor) > 0 || Math.Abs(stage.Earthquake.HorizontalQuakeFactor) > 0)
                    {
                        const string errorValue = "EarthquakeIsNotFullyTested";
                        var subject = stage;
                        string translatedText = LocalizationManager.GetTranslatedText(this, errorValue);
                        result.Add(new ValidationResult(ValidationResultType.Error, translatedText, "ConstructionStages", subject));
                    }
                }
            }

            // A separate pass over the stages, so for Spencer a stage's messages are grouped after
            // those of the first loop for all stages.
            if (model.ModelOption == ModelOptions.Spencer)
            {
                foreach (ConstructionStage stage in model.ConstructionStages)
                {
                    if (stage.Geotextiles.Count > 0)
                    {
                        const string errorValue = "GeotextilesAreNotAllowed";
                        var subject = stage;
                        string translatedText = LocalizationManager.GetTranslatedText(this, errorValue);
                        result.Add(new ValidationResult(ValidationResultType.Warning, translatedText, "ConstructionStages", subject));
                    }

                    if (stage.LineLoads.Count > 0)
                    {
                        const string errorValue = "LineLoadsAreNotAllowed";
                        var subject = stage;
                        string translatedText = LocalizationManager.GetTranslatedText(this, errorValue);
                        result.Add(new ValidationResult(ValidationResultType.Warning, translatedText, "ConstructionStages", subject));
                    }

                    if (stage.TreeOnSlopes.Count > 0)
                    {
                        const string errorValue = "TreeOnSlopesAreNotAllowed";
                        var subject = stage;
                        string translatedText = LocalizationManager.GetTranslatedText(this, errorValue);
                        result.Add(new ValidationResult(ValidationResultType.Warning, translatedText, "ConstructionStages", subject));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Turns one stored ID into a readable Warning, setting the property and ID again on the
        /// result. Range IDs add the X or Z limits text prepared by PopulateErrorList. A
        /// GeometryPoint is promoted to an Error whose subject becomes the point's owner. An ID not
        /// listed below keeps the ID itself as its text.
        /// </summary>
        private IValidationResult SetValidationResultText(object inValidObject, string property, bool isHorizontal, string invalidType)
        {
            var seperatorString = TranslateHelper.Translate(this, "Validation::DataInValid");
            var result = new ValidationResult(ValidationResultType.Warning, invalidType, inValidObject, property, invalidType);

            switch (invalidType)
            {
                case lessThanMin:
                case greaterThanMax:
                    result.AddPropertyAndId(property, invalidType);
                    // isOutsideGeometryX and isOutsideGeometryZ are only set by PopulateErrorList,
                    // so callers run it first; when it has never run with a soil profile, this
                    // part is null and concatenates as empty.
                    string restrictedPart = isHorizontal ? isOutsideGeometryX : isOutsideGeometryZ;

                    // The owner's ToString, lower-cased, fills the message format together with
                    // the property and the limits text.
                    if (inValidObject is GeometryPoint)
                    {
                        string subject =
                            ((GeometryPoint) inValidObject).Owner.ToString().ToLower();
                        string translatedMessage = TranslateHelper.Translate(this, "Validation::DataInValidFormat");
                        result.Text = string.Format(translatedMessage, "GeometryPoint", subject, property,
                                                    restrictedPart);
                        result.MessageType = ValidationResultType.Error;
                        result.Subject = ((GeometryPoint) inValidObject).Owner;
                    }
                    else if (inValidObject is IGeometryObject)
                    {
                        // Objects that are not geometry objects, such as the slip circle grids,
                        // fall to the last branch and use their ToString.
                        result.Text = ((IGeometryObject) inValidObject).Name + seperatorString + property + " " +
                                      restrictedPart;
                    }
                    else
                    {
                        result.Text = inValidObject + seperatorString + property + " " + restrictedPart;
                    }

                    break;
                // The not-increasing, cannot-be-zero and not-on-surface cases cast to
                // IGeometryObject, so they expect a subject that implements it.
                case notincreasing:
                    result.AddPropertyAndId(property, notincreasing);
                    result.Text = ((IGeometryObject)inValidObject).Name + seperatorString + property + TranslateHelper.Translate(this, "Validation::ValueNotIncreasing");
                    break;
                case cannotBeZero:
                    result.AddPropertyAndId(property, cannotBeZero);
                    string errorValue = TranslateHelper.Translate(this, "Validation::DataInValidFormat2");
                    result.Text = string.Format(errorValue, ((IGeometryObject)inValidObject).Name, property);
                    break;
                case notOnSurface:
                    result.AddPropertyAndId(property, notOnSurface);
                    var translatedText = TranslateHelper.Translate(this, "Validation::DataInValidFormat3");
                    result.Text = string.Format(translatedText, ((IGeometryObject)inValidObject).Name, property);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Refreshes all error lists, then turns every stored range, ordering, zero or
        /// not-on-surface ID into a result through SetValidationResultText. Other IDs, such as
        /// AtSamePoint, are skipped. The property equal to propertyKey gets the X limits and the
        /// rest the Z limits.
        /// </summary>
        private IEnumerable<IValidationResult> PopulateValidationResult(IEnumerable<IValidationResult> errorInputList, string propertyKey)
        {
            var resultList = new List<IValidationResult>();
            // Callers pass one of the field lists, which this call clears and refills in place, so
            // the ToArray below reads the fresh contents.
            PopulateErrorList();
            IValidationResult[] items = errorInputList.ToArray();
            foreach (ValidationResult valresult in items)
            {
                foreach (string inValidProperty in valresult.InvalidProperties)
                {
                    bool isHorizontal = inValidProperty == propertyKey;
                    // IndexOf finds the first occurrence, so a property listed twice, for example
                    // X with both LessThanMin and NotIncreasing, reads the first ID on both
                    // passes.
                    int index = valresult.InvalidProperties.IndexOf(inValidProperty);
                    switch (valresult.ID[index])
                    {
                        case lessThanMin:
                        case greaterThanMax:
                            resultList.Add(SetValidationResultText(
                                valresult.Subject,
                                inValidProperty, isHorizontal,
                                valresult.ID[index]));
                            break;
                        case notincreasing:
                            resultList.Add(SetValidationResultText(
                                valresult.Subject,
                                inValidProperty, isHorizontal,
                                valresult.ID[index]));
                            break;
                        case cannotBeZero:
                            resultList.Add(SetValidationResultText(
                                valresult.Subject,
                                inValidProperty, isHorizontal,
                                valresult.ID[index]));
                            break;
                        case notOnSurface:
                            resultList.Add(SetValidationResultText(
                                valresult.Subject,
                                inValidProperty, isHorizontal,
                                valresult.ID[index]));
                            break;
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Yields warnings lazily; callers use AddRange, which enumerates at once. Nothing is
        /// produced unless the tangent line is fixed and the search is Grid. The three checks are
        /// independent, so one line can give several warnings.
        /// </summary>
        private IEnumerable<IValidationResult> GetTangentLineValidationErrors(SlipCircleTangentLine slipCircleTangentLine)
        {
            if (slipCircleTangentLine.SearchValuesType == SearchValuesType.Fix && model.SearchAlgorithm == SearchAlgorithm.Grid)
            {
                // A single tangent line needs equal top and bottom: for example one line with top
                // −2 and bottom −5 is reported.
                if (slipCircleTangentLine.TangentLineNumber == 1 && 
                    !slipCircleTangentLine.TangentLineZTop.AlmostEquals(slipCircleTangentLine.TangentLineZBottom))
                {
                    yield return new ValidationResult(ValidationResultType.Warning,
                                                        LocalizationManager.GetTranslatedText(
                                                            slipCircleTangentLine, "Validation::TangentLineNotValid"));
                }
                if (slipCircleTangentLine.TangentLineZTop < slipCircleTangentLine.TangentLineZBottom)
                {
                    yield return new ValidationResult(ValidationResultType.Warning,
                                                        LocalizationManager.GetTranslatedText(
                                                            slipCircleTangentLine, "Validation::TangentLineBottomHigherThanTop"));
                }
                if (slipCircleTangentLine.TangentLineNumber == 0)
                {
                    yield return new ValidationResult(ValidationResultType.Warning,
                                                        LocalizationManager.GetTranslatedText(
                                                            slipCircleTangentLine, "Validation::NoTangentLine"));
                }
            }
        }

        /// <summary>
        /// Rounds to three decimals and appends a space and the text of UnitType.Meter; for example
        /// 12.34567 becomes 12.346 followed by that unit text.
        /// </summary>
        private string GetUserValue(double value)
        {
            string userUnit = UnitType.Meter.ToString();
            return Math.Round(value, 3) + " " + userUnit;
        }

        #region Populate List

        /// <summary>
        /// Rebuilds all shared error state from the model: one entry per Spencer slip plane point
        /// and per uniform load, plus the slip circle and both Uplift-Van results. Everything is
        /// cleared first, so stale entries never survive a call.
        /// </summary>
        private void PopulateErrorList()
        {
            // The lists are cleared in place rather than replaced, because their references are
            // handed out by the properties and by GetErrorList.
            spencerSlipPlaneErrorList.Clear();
            uniformLoadErrorList.Clear();
            ErrorInputSlipCircle.ClearValidationResult();
            ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.ClearValidationResult();
            ErrorInputSlipPlaneUpliftVanRightGrid.ClearValidationResult();

            // Without a soil profile the method stops with everything cleared and leaves the
            // limits texts as they were.
            if (model.LastStage.SoilProfile == null) return;
            isOutsideGeometryX = LocalizationManager.GetTranslatedText(this, "IsOutsideGeometryLimits") +
                                  GetUserValue(model.LastStage.GeometryData.MinGeometryPointsX) + " - " + GetUserValue(model.LastStage.GeometryData.MaxGeometryPointsX) + " )";
            isOutsideGeometryZ = LocalizationManager.GetTranslatedText(this, "IsOutsideGeometryLimits") +
                                  GetUserValue(model.LastStage.GeometryData.MinGeometryPointsZ) + " -  " + GetUserValue(model.LastStage.GeometryData.MaxGeometryPointsZ) + " )";
            // The last stage's highest geometry point is the upper Z limit for slip plane points,
            // uniform loads and the slip circle tangent line.
            double maxZ = model.LastStage.GeometryData.MaxGeometryPointsZ;
            foreach (SpencerSlipPlane slipPlane in model.SpencerSlipPlanes)
            {
                foreach (GeometryPoint p in slipPlane.Points)
                {
                    // Entries are added even for points without problems, so list order follows
                    // point order; only entries with stored IDs produce messages later.
                    spencerSlipPlaneErrorList.Add(GetInvalidProperties(p, maxZ));
                }
            }
            foreach (ConstructionStage cs in model.ConstructionStages)
            {
                foreach (UniformLoad uniformLoad in cs.UniformLoads)
                {
                    uniformLoadErrorList.Add(GetInvalidProperties(uniformLoad, maxZ));
                }
            }
            if (model.SlipCircle != null)
            {
                ErrorInputSlipCircle = GetInvalidProperties(model.SlipCircle, maxZ);
            }
            if (model.SlipPlaneUpliftVan != null)
            {
                // The Uplift-Van results get 10000000 as upper Z limit, so only the lower Z limit
                // and the X limits can flag their properties in practice.
                ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine = GetInvalidProperties(model.SlipPlaneUpliftVan, 10000000);
                ErrorInputSlipPlaneUpliftVanRightGrid = GetInvalidProperties(model.SlipPlaneUpliftVan.SlipPlaneRightGrid, 10000000);
            }
        }

        /// <summary>
        /// Builds a ValidationResult listing each offending property with its ID, choosing the
        /// checks by the object's type. Its subject is set to the object, even when nothing is
        /// wrong or the object is null. The slip circle and grid branches read the model's own
        /// objects rather than the argument.
        /// </summary>
        private IValidationResult GetInvalidProperties(object objectToBeValidated, double maxZ)
        {
            var result = new ValidationResult();
            if (objectToBeValidated != null)
            {
                if (objectToBeValidated is UniformLoad)
                {
                    var uniformLoad = objectToBeValidated as UniformLoad;

                    WriteInvalidPropertiesOutsideGeometry(ref result, uniformLoad, "XStart", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, uniformLoad, "XEnd", true, maxZ);
                }
                else if (objectToBeValidated is GeometryPoint)
                {
                    var point = objectToBeValidated as GeometryPoint;
                    // Only the first two Spencer slip planes are searched, and the second one only
                    // when there are exactly two; a point in neither gets no checks.
                    if (model.SpencerSlipPlanes.Count > 0 && point != null)
                    {
                        int index = -1;
                        int slipPlaneIndex = -1;
                        bool hasError = false;
                        if (model.SpencerSlipPlanes[0].Points.Contains(point))
                        {
                            index = model.SpencerSlipPlanes[0].Points.IndexOf(point);
                            slipPlaneIndex = 0;
                            hasError = true;
                        }
                        else if (model.SpencerSlipPlanes.Count == 2 && model.SpencerSlipPlanes[1].Points.Contains(point))
                        {
                            index = model.SpencerSlipPlanes[1].Points.IndexOf(point);
                            slipPlaneIndex = 1;
                            hasError = true;
                        }
                        if (hasError)
                        {
                            // The X limit is checked here directly rather than through
                            // WriteInvalidPropertiesOutsideGeometry; the result is the same pair
                            // of IDs.
                            if (OutsideGeometryAlone(point, "X", true, maxZ) != "UnKnown")
                            {
                                //If the point has a X value lesser than minimum geometry , then set it as error.
                                if (OutsideGeometryAlone(point, "X", true, maxZ) == lessThanMin)
                                {
                                    result.AddPropertyAndId("X", lessThanMin);
                                }
                                else
                                {
                                    result.AddPropertyAndId("X", greaterThanMax);
                                }
                            }
                            //If the point has a X value lesser than previuos x , then set it as error.

                            if (index > 0)
                            {
                                // Points must keep their X order. With a previous point at (2.0,
                                // 1.0), a point at (1.5, 1.0) gets NotIncreasing, and one at
                                // (2.00005, 1.00003) gets AtSamePoint because both gaps are under
                                // 1e-4.
                                if (model.SpencerSlipPlanes[slipPlaneIndex].Points[index - 1].X > point.X)
                                {
                                    result.AddPropertyAndId("X", notincreasing);
                                }
                                else if (
                                    Math.Abs(model.SpencerSlipPlanes[slipPlaneIndex].Points[index - 1].X - point.X) < 0.0001 &&
                                    Math.Abs(model.SpencerSlipPlanes[slipPlaneIndex].Points[index - 1].Z - point.Z) < 0.0001)
                                {
                                    result.AddPropertyAndId("X", atSamePoint);
                                }
                            }


                            // Z is checked against the geometry's lowest Z and the maxZ passed in,
                            // with the Z-limit tolerance of 1e-3.
                            WriteInvalidPropertiesOutsideGeometry(ref result, point, "Z", false, maxZ);
                        }
                    }
                }
                else if (objectToBeValidated is SlipCircle)
                {
                    // For the Bishop slip circle only the tangent line heights are range-checked
                    // here; the grid is left to Validator.Validate in ValidateSlipCircle.
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipCircle.SlipCircleTangentLine, "TangentLineZTop", false, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipCircle.SlipCircleTangentLine, "TangentLineZBottom", false, maxZ);
                }
                else if (objectToBeValidated is SlipPlaneUpliftVan)
                {
                    //left grid
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridXLeft", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridXRight", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridZTop", false, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridZBottom", false, maxZ);
                    //tangentline
                    if (model.SlipPlaneUpliftVan.SlipPlaneTangentLine.SearchValuesType == SearchValuesType.Fix)
                    {
                        WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneTangentLine, "TangentLineZTop", false, maxZ);
                        WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneTangentLine, "TangentLineZBottom", false, maxZ);
                    }
                }
                else if (objectToBeValidated is SlipCircleGrid)
                {
                    //right grid
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridXLeft", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridXRight", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridZTop", false, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref result, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridZBottom", false, maxZ);
                }
            }
            result.Subject = objectToBeValidated;
            return result;
        }

        /// <summary>
        /// Stores LessThanMin or GreaterThanMax for the named property when OutsideGeometryAlone
        /// reports it, and nothing when it returns UnKnown. The result is written to through the
        /// ref parameter.
        /// </summary>
        private void WriteInvalidPropertiesOutsideGeometry(ref ValidationResult dict, object objectToBeValidated, string proeprty, bool isHorizontal, double maxZ)
        {
            // OutsideGeometryAlone is called twice with the same arguments; both calls read the
            // same state, so they return the same answer.
            if (OutsideGeometryAlone(objectToBeValidated, proeprty, isHorizontal, maxZ) != "UnKnown")
            {
                //If the point has a X value greater than max. geometry , then set it as error.
                if (OutsideGeometryAlone(objectToBeValidated, proeprty, isHorizontal, maxZ) == lessThanMin)
                {
                    dict.AddPropertyAndId(proeprty, lessThanMin);
                }
                else
                {
                    dict.AddPropertyAndId(proeprty, greaterThanMax);
                }
            }
        }

        /// <summary>
        /// Reads the named property by reflection and compares it with the last stage's geometry
        /// limits, using 1e-3 tolerance on each side. It returns LessThanMin, GreaterThanMax or
        /// UnKnown; UnKnown means within limits, no surfaces in the geometry, or no public property
        /// with that name.
        /// </summary>
        private string OutsideGeometryAlone(object objectTobeValidated, string property, bool isMinMaxHorizontal, double maxZ)
        {
            if (model.LastStage.GeometryData.Surfaces.Count > 0)
            {
                // Because the property is found by name, renaming a property such as GridXLeft
                // without updating its caller's string makes GetProperty return null and silently
                // turns the check off.
                PropertyInfo propInfo = objectTobeValidated.GetType().GetProperty(property);
                if (propInfo != null)
                {
                    double xValuetoCheck = Convert.ToDouble(propInfo.GetValue(objectTobeValidated, null));
                    if (isMinMaxHorizontal)
                    {
                        //2D compare.
                        if (xValuetoCheck < model.LastStage.GeometryData.MinGeometryPointsX-1e-3)
                        {
                            // Example with geometry X from 0 to 40: a value of −0.0005 lies within
                            // the tolerance and passes, −0.002 gives LessThanMin, and 40.002 gives
                            // GreaterThanMax.
                            return lessThanMin;
                        }
                        if (xValuetoCheck > model.LastStage.GeometryData.MaxGeometryPointsX + 1e-3)
                        {
                            return greaterThanMax;
                        }
                    }
                    else
                    {
                        // The lower Z limit comes from the geometry, while the upper one is the
                        // maxZ argument, which PopulateErrorList sets to the highest geometry
                        // point or to 10000000.
                        if (xValuetoCheck < model.LastStage.GeometryData.MinGeometryPointsZ - 1e-3)
                        {
                            return lessThanMin;
                        }
                        if (xValuetoCheck > maxZ + 1e-3)
                        {
                            return greaterThanMax;
                        }
                    }
                }
            }
            return "UnKnown";
        }

        #endregion

        /// <summary>
        /// Plain Euclidean distance; with x1 equal to x2, as in every call in this class, it
        /// reduces to |y1 − y2|.
        /// </summary>
        private double GetDistance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        /// <summary>
        /// Fellenius is grouped with Bishop because both use the same slip circle grid and tangent
        /// line checks in this class.
        /// </summary>
        private bool IsBishopVariant()
        {
            return (model.ModelOption == ModelOptions.Bishop || model.ModelOption == ModelOptions.Fellenius);
        }
    }
}
