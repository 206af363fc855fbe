/*
 * Checks a StabilityModel for input errors and warnings before a calculation and returns them as
 * IValidationResult arrays, one topic per public Validate method: loads, slip plane constraints,
 * Spencer planes, Uplift Van grids, Bishop circles, soils, tangent lines, geometry boundaries,
 * water definition and model options. Several of these methods first call PopulateErrorList, which
 * rebuilds shared stores. These are per-point and per-load result lists plus three slip-object
 * results. Each records which property lies outside the last stage's geometry extents, found by
 * reflection. SetValidationResultText and PopulateValidationResult turn those stored entries into
 * readable messages, and GetErrorList lets a caller find the stored results for a given object.
 * Because every PopulateErrorList call clears and refills the stores, their content always
 * reflects the most recent validation that triggered it.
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
    /// Keeps the model under check together with the stores filled by PopulateErrorList. The public
    /// methods do not depend on each other's results, except through those stores. Callers that
    /// read the stores or call GetErrorList after a validation see whatever the last refresh
    /// produced.
    /// </summary>
    public class StabilityModelValidator
    {
        /// <summary>
        /// These strings act as error IDs. AddPropertyAndId pairs each with a property name in a
        /// ValidationResult, and SetValidationResultText and PopulateValidationResult switch on
        /// them to pick a message. An ID that has no case in those switches keeps its raw ID string
        /// as text in SetValidationResultText and produces nothing in PopulateValidationResult.
        /// </summary>
        private const string greaterThanMax = "GreaterThanMax";
        private const string lessThanMin = "LessThanMin";
        private const string notincreasing = "NotIncreasing";
        private const string cannotBeZero = "CannotBeZero";
        private const string notOnSurface = "Not on surface";
        /// <summary>
        /// GetInvalidProperties adds this ID when a Spencer point repeats the previous point within
        /// 0.0001 in both X and Z. ValidateSpencerSlipPlane finds it with a substring test on each
        /// ID rather than through the switch.
        /// </summary>
        private const string atSamePoint = "AtSamePoint";
        private const string sameStartAndEndPoint = "Same Start and End Point";
        /// <summary>
        /// Built once from the model in the constructor. ValidatePreconsolidationStresses only
        /// forwards to it.
        /// </summary>
        private readonly PreConsolidationStressListValidator preConsolidationStressListValidator;
        /// <summary>
        /// When true, PopulateErrorList skips the geometry range checks for the slip circle and the
        /// Uplift Van grids. Their stored results then stay cleared, so those validations report no
        /// out-of-geometry errors.
        /// </summary>
        private readonly bool autoSearchArea;
        /// <summary>
        /// Backing fields for the three properties below. They are created on first read and
        /// replaced wholesale by PopulateErrorList.
        /// </summary>
        private IValidationResult errorInputSlipCircle;
        private IValidationResult errorInputSlipPlaneUpliftVanLeftGridAndTangentLine;
        private IValidationResult errorInputSlipPlaneUpliftVanRightGrid;
        /// <summary>
        /// Message suffixes that PopulateErrorList builds from the X and Z extents of the last
        /// stage's geometry. SetValidationResultText appends one of them, so they are only
        /// meaningful after PopulateErrorList has passed its soil-profile check.
        /// </summary>
        private string isOutsideGeometryX;
        private string isOutsideGeometryZ;

        /// <summary>
        /// Initializes a new instance of the <see cref="StabilityModelValidator"/> class.
        /// </summary>
        /// <param name="model">Stability model</param>
        /// <param name="autoSearchArea">if true, the user wants macrosta to determine the center and range.
        /// Consequence: the grids will not be validated against the geometry.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="model"/> is null.</exception>
        public StabilityModelValidator(StabilityModel model, bool autoSearchArea)
        {
            // A null model is rejected at once, because every validation reads Model without
            // further null checks.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            Model = model;
            this.autoSearchArea = autoSearchArea;
            // The four lists are created once here and never replaced. PopulateErrorList clears
            // and refills the same instances, so a list obtained through GetErrorList keeps
            // changing with later validations.
            UpliftVanSlipPlaneErrorList = new List<IValidationResult>();
            BishopSlipCircleErrorList = new List<IValidationResult>();
            UniformLoadErrorList = new List<IValidationResult>();
            SpencerSlipPlaneErrorList = new List<IValidationResult>();
            // The preconsolidation validator receives the same model instance, so later changes to
            // the model are seen by both validators.
            preConsolidationStressListValidator = new PreConsolidationStressListValidator(model);
        }

        #region Properties
        
        /// <summary>
        /// Gets the instance of the <see cref="IValidationResult"/> for the slipCircle
        /// </summary>
        public IValidationResult ErrorInputSlipCircle
        {
            // The null-coalescing assignment means the getter never returns null.
            // PopulateErrorList can therefore call ClearValidationResult on first use. Assigning
            // null through the setter just causes a fresh empty result on the next read.
            get { return errorInputSlipCircle ?? (errorInputSlipCircle = new ValidationResult()); }
            set { errorInputSlipCircle = value; }
        }

        /// <summary>
        /// Gets the instance of the <see cref="IValidationResult"/> for the slipPlaneUpliftVanLeftGridAndTangentLine
        /// </summary>
        public IValidationResult ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine
        {
            // Same lazy pattern. This result holds the left grid and tangent line properties of
            // the Uplift Van plane.
            get { return errorInputSlipPlaneUpliftVanLeftGridAndTangentLine ?? (errorInputSlipPlaneUpliftVanLeftGridAndTangentLine = new ValidationResult()); }
            set { errorInputSlipPlaneUpliftVanLeftGridAndTangentLine = value; }
        }

        /// <summary>
        /// Gets the instance of the <see cref="IValidationResult"/> for the slipPlaneUpliftVanRightGrid
        /// </summary>
        public IValidationResult ErrorInputSlipPlaneUpliftVanRightGrid
        {
            // Same lazy pattern. This result holds the right grid properties only.
            get { return errorInputSlipPlaneUpliftVanRightGrid ?? (errorInputSlipPlaneUpliftVanRightGrid = new ValidationResult()); }
            set { errorInputSlipPlaneUpliftVanRightGrid = value; }
        }

        /// <summary>
        /// Gets the stability model that should be chekced
        /// </summary>
        public StabilityModel Model { get; }

        /// <summary>
        /// Gets the list of all the uplift van slip plane validation errors
        /// </summary>
        public List<IValidationResult> UpliftVanSlipPlaneErrorList { get; }

        /// <summary>
        /// Gets the list of all the bishop slip circle validation errors
        /// </summary>
        public List<IValidationResult> BishopSlipCircleErrorList { get; }

        /// <summary>
        /// Gets the list of all the spencer slip plane validation errors
        /// </summary>
        public List<IValidationResult> SpencerSlipPlaneErrorList { get; }

        /// <summary>
        /// Gets the list of all the uniformload validation errors
        /// </summary>
        public List<IValidationResult> UniformLoadErrorList { get; }

        #endregion

        /// <summary>
        /// Maps an object to the stored results that concern it. UniformLoad gets the live
        /// UniformLoadErrorList itself. A point of the first or second Spencer plane gets the whole
        /// live Spencer list, not only its own entry. SlipCircle, SlipPlaneUpliftVan and
        /// SlipCircleGrid get a new list wrapping the stored results. A null sender, a point on no
        /// Spencer plane, or any other type gets an empty list.
        /// </summary>
        public List<IValidationResult> GetErrorList(object sender)
        {
            var errorResults = new List<IValidationResult>();
            if (sender != null)
            {
                // Tested before the GeometryPoint branch. A uniform load returns here and never
                // reaches the else-if chain below.
                if (sender is UniformLoad)
                {
                    return UniformLoadErrorList;
                }

                if (sender is GeometryPoint)
                {
                    // Only planes 0 and 1 are searched, since the Spencer models used here hold at
                    // most two planes. A point on a third plane falls through to the empty list.
                    if (Model.SpencerSlipPlanes.Count > 0)
                    {
                        if (Model.SpencerSlipPlanes[0].Points.Contains(sender as GeometryPoint))
                        {
                            return SpencerSlipPlaneErrorList;
                        }

                        if (Model.SpencerSlipPlanes.Count > 1)
                        {
                            if (Model.SpencerSlipPlanes[1].Points.Contains(sender as GeometryPoint))
                            {
                                return SpencerSlipPlaneErrorList;
                            }
                        }
                    }
                }
                else if (sender is SlipCircle)
                {
                    // A new list is returned each call, but the result inside it is the stored
                    // instance. It changes when PopulateErrorList reassigns or clears
                    // ErrorInputSlipCircle.
                    errorResults.Add(ErrorInputSlipCircle);
                    return errorResults;
                }
                else if (sender is SlipPlaneUpliftVan || sender is SlipCircleGrid)
                {
                    // Both Uplift Van results are returned, left grid and tangent line first and
                    // right grid second, whichever of the two types asked.
                    errorResults.Add(ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine);
                    errorResults.Add(ErrorInputSlipPlaneUpliftVanRightGrid);
                    return errorResults;
                }
            }

            return errorResults;
        }

        /// <summary>
        /// Gives warnings, never errors, for loads that have no effect or sit wrongly, across every
        /// construction stage. A uniform load with near-zero pressure, or with XStart equal to
        /// XEnd, is flagged. For example XStart 5 and XEnd 5 gives zero width, so it is flagged
        /// even with a pressure of 10.
        /// </summary>
        public IValidationResult[] ValidateLoads()
        {
            var validationResults = new List<IValidationResult>();
            foreach (ConstructionStage stage in Model.ConstructionStages)
            {
                foreach (var load in stage.UniformLoads)
                {
                    // AlmostZero applies a tolerance, so tiny non-zero pressures or widths are
                    // flagged as well.
                    if (load.Pressure.AlmostZero() || (load.XEnd - load.XStart).AlmostZero())
                    {
                        UniformLoad subject = load;
                        // string.Format inserts the load name into the translated template.
                        var msg = string.Format(TranslateHelper.Translate(this, "ForceInUniformLoadIsZero"), load.Name);
                        validationResults.Add(new ValidationResult(ValidationResultType.Warning, msg,
                            "Uniform loads", subject));
                    }
                }

                foreach (var load in stage.LineLoads)
                {
                    // A line load is flagged when its force is near zero or its centre lies
                    // strictly above the stage's own surface line at XCentre. A centre exactly on
                    // the surface passes.
                    if (load.Force.AlmostZero() || load.ZCentre > stage.SoilProfile.Geometry.SurfaceLine.GetZatX(load.XCentre))
                    {
                        LineLoad subject = load;
                        var msg = string.Format(TranslateHelper.Translate(this, "LineLoadIsInvalid"), load.Name);
                        validationResults.Add(new ValidationResult(ValidationResultType.Warning, msg, "Line loads", subject));
                    }
                }

                foreach (var load in stage.TreeOnSlopes)
                {
                    // Trees are flagged when either the wind force or the root zone width is near
                    // zero.
                    if (load.WindForce.AlmostZero() || load.WidthOfRootZone.AlmostZero())
                    {
                        TreeOnSlope subject = load;
                        var msg = string.Format(TranslateHelper.Translate(this, "ForceOfTreeOnSlopeIsZero"), load.Name);
                        validationResults.Add(new ValidationResult(ValidationResultType.Warning, msg,
                            "Tree on slopes", subject));
                    }
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validate the slip plane constraints
        /// </summary>
        /// <returns>Returns the validation errors</returns>
        public IValidationResult[] ValidateSlipPlaneConstraints()
        {
            var errMessages = new List<string>();

            // ValidateProperty uses strict comparisons, so both bounds are allowed. A min depth of
            // 100 passes and 100.5 fails, and NaN fails with its own message.
            errMessages.Add(ValidateProperty(Model.SlipPlaneConstraints.SlipPlaneMinDepth, 0, 100, "SlipPlaneMinDepth"));
            errMessages.Add(ValidateProperty(Model.SlipPlaneConstraints.SlipPlaneMinLength, 0, 1000, "SlipPlaneMinLength"));

            var returnValue = new List<IValidationResult>();
            foreach (var errorMsg in errMessages)
            {
                // An empty string is ValidateProperty's signal that the value passed.
                if (errorMsg != string.Empty)
                {
                    returnValue.Add(new ValidationResult(ValidationResultType.Error, errorMsg));
                }
            }

            return returnValue.ToArray();
        }

        /// <summary>
        /// Validate the spencer slip planes against the geometry
        /// </summary>
        /// <returns>Returns the validation results</returns>
        public IValidationResult[] ValidateSpencerSlipPlane()
        {
            var validationResults = new List<IValidationResult>();

            // Without a soil profile there is no geometry to compare with. PopulateErrorList would
            // also stop early and leave the lists empty.
            if (Model.LastStage.SoilProfile == null)
            {
                return validationResults.ToArray();
            }

            if (Model.ModelOption == ModelOptions.Spencer)
            {
                // Refreshes SpencerSlipPlaneErrorList, which receives one entry per point of every
                // Spencer plane, before it is read below.
                PopulateErrorList();

                if (SpencerSlipPlaneErrorList == null)
                {
                    return validationResults.ToArray();
                }

                List<SpencerSlipPlane> slipPlaneList = new List<SpencerSlipPlane>();

                // Each entry is cast to ValidationResult, which is the type GetInvalidProperties
                // creates for every point.
                foreach (ValidationResult item in SpencerSlipPlaneErrorList)
                {
                    foreach (string id in item.ID)
                    {
                        // Substring test on each ID. Every ID containing atSamePoint yields one
                        // error naming the point, with the point as subject.
                        if (id.Contains(atSamePoint))
                        {
                            validationResults.Add(new ValidationResult(
                                                                    ValidationResultType.Error,
                                                                    ((IGeometryObject)item.Subject).Name + " values are similar to the previous points values",
                                                                    item.Subject,
                                                                    "Geometry Point",
                                                                    sameStartAndEndPoint));
                        }
                    }

                    // A point out of range in X (less than min or greater than max) marks its
                    // owning plane. Z range and not-increasing IDs do not mark the plane here.
                    if (item.ID.Contains(lessThanMin) || item.ID.Contains(greaterThanMax))
                    {
                        if (item.Subject is GeometryPoint geometryPoint)
                        {
                            // The point's Owner is cast to SpencerSlipPlane. This relies on
                            // Spencer points being owned by their plane.
                            slipPlaneList.Add((SpencerSlipPlane)geometryPoint.Owner);
                        }
                    }
                }

                // Distinct collapses repeated entries, so a plane gets one outside-profile warning
                // however many of its points are out of range.
                foreach (SpencerSlipPlane slipPlane in slipPlaneList.Distinct())
                {
                    var text = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),"SlipPlaneOutsideProfile");
                    SpencerSlipPlane subject = slipPlane;
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, text, "Slip planes", subject));
                }

                // Planes already warned about are skipped, so the end-point checks only run on
                // planes whose points all lie within the X extents.
                foreach (var slipPlane in Model.SpencerSlipPlanes)
                {
                    if (!slipPlaneList.Contains(slipPlane))
                    {
                        if (slipPlane.Points.Count > 0)
                        {
                            SpencerSlipPlane subject = slipPlane;
                            string messageStart = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),"SlipPlaneBeginPointNotOnSurface");
                            GeometryPoint point = slipPlane.Points[0];
                            // Surface height and point Z are both rounded to two decimals before
                            // comparing. With a surface at 3.456 and Z 3.46, both become 3.46 and
                            // pass, while Z 3.454 becomes 3.45 and gives a warning. Math.Round's
                            // default mode rounds exact halves to even.
                            if (Math.Abs(Math.Round(Model.LastStage.GeometryData.GetSurfaceHeight(point.X), 2) - Math.Round(point.Z, 2)) > 1e-9)
                            {
                                validationResults.Add(new ValidationResult(ValidationResultType.Warning, messageStart, "Slip planes", subject));
                            }

                            string messageEnd = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),"SlipPlaneEndPointNotOnSurface");
                            // Same test for the last point. With a single-point plane, the same
                            // point is checked as both start and end.
                            point = slipPlane.Points[slipPlane.Points.Count - 1];
                            if (Math.Abs(Math.Round(Model.LastStage.GeometryData.GetSurfaceHeight(point.X), 2) - Math.Round(point.Z, 2)) > 1e-9)
                            {
                                validationResults.Add(new ValidationResult(ValidationResultType.Warning, messageEnd, "Slip planes", subject));
                            }
                        }
                    }
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validate all properties on Spencer slip planes
        /// </summary>
        /// <returns>Returns the validation errors</returns>
        public IValidationResult[] ValidateSpencer()
        {
            if (Model.ModelOption == ModelOptions.Spencer)
            {
                if (Model.SearchAlgorithm != SearchAlgorithm.Genetic)
                {
                    // Grid and other non-genetic searches only need a plane to exist. The subject
                    // of this error is the whole model.
                    if (Model.SpencerSlipPlanes.Count == 0)
                    {
                        string validationText = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),"NoSlipPlanesDefined");
                        return new IValidationResult[]
                        {
                            new ValidationResult(
                                ValidationResultType.Error,
                                validationText,
                                Model)
                        };
                    }
                }
                else
                {
                    // The genetic search works with exactly two planes, so one or three both fail
                    // here.
                    if (Model.SpencerSlipPlanes.Count != 2)
                    {
                        string validationText = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),"NeedTwoSlipPlanes");
                        return new IValidationResult[]
                        {
                            new ValidationResult(
                                ValidationResultType.Error,
                                validationText,
                                Model)
                        };
                    }
                    
                    // Errors from the genetic options are returned directly, which also skips the
                    // point-count comparison below.
                    var validationErrors=ValidateGeneticAlgorithmOptions();
                    if (validationErrors.Length != 0)
                    {
                        return validationErrors;
                    }
                }

                // Reached for both algorithms. Under the genetic search the count is already known
                // to be two.
                if (Model.SpencerSlipPlanes.Count == 2)
                {
                    // The subject is the first plane, so the user is taken there even though
                    // either plane may be the one to edit.
                    if (Model.SpencerSlipPlanes[0].Points.Count != Model.SpencerSlipPlanes[1].Points.Count)
                    {
                        string validationText = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator), "NumberOfPointsInSlipPlanesShouldBeEqual");
                        return new IValidationResult[]
                        {
                            new ValidationResult(
                                ValidationResultType.Error,
                                validationText,
                                Model.SpencerSlipPlanes[0])
                        };
                    }
                }
            }

            // An empty array means the model is not Spencer or every check passed.
            return new ValidationResult[0];
        }

        /// <summary>
        /// Validate all properties on Uplift Van planes
        /// </summary>
        /// <returns>Returns the validation errors</returns>
        public IValidationResult[] ValidateSlipPlaneUpliftVan()
        {
            var validationResults = new List<IValidationResult>();

            if (Model.ModelOption == ModelOptions.UpliftVan && Model.SearchAlgorithm == SearchAlgorithm.Grid)
            {
                if (Model.SlipPlaneUpliftVan != null)
                {
                    // Refresh the stored results first. With autoSearchArea set they stay cleared,
                    // so the loops below add nothing.
                    PopulateErrorList();
                    if (ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties != null)
                    {
                        foreach (var property in ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties)
                        {
                            // X-direction properties select the X-extent suffix in
                            // SetValidationResultText. All the others get the Z-extent suffix.
                            bool isValueOutsideGeometryHorizontal = (property == "TangentLineXLeft") ||
                                                       (property == "TangentLineXRight") ||
                                                       (property == "GridXLeft") ||
                                                       (property == "GridXRight");

                            // The ID is read at the property's position in InvalidProperties. This
                            // relies on AddPropertyAndId filling both lists in step.
                            validationResults.Add(
                                SetValidationResultText(
                                    ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.Subject,
                                    property,
                                    isValueOutsideGeometryHorizontal,
                                    ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.ID[ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties.IndexOf(property)]));
                        }
                    }

                    if (ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties != null)
                    {
                        foreach (var property in ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties)
                        {
                            // The right grid result holds only grid properties, so only the grid X
                            // bounds count as horizontal.
                            bool isValueOutsideGeometryHorizontal = (property == "GridXLeft") || (property == "GridXRight");

                            validationResults.Add(
                                SetValidationResultText(
                                    ErrorInputSlipPlaneUpliftVanRightGrid.Subject,
                                    property,
                                    isValueOutsideGeometryHorizontal,
                                    ErrorInputSlipPlaneUpliftVanRightGrid.ID[ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties.IndexOf(property)]));
                        }
                    }
                }

                // Checked again because the block above only converts stored results. The value
                // checks below need the plane itself.
                if (Model.SlipPlaneUpliftVan != null)
                {
                    // These value checks ignore autoSearchArea and the geometry. Right grid
                    // messages are added before left grid messages.
                    var rightErrorList = ValidateSlipCircleGrid(Model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "RightGrid");
                    var leftErrorList = ValidateSlipCircleGrid(Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "LeftGrid");
                    validationResults.AddRange(rightErrorList);
                    validationResults.AddRange(leftErrorList);

                    SlipCircleTangentLine tangentLine = Model.SlipPlaneUpliftVan.SlipPlaneTangentLine;
                    // Tangent line value checks only apply when the lines are given as an
                    // interval, not as enumerated heights.
                    if (tangentLine.SearchValuesType == SearchValuesType.Interval)
                    {
                        // The NaN messages are translated from the resources of
                        // SlipPlaneUpliftVan. The other messages in this block use this
                        // validator's resources.
                        Type type = typeof(SlipPlaneUpliftVan);
                        string invalidIsNan = LocalizationManager.GetTranslatedText(type, "ValidationIsNaN");
                        // At least one tangent line is needed. The int is widened to double for
                        // ValidateProperty.
                        string s = ValidateProperty(Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineNumber, 1, int.MaxValue, "TangentLineNumber");
                        if (!string.IsNullOrEmpty(s))
                        {
                            validationResults.Add(new ValidationResult(ValidationResultType.Error, s));
                        }

                        if (Model.LastStage.SoilProfile != null)
                        {
                            // A bottom below the lowest geometry point is an error. The message
                            // lists the Z range of the last stage's geometry, rounded by
                            // GetUserValue.
                            if (Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom < Model.LastStage.SoilProfile.Geometry.MinGeometryPointsZ)
                            {
                                s = LocalizationManager.GetTranslatedText(this, "TangentLineZBottom") + LocalizationManager.GetTranslatedText(this, "IsOutsideGeometryLimits") + GetUserValue(Model.LastStage.GeometryData.MinGeometryPointsZ) + " - " + GetUserValue(Model.LastStage.GeometryData.MaxGeometryPointsZ) + " )";
                                validationResults.Add(new ValidationResult(ValidationResultType.Error, s));
                            }
                        }

                        // The bottom must not exceed the top. Equal values are accepted.
                        if (Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom > Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop)
                        {
                            s = LocalizationManager.GetTranslatedText(this, "TangentLineZBottom") + LocalizationManager.GetTranslatedText(this, "ValidationIsGreaterThan") + LocalizationManager.GetTranslatedText(this, "TangentLineZTop");
                            validationResults.Add(new ValidationResult(ValidationResultType.Error, s));
                        }

                        // Comparisons with NaN are always false, so a NaN bound escapes the checks
                        // above and is reported only here.
                        if (double.IsNaN(tangentLine.TangentLineZBottom))
                        {
                            s = LocalizationManager.GetTranslatedText(type, "TangentLineZBottom") + invalidIsNan;
                            validationResults.Add(new ValidationResult(ValidationResultType.Error, s, this));
                        }

                        if (double.IsNaN(tangentLine.TangentLineZTop))
                        {
                            s = LocalizationManager.GetTranslatedText(type, "TangentLineZTop") + invalidIsNan;
                            validationResults.Add(new ValidationResult(ValidationResultType.Error, s, this));
                        }
                    }                    
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Checks if all properties of the genetic algorithm options are valid.
        /// </summary>
        /// <returns>Returns a list of validation errors.</returns>
        public IValidationResult[] ValidateGeneticAlgorithmOptions()
        {
            var validationResults = new List<IValidationResult>();
            if (Model.SearchAlgorithm == SearchAlgorithm.Genetic)
            {
                // Fractions and rates must lie in [0, 1], with both ends allowed.
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.CrossOverDoublePointFraction, 0, 1, nameof(Model.GeneticAlgorithmOptions.CrossOverDoublePointFraction));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.CrossOverScatterFraction, 0, 1, nameof(Model.GeneticAlgorithmOptions.CrossOverScatterFraction));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.CrossOverSinglePointFraction, 0, 1, nameof(Model.GeneticAlgorithmOptions.CrossOverSinglePointFraction));
                // The elite count depends on the population. With a population of 10, EliteCount
                // may range from 0 to 9.
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.EliteCount, 0, Model.GeneticAlgorithmOptions.PopulationCount - 1, nameof(Model.GeneticAlgorithmOptions.EliteCount));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.GenerationCount, 1, int.MaxValue, nameof(Model.GeneticAlgorithmOptions.GenerationCount));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.MutationCreepFraction, 0, 1, nameof(Model.GeneticAlgorithmOptions.MutationCreepFraction));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.MutationCreepReduction, 0, 1, nameof(Model.GeneticAlgorithmOptions.MutationCreepReduction));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.MutationInverseFraction, 0, 1, nameof(Model.GeneticAlgorithmOptions.MutationInverseFraction));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.MutationJumpFraction, 0, 1, nameof(Model.GeneticAlgorithmOptions.MutationJumpFraction));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.MutationRate, 0, 1, nameof(Model.GeneticAlgorithmOptions.MutationRate));
                // A population needs at least two members.
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.PopulationCount, 2, int.MaxValue, nameof(Model.GeneticAlgorithmOptions.PopulationCount));
                CheckAndAddPropertyWhenNeeded(validationResults, Model.GeneticAlgorithmOptions.Seed, 0, int.MaxValue, nameof(Model.GeneticAlgorithmOptions.Seed));
            }

            // The three crossover fractions must sum to 1 within 1e-7. For example 0.5 + 0.3 + 0.3
            // = 1.1 fails, while 0.5 + 0.3 + 0.2 passes.
            if (Math.Abs(Model.GeneticAlgorithmOptions.CrossOverDoublePointFraction + Model.GeneticAlgorithmOptions.CrossOverScatterFraction + Model.GeneticAlgorithmOptions.CrossOverSinglePointFraction - 1) > 1e-7)
            {
                var message = LocalizationManager.GetTranslatedText(this, "InCorrectSummedValueCrossOverFractions");
                validationResults.Add(new ValidationResult(ValidationResultType.Error, message));
            }

            // The same rule holds for the three mutation fractions. MutationRate and
            // MutationCreepReduction are not part of this sum.
            if (Math.Abs(Model.GeneticAlgorithmOptions.MutationCreepFraction + Model.GeneticAlgorithmOptions.MutationInverseFraction + Model.GeneticAlgorithmOptions.MutationJumpFraction - 1) > 1e-7)
            {
                var message = LocalizationManager.GetTranslatedText(this, "InCorrectSummedValueMutationFractions");
                validationResults.Add(new ValidationResult(ValidationResultType.Error, message));
            }
            return validationResults.ToArray();
        }

        /// <summary>
        /// Validates all properties on BishopBrute and Fellenius slipCircles
        /// </summary>
        /// <returns>Returns validationResult array</returns>
        public IValidationResult[] ValidateSlipCircle()
        {
            var validationResults = new List<IValidationResult>();
            if (IsBishopVariant() && Model.SearchAlgorithm == SearchAlgorithm.Grid && Model.SlipCircle != null)
            {
                // Generic validator results come first in the returned array, then the geometry
                // messages.
                validationResults.AddRange(Quarovan.Geo.Common.Standard.Validator.Validate(Model.SlipCircle.SlipCircleGrid));
                validationResults.AddRange(Quarovan.Geo.Common.Standard.Validator.Validate(Model.SlipCircle.SlipCircleTangentLine));
                // Refresh before reading ErrorInputSlipCircle. With autoSearchArea set it stays
                // cleared and adds nothing.
                PopulateErrorList();

                if (ErrorInputSlipCircle.InvalidProperties != null)
                {
                    foreach (var invalidProperty in ErrorInputSlipCircle.InvalidProperties)
                    {
                        // Only a property named XFixed uses the X-extent suffix. Every other
                        // property uses the Z-extent suffix.
                        bool isHorizontal = (invalidProperty == "XFixed");

                        validationResults.Add(
                            SetValidationResultText(
                                ErrorInputSlipCircle.Subject,
                                invalidProperty,
                                isHorizontal,
                                ErrorInputSlipCircle.ID[ErrorInputSlipCircle.InvalidProperties.IndexOf(invalidProperty)]));
                    }
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validates all properties on <see cref="SlipCircleGrid"/>
        /// </summary>
        /// <param name="slipCircleGrid">The <see cref="SlipCircleGrid"/> to validate</param>
        /// <param name="gridName">The name of the slip circle grid</param>
        /// <returns>Returns validationResult array</returns>
        public IValidationResult[] ValidateSlipCircleGrid(SlipCircleGrid slipCircleGrid, string gridName)
        {
            var validationResults = new List<IValidationResult>();
            Type type = typeof(SlipCircleGrid);

            var invalidIsNan = LocalizationManager.GetTranslatedText(type, "ValidationIsNaN");
            // The grid name is replaced by its translation and used as a prefix in every message.
            gridName = LocalizationManager.GetTranslatedText(type, gridName);

            string messageText;
            if (double.IsNaN(slipCircleGrid.GridXLeft))
            {
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridXLeft") + invalidIsNan;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            if (double.IsNaN(slipCircleGrid.GridXRight))
            {
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridXRight") + invalidIsNan;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            if (double.IsNaN(slipCircleGrid.GridZBottom))
            {
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridZBottom") + invalidIsNan;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            if (double.IsNaN(slipCircleGrid.GridZTop))
            {
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridZTop") + invalidIsNan;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            if (slipCircleGrid.GridXNumber < 1)
            {
                // The literal 1 is appended to the string, so the message ends with the threshold.
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridXNumber") + LocalizationManager.GetTranslatedText(type, "ValidationIsLessThan") + 1;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            if (slipCircleGrid.GridZNumber < 1)
            {
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridZNumber") + LocalizationManager.GetTranslatedText(type, "ValidationIsLessThan") + 1;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            // Equal bounds pass, so a grid collapsed to a single column is allowed here.
            if (slipCircleGrid.GridXLeft > slipCircleGrid.GridXRight)
            {
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridXLeft") + LocalizationManager.GetTranslatedText(type, "ValidationIsGreaterThan") + gridName + LocalizationManager.GetTranslatedText(type, "GridXRight");
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            if (slipCircleGrid.GridZBottom > slipCircleGrid.GridZTop)
            {
                messageText = gridName + LocalizationManager.GetTranslatedText(type, "GridZBottom") + LocalizationManager.GetTranslatedText(type, "ValidationIsGreaterThan") + gridName + LocalizationManager.GetTranslatedText(type, "GridZTop");
                validationResults.Add(new ValidationResult(ValidationResultType.Error, messageText, this));
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Runs for the Bishop, Spencer, Fellenius and Uplift Van models. For each stage it applies
        /// the generic validator to every uniform load, then converts the stored geometry range
        /// results of the uniform loads into messages.
        /// </summary>
        public IValidationResult[] ValidateUniformLoads()
        {
            var validationResults = new List<IValidationResult>();

            if (Model.ModelOption == ModelOptions.Bishop || Model.ModelOption == ModelOptions.Spencer || Model.ModelOption == ModelOptions.Fellenius || Model.ModelOption == ModelOptions.UpliftVan)
            {
                foreach (ConstructionStage stage in Model.ConstructionStages)
                {
                    foreach (UniformLoad uniformLoad in stage.UniformLoads)
                    {
                        validationResults.AddRange(Quarovan.Geo.Common.Standard.Validator.Validate(uniformLoad));
                    }

                    // PopulateValidationResult refreshes UniformLoadErrorList itself before
                    // reading it. XStart is passed as the property whose messages use the X-extent
                    // suffix.
                    validationResults.AddRange(PopulateValidationResult(UniformLoadErrorList, "XStart"));
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validation of soil surfaces.
        /// </summary>
        /// <returns>Returns a list of validation errors.</returns>
        public IValidationResult[] ValidateSoilSurfaces()
        {
            var validationResults = new List<IValidationResult>();

            if (Model.LastStage.SoilProfile == null)
            {
                return validationResults.ToArray();
            }

            if (Model.LastStage.SoilProfile.Surfaces.Count > 0)
            {
                foreach (SoilLayer2D surface in Model.LastStage.SoilProfile.Surfaces)
                {
                    // A surface without soil gets one error and no further checks, since every
                    // later check reads surface.Soil.
                    if (surface.Soil == null)
                    {
                        validationResults.Add(new ValidationResult(ValidationResultType.Error, surface.Name + " does not have soil", "Soil surface.", surface));
                        continue;
                    }

                    // Each flag is true if either the above or the below model matches, so one
                    // soil can trigger more than one group of checks.
                    bool isMohrCoulombUsed = surface.Soil.ShearStrengthAbovePhreaticLevelModel ==
                                             ShearStrengthModel.MohrCoulomb ||
                                             surface.Soil.ShearStrengthBelowPhreaticLevelModel ==
                                             ShearStrengthModel.MohrCoulomb;

                    bool isShansepUsed = surface.Soil.ShearStrengthAbovePhreaticLevelModel ==
                                         ShearStrengthModel.Shansep || surface.Soil.ShearStrengthBelowPhreaticLevelModel ==
                                         ShearStrengthModel.Shansep;

                    bool isSuTableUsed =
                        surface.Soil.ShearStrengthAbovePhreaticLevelModel == ShearStrengthModel.SuTable ||
                        surface.Soil.ShearStrengthBelowPhreaticLevelModel == ShearStrengthModel.SuTable;

                    if (surface.Soil.ShearStrengthAbovePhreaticLevelModel == ShearStrengthModel.SigmaTauTable ||
                        surface.Soil.ShearStrengthBelowPhreaticLevelModel == ShearStrengthModel.SigmaTauTable)
                    {
                        // The sigma-tau table is validated by the soil itself.
                        validationResults.AddRange(ValidateSigmaTauTableValues(surface.Soil));
                    }

                    if (isSuTableUsed)
                    {
                        // The SuTable model needs an exponent in [0, 1] and a well-formed table.
                        validationResults.AddRange(ValidateSoilProperty(surface.Soil.StrengthIncreaseExponent, 0, 1, surface.Name, nameof(surface.Soil.StrengthIncreaseExponent)));
                        validationResults.AddRange(ValidateSuTableValues(surface.Soil.SuTableCurve));
                    }

                    if (isMohrCoulombUsed)
                    {
                        // Cohesion has no upper bound. A friction angle may be 0 to 89 inclusive,
                        // so 89.5 fails.
                        validationResults.AddRange(ValidateSoilProperty(surface.Soil.Cohesion, 0, double.PositiveInfinity, surface.Name, nameof(surface.Soil.Cohesion)));
                        validationResults.AddRange(ValidateSoilProperty(surface.Soil.FrictionAngle, 0, 89, surface.Name, nameof(surface.Soil.FrictionAngle)));
                    }

                    if (isShansepUsed)
                    {
                        // Shansep needs an exponent in [0, 1] and a RatioCuPc between 0 and 1e9.
                        validationResults.AddRange(ValidateSoilProperty(surface.Soil.StrengthIncreaseExponent, 0, 1, surface.Name, nameof(surface.Soil.StrengthIncreaseExponent)));
                        validationResults.AddRange(ValidateSoilProperty(surface.Soil.RatioCuPc, 0, 1e9, surface.Name, nameof(surface.Soil.RatioCuPc)));
                    }

                    // Both unit weights must be at least 0.001, so a zero weight fails. These
                    // checks run for every soil regardless of model.
                    validationResults.AddRange(ValidateSoilProperty(surface.Soil.BelowPhreaticLevel, 0.001, double.PositiveInfinity, surface.Name, nameof(surface.Soil.BelowPhreaticLevel)));
                    validationResults.AddRange(ValidateSoilProperty(surface.Soil.AbovePhreaticLevel, 0.001, double.PositiveInfinity, surface.Name, nameof(surface.Soil.AbovePhreaticLevel)));
                }
            }

            // With POP interpolation, each soil stress whose soil uses Shansep above or below the
            // phreatic level must have a non-negative POP. The message is prefixed with the soil's
            // name.
            if (Model.LastStage.YieldStressField.InterpolationType == StressValueType.POP)
            {
                foreach (var soilStress in Model.LastStage.SoilStresses)
                {
                    if (soilStress.Soil.ShearStrengthAbovePhreaticLevelModel == ShearStrengthModel.Shansep ||
                        soilStress.Soil.ShearStrengthBelowPhreaticLevelModel == ShearStrengthModel.Shansep)
                    {
                        validationResults.AddRange(ValidateSoilProperty(soilStress.CenterStressValue.POP, 0, double.PositiveInfinity, soilStress.Soil.Name, nameof(soilStress.CenterStressValue.POP)));
                    }
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validates if intersection with circle and surfaces exists. This is used for Bishop Brute and
        /// Uplift Van.
        /// </summary>
        /// <returns>Returns a list of errors that are found.</returns>
        public IValidationResult[] ValidateIntersectionCircleAndSurfaceLine()
        {
            var validationResults = new List<IValidationResult>();

            // Without surfaces there is nothing to intersect, so nothing is reported.
            if (Model.LastStage.SoilProfile == null || Model.LastStage.SoilProfile.Surfaces.Count == 0)
            {
                return validationResults.ToArray();
            }

            if (Model.LastStage.SoilProfile != null && IsBishopVariant())
            {
                GeometryPointString surface = Model.LastStage.GeometryData.SurfaceLine;
                // Surface heights at the grid's left and right X are used to find the highest
                // tangent line below the surface at each side.
                double zSurafceLeft = surface.GetZatX(Model.SlipCircle.SlipCircleGrid.GridXLeft);
                double zSurfaceRight = surface.GetZatX(Model.SlipCircle.SlipCircleGrid.GridXRight);

                var z1 = DetermineHighestValidTangentLine(zSurafceLeft);
                var z2 = DetermineHighestValidTangentLine(zSurfaceRight);
                // Radii for circles centred at the bottom corners, reaching down to the highest
                // valid tangent line on that side.
                var zNeg1 = Model.SlipCircle.SlipCircleGrid.GridZBottom - z1;
                var zNeg2 = Model.SlipCircle.SlipCircleGrid.GridZBottom - z2;
                // Radius for circles centred at the top corners, reaching the lowest tangent line.
                // With GridZTop 10 and TangentLineZBottom -5, r3 is 15.
                var r3 = Model.SlipCircle.SlipCircleGrid.GridZTop - Model.SlipCircle.SlipCircleTangentLine.TangentLineZBottom;

                // Check if circle lines intersect with surface
                if (LineHelper.IntersectionPointsWithCircle(Model.SlipCircle.SlipCircleGrid.GridXLeft, Model.SlipCircle.SlipCircleGrid.GridZTop, r3, surface.CalcPoints).Count < 2 &&
                    LineHelper.IntersectionPointsWithCircle(Model.SlipCircle.SlipCircleGrid.GridXRight, Model.SlipCircle.SlipCircleGrid.GridZTop, r3, surface.CalcPoints).Count < 2 &&
                    LineHelper.IntersectionPointsWithCircle(Model.SlipCircle.SlipCircleGrid.GridXLeft, Model.SlipCircle.SlipCircleGrid.GridZBottom, zNeg1, surface.CalcPoints).Count < 2 &&
                    LineHelper.IntersectionPointsWithCircle(Model.SlipCircle.SlipCircleGrid.GridXRight, Model.SlipCircle.SlipCircleGrid.GridZBottom, zNeg2, surface.CalcPoints).Count < 2)
                {
                    // Reached only when all four circles, at the top and bottom corners on both
                    // sides, give fewer than two surface intersections.
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(Model.SlipCircle.SlipCircleTangentLine, "Validation::NoIntersection")));
                }
            }

            if (Model.LastStage.SoilProfile != null && Model.IsUpliftVan && Model.SlipPlaneUpliftVan != null)
            {
                // Placeholder levels, kept only when the enumerated list is empty. In that case an
                // error has already been added.
                double zTangentBottom = -100000;
                double zTangentTop = -100000;
                if (Model.SlipPlaneUpliftVan.SlipCircleTangentLine.SearchValuesType ==
                    SearchValuesType.Enumerated)
                {
                    if (Model.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Count > 0)
                    {
                        // Max and Min pick elements by the boundary heights' own ordering, then
                        // read their Height.
                        zTangentTop = Model.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Max().Height;
                        zTangentBottom = Model.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Min().Height;
                    }
                    else
                    {
                        validationResults.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(Model.SlipCircle.SlipCircleTangentLine, "Validation::NoTangentLines")));
                    }
                }
                else
                {
                    // Interval tangent lines use their explicit top and bottom.
                    zTangentBottom = Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom;
                    zTangentTop = Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop;
                }

                GeometryPointString surfaceLine = Model.LastStage.GeometryData.SurfaceLine;

                // Left grid first, then the right grid. The break after a failure means at most
                // one no-intersection error is added.
                foreach (var grid in new[] { Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, Model.SlipPlaneUpliftVan.SlipPlaneRightGrid })
                {
                    // All four corners are tried as circle centres.
                    var gridCorners = new List<Point2D>();
                    gridCorners.Add(new Point2D(grid.GridXLeft, grid.GridZTop));
                    gridCorners.Add(new Point2D(grid.GridXLeft, grid.GridZBottom));
                    gridCorners.Add(new Point2D(grid.GridXRight, grid.GridZTop));
                    gridCorners.Add(new Point2D(grid.GridXRight, grid.GridZBottom));

                    bool isCircleIntersecting = false;
                    foreach (Point2D gridCorner in gridCorners)
                    {
                        foreach (double zTangent in new[] { zTangentBottom, zTangentTop })
                        {
                            // Both points share the corner's X, so the distance is just the
                            // vertical gap between the corner and the tangent level.
                            var distance = GetDistance(gridCorner.X, gridCorner.Z, gridCorner.X, zTangent);
                            // A circle that meets the surface line at two or more points counts as
                            // a valid slip circle, and the search for this grid stops.
                            if (LineHelper.IntersectionPointsWithCircle(gridCorner.X, gridCorner.Z, distance, surfaceLine.CalcPoints).Count >= 2)
                            {
                                isCircleIntersecting = true;
                                break;
                            }
                        }

                        if (isCircleIntersecting)
                        {
                            break;
                        }
                    }

                    if (!isCircleIntersecting)
                    {
                        validationResults.Add(new ValidationResult(ValidationResultType.Error,
                            LocalizationManager.GetTranslatedText(Model.SlipCircle.SlipCircleTangentLine,
                                "Validation::NoIntersection")));
                        break;
                    }
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validates if all sliding curves are always within surface line
        /// </summary>
        /// <returns>Returns a list of errors that are found.</returns>
        public IValidationResult[] ValidateAllSlidingCurvesWithinSurfaceLine()
        {
            var validationResults = new List<IValidationResult>();

            if (Model.LastStage.SoilProfile == null || Model.LastStage.SoilProfile.Surfaces.Count == 0)
            {
                return validationResults.ToArray();
            }

            if (Model.LastStage.SoilProfile != null && IsBishopVariant())
            {
                GeometryPointString surfaceLine = Model.LastStage.GeometryData.SurfaceLine;
                // The largest Bishop radius runs from the grid top down to the lowest tangent
                // line. Abs keeps it positive if the tangent bottom lies above the grid top.
                var r = Math.Abs(Model.SlipCircle.SlipCircleGrid.GridZTop - Model.SlipCircle.SlipCircleTangentLine.TangentLineZBottom);

                var x = (Model.SlipCircle.SlipCircleGrid.GridXLeft - Model.LastStage.GeometryData.Left);
                var z = (Model.SlipCircle.SlipCircleGrid.GridZTop - surfaceLine.GetZatX(Model.LastStage.GeometryData.Left));

                // For example, r = 15, x = 9 and z = 12 gives 225 > 225, which is false, so there
                // is no warning. With z = 10, 225 > 181 and a warning is added.
                if (r * r > x * x + z * z)
                {
                    var text = LocalizationManager.GetTranslatedText(GetType(), "NoIntersectionForAllSlidingPlanes");
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, text));
                }

                x = (Model.SlipCircle.SlipCircleGrid.GridXRight - Model.LastStage.GeometryData.Right);
                // Same test at the right boundary, using the grid's right top corner.
                z = (Model.SlipCircle.SlipCircleGrid.GridZTop - surfaceLine.GetZatX(Model.LastStage.GeometryData.Right));

                if (r * r > x * x + z * z)
                {
                    var text = LocalizationManager.GetTranslatedText(GetType(), "NoIntersectionForAllSlidingPlanes");
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, text));
                }
            }

            if (Model.LastStage.SoilProfile != null && Model.IsUpliftVan && Model.SlipPlaneUpliftVan != null)
            {
                GeometryPointString surfaceLine = Model.LastStage.GeometryData.SurfaceLine;
                // For Uplift Van the radius starts from the top of each Uplift Van grid and ends
                // at the bottom of the Uplift Van tangent line.
                var r = Math.Abs(Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop - Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom);

                // The left Uplift Van grid is tested against the left boundary only.
                var x = Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft - Model.LastStage.GeometryData.Left;
                var z = Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop - surfaceLine.GetZatX(Model.LastStage.GeometryData.Left);

                if (r * r > x * x + z * z)
                {
                    var text = LocalizationManager.GetTranslatedText(GetType(), "NoIntersectionForAllSlidingPlanes");
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, text));
                }

                // The right grid has its own top, so its radius is recomputed before testing the
                // right boundary.
                r = Math.Abs(Model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop - Model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom);
                x = Model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight - Model.LastStage.GeometryData.Right;
                z = Model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop - surfaceLine.GetZatX(Model.LastStage.GeometryData.Right);

                if (r * r > x * x + z * z)
                {
                    var text = LocalizationManager.GetTranslatedText(GetType(), "NoIntersectionForAllSlidingPlanes");
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, text));
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Applies the tangent line rules to the slip circle for Bishop or Fellenius, or else to
        /// the Uplift Van plane. Other models get an empty array.
        /// </summary>
        public IValidationResult[] ValidateTangentLine()
        {
            var validationResults = new List<IValidationResult>();
            if (IsBishopVariant())
            {
                // GetTangentLineValidationErrors is a lazy iterator. AddRange enumerates it here,
                // so its checks run at this point.
                validationResults.AddRange(GetTangentLineValidationErrors(Model.SlipCircle.SlipCircleTangentLine));
            }
            else if (Model.IsUpliftVan)
            {
                validationResults.AddRange(GetTangentLineValidationErrors(Model.SlipPlaneUpliftVan.SlipCircleTangentLine));
            }

            return validationResults.ToArray();
        }

        public IValidationResult[] ValidatePreconsolidationStresses()
        {
            return preConsolidationStressListValidator.Validate();
        }

        /// <summary>
        /// Each stage's Left and Right boundaries must match the smallest and largest X of its
        /// geometry points within 0.001. A mismatch gives an error with this validator as subject.
        /// </summary>
        public IValidationResult[] ValidateGeometryBoundaries()
        {
            var validationResults = new List<IValidationResult>();
            foreach (var constructionStage in Model.ConstructionStages)
            {
                var geometryData = constructionStage.GeometryData;
                if (Math.Abs(geometryData.MinGeometryPointsX - geometryData.Left) > 0.001)
                {
                    var errorMessage = LocalizationManager.GetTranslatedText(this, "GeometryLeftBoundaryInvalid");
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, errorMessage, this));
                }

                if (Math.Abs(geometryData.MaxGeometryPointsX - geometryData.Right) > 0.001)
                {
                    var errorMessage = LocalizationManager.GetTranslatedText(this, "GeometryRightBoundaryInvalid");
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, errorMessage, this));
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Each stage is checked according to its water definition. A stage using neither the
        /// waternet nor the water mesh adds nothing.
        /// </summary>
        public IValidationResult[] ValidateWaterDefinition()
        {
            List<IValidationResult> validationResults = new List<IValidationResult>();
            foreach (ConstructionStage stage in Model.ConstructionStages)
            {
                if (stage.WaterDefinition == WaterDefinitionOptions.WaterNet)
                {
                    validationResults.AddRange(ValidateWaternet(stage));
                }

                if (stage.WaterDefinition == WaterDefinitionOptions.WaterMesh)
                {
                    validationResults.AddRange(ValidateWaterMesh(stage));
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Checks which stage elements the chosen model supports. Nails give errors outside Bishop
        /// and Fellenius. Geotextiles give a warning in non-Spencer models and an error under
        /// Spencer. An active earthquake gives a warning for any model. Spencer also rejects line
        /// loads and trees on slopes.
        /// </summary>
        public IValidationResult[] ValidateModelOptions()
        {
            var validationResults = new List<IValidationResult>();
            foreach (ConstructionStage stage in Model.ConstructionStages)
            {
                if (Model.ModelOption != ModelOptions.Bishop &&
                    Model.ModelOption != ModelOptions.Fellenius)
                {
                    if (stage.Nails.Count > 0)
                    {
                        string errorMessage = LocalizationManager.GetTranslatedText(this, "NailsAreNotAllowed");
                        ConstructionStage subject = stage;
                        validationResults.Add(new ValidationResult(ValidationResultType.Error, errorMessage,
                            "ConstructionStages", subject));
                    }
                }

                // Under Spencer this warning is skipped because the loop below adds a geotextile
                // error instead.
                if (stage.Geotextiles.Count > 0 && Model.ModelOption != ModelOptions.Spencer)
                {
                    string msg = LocalizationManager.GetTranslatedText(this, "GeotextilesAreNotFullyTested");
                    ConstructionStage subject = stage;
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, msg,
                        "ConstructionStages", subject));
                }

                // IsEarthquakePresent counts any non-zero earthquake factor.
                if (IsEarthquakePresent(stage))
                {
                    string msg = LocalizationManager.GetTranslatedText(this, "EarthquakeIsNotFullyTested");
                    ConstructionStage subject = stage;
                    validationResults.Add(new ValidationResult(ValidationResultType.Warning, msg,
                        "ConstructionStages", subject));
                }
            }

            if (Model.ModelOption == ModelOptions.Spencer)
            {
                foreach (ConstructionStage stage in Model.ConstructionStages)
                {
                    if (stage.Geotextiles.Count > 0)
                    {
                        string msg = LocalizationManager.GetTranslatedText(this, "GeotextilesAreNotAllowed");
                        ConstructionStage subject = stage;
                        validationResults.Add(new ValidationResult(ValidationResultType.Error, msg,
                            "ConstructionStages", subject));
                    }

                    if (stage.LineLoads.Count > 0)
                    {
                        string msg = LocalizationManager.GetTranslatedText(this, "LineLoadsAreNotAllowed");
                        ConstructionStage subject = stage;
                        validationResults.Add(new ValidationResult(ValidationResultType.Error, msg,
                            "ConstructionStages", subject));
                    }

                    if (stage.TreeOnSlopes.Count > 0)
                    {
                        string msg = LocalizationManager.GetTranslatedText(this, "TreeOnSlopesAreNotAllowed");
                        ConstructionStage subject = stage;
                        validationResults.Add(new ValidationResult(ValidationResultType.Error, msg,
                            "ConstructionStages", subject));
                    }
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validates if the minimum effective stress is valid.
        /// </summary>
        public IValidationResult[] ValidateMinimumEffectiveStress()
        {
            var validationResults = new List<IValidationResult>();
            CheckAndAddPropertyWhenNeeded(validationResults, Model.MinimumEffectiveStress, 0, double.MaxValue, nameof(Model.MinimumEffectiveStress));

            return validationResults.ToArray();
        }

        /// <summary>
        /// Validate input of waternet
        /// </summary>
        /// <param name="stage">The current stage</param>
        /// <returns>Returns the validation results</returns>
        private IValidationResult[] ValidateWaternet(ConstructionStage stage)
        {
            var validationResults = new List<IValidationResult>();
            // The validator itself is the subject of these errors, since no model object is at
            // fault.
            StabilityModelValidator thisValidator = this;
            if (stage.GeotechnicsData.CurrentWaternet == null)
            {
                string errorMessage = LocalizationManager.GetTranslatedText(this, "WaternetMissing");
                validationResults.Add(new ValidationResult(ValidationResultType.Error, errorMessage, "Waternet", thisValidator));
            }
            else
            {
                IValidationResult[] errors = stage.GeotechnicsData.ValidateWaternet();
                validationResults.AddRange(errors);

                // Safe to read CurrentWaternet here, because this branch runs only when it is not
                // null.
                if (ArePartsWithXDecreasingPresentInPhreaticLine(stage))
                {
                    string errorMessage =
                        LocalizationManager.GetTranslatedText(this, "WaternetWithInvalidPhreaticLineShape");
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, errorMessage, "Waternet", thisValidator));
                }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// A water mesh must exist and may not be combined with earthquake factors or consolidation
        /// in the same stage. Only when both hold are the mesh's own validation results returned.
        /// </summary>
        private IValidationResult[] ValidateWaterMesh(ConstructionStage stage)
        {
            var validationResults = new List<IValidationResult>();
            if (stage.WaterMeshModel == null)
            {
                string message = LocalizationManager.GetTranslatedText(this, "WaterMeshMissing");
                StabilityModelValidator thisValidator = this;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, message, "WaterMesh", thisValidator));
            }
            else if (IsEarthquakePresent(stage) || IsConsolidationPresent(stage))
            {
                // An earthquake or any consolidation value below 100 blocks the mesh, and the
                // mesh's own checks are then skipped.
                string message = LocalizationManager.GetTranslatedText(this, "WaterMeshCombinedWithExcessPorePressure");
                StabilityModelValidator thisValidator = this;
                validationResults.Add(new ValidationResult(ValidationResultType.Error, message, "WaterMesh", thisValidator));
            }
            else
            {
                IValidationResult[] errors = stage.WaterMeshModel.ValidateMesh();   
                var errorResults = errors;
                validationResults.AddRange(errorResults);
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Adds an error without a subject when ValidateProperty reports a NaN or out-of-range
        /// value. Nothing is added when the value is valid.
        /// </summary>
        private void CheckAndAddPropertyWhenNeeded(List<IValidationResult> validationResults, double value, double min, double max, string propertyName)
        {
            var message = ValidateProperty(value, min, max, propertyName);
            if (!string.IsNullOrEmpty(message))
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error, message));
            }
        }

        /// <summary>
        /// Validates the sigma-tau table values.
        /// </summary>
        /// <param name="soil">The soil to validate.</param>
        /// <returns>a list of <see cref="IValidationResult"/></returns>
        private IEnumerable<ValidationResult> ValidateSigmaTauTableValues(Soil soil)
        {
            List<ValidationResult> list = new List<ValidationResult>();

            // The soil validates its own sigma-tau table. The call is repeated to fill the list,
            // and an empty list is returned when it reports nothing.
            if (soil.ValidateSigmaTau().Length > 0)
            {
                list = soil.ValidateSigmaTau().ToList();
            }

            return list;
        }

        /// <summary>
        /// Validates the su table values.
        /// </summary>
        /// <param name="suTableCurve">The su table to validate.</param>
        private IEnumerable<ValidationResult> ValidateSuTableValues(SuTableCurve suTableCurve)
        {
            List<ValidationResult> validationResults = new List<ValidationResult>();
            if (suTableCurve.SuTablePoints.Any())
            {
                // Equals(0d) allows no tolerance, so a first stress of 1e-12 fails.
                if (!suTableCurve.SuTablePoints[0].EffectiveStress.Equals(0d))
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, "Su table first point must have an effective stress of 0"));
                }

                if (suTableCurve.ContainsNegatives())
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, "Su table contains negative values, which is not allowed"));
                }

                if (suTableCurve.ContainsEffectiveStressThatAreOnlyZeros())
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, "At least 1 point of the Su table must have an effective stress higher than 0"));
                }

                if (suTableCurve.EffectiveStressValuesAreNotStrictlyAscending())
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, "Values of effective stress defined in the Su table are not strictly ascending"));
                }
            }
            else
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error, "Su Table curve was not defined. List of values is empty"));
            }

            return validationResults;
        }

        /// <summary>
        /// Wraps ValidateProperty for soils, prefixing the surface or soil name. The result has
        /// zero or one element.
        /// </summary>
        private IEnumerable<ValidationResult> ValidateSoilProperty(double x, double min, double max, string surfaceName, string propName)
        {
            var list = new List<ValidationResult>();
            var valRes = ValidateProperty(x, min, max, propName);
            // ValidateProperty returns string.Empty, never null, for a valid value.
            if (valRes != string.Empty)
            {
                list.Add(new ValidationResult(ValidationResultType.Error, surfaceName + ": " + valRes));
            }

            return list;
        }

        /// <summary>
        /// Returns an empty string for a valid value. Otherwise it returns a translated message
        /// with the translated property name, and for bound failures also the value and the bound.
        /// For example, x = 90 with max 89 gives the above-upper-bound text with 90 and 89.
        /// </summary>
        private string ValidateProperty(double x, double min, double max, string propName)
        {
            var outText = string.Empty;
            // NaN is checked first because every comparison with NaN is false. Without this check,
            // NaN would pass both bound tests.
            if (double.IsNaN(x))
            {
                outText = string.Format(TranslateHelper.Translate(this, "Validation::IsNaN"),
                    TranslateHelper.Translate(this, propName));
            }
            else if (x < min)
            {
                outText = string.Format(TranslateHelper.Translate(this, "Validation::IsBelowLowerBound"),
                    TranslateHelper.Translate(this, propName), x, min);
            }
            else if (x > max)
            {
                outText = string.Format(TranslateHelper.Translate(this, "Validation::IsAboveUpperBound"),
                    TranslateHelper.Translate(this, propName), x, max);
            }

            return outText;
        }

        /// <summary>
        /// Sets the ValidationResult text for error.
        /// </summary>
        /// <param name="inValidObject">in valid object</param>
        /// <param name="property">The property to check.</param>
        /// <param name="isHorizontal">if set to <c>true</c> [is horizontal].</param>
        /// <param name="invalidType">Type of the invalid.</param>
        /// <returns>Returns the modified validation result.</returns>
        private IValidationResult SetValidationResultText(object inValidObject, string property, bool isHorizontal, string invalidType)
        {
            // The translated separator is placed between the object name and the property in the
            // concatenated messages.
            var dataInVliad = TranslateHelper.Translate(this, "Validation::DataInValid");
            var validationResult = new ValidationResult(ValidationResultType.Error, invalidType, inValidObject, property, invalidType);

            switch (invalidType)
            {
                case lessThanMin:
                    {
                        validationResult.AddPropertyAndId(property, invalidType);
                        // The suffix comes from the fields set by PopulateErrorList, which every
                        // caller in this class runs first.
                        var propertyText = isHorizontal ? isOutsideGeometryX : isOutsideGeometryZ;
                        if (inValidObject is GeometryPoint geometryPoint)
                        {
                            // The owner's ToString, lowercased, names the owning plane in the
                            // formatted message.
                            string owner = geometryPoint.Owner.ToString().ToLower();
                            string dataInVliadFormat = TranslateHelper.Translate(this, "Validation::DataInValidFormat");
                            validationResult.Text = string.Format(dataInVliadFormat, "GeometryPoint", owner, property, propertyText);
                            validationResult.MessageType = ValidationResultType.Warning;
                            // Moving the subject to the owner points the user at the whole plane
                            // instead of one point.
                            validationResult.Subject = geometryPoint.Owner;
                        }
                        else if (inValidObject is IGeometryObject)
                        {
                            validationResult.Text = ((IGeometryObject)inValidObject).Name + dataInVliad + property + " " + propertyText;
                        }
                        else
                        {
                            validationResult.Text = inValidObject + dataInVliad + property + " " + propertyText;
                        }

                        break;
                    }

                // Same handling as lessThanMin. Only the ID differs.
                case greaterThanMax:
                    {
                        validationResult.AddPropertyAndId(property, invalidType);
                        var propertyText = isHorizontal ? isOutsideGeometryX : isOutsideGeometryZ;
                        if (inValidObject is GeometryPoint geometryPoint)
                        {
                            string owner = geometryPoint.Owner.ToString().ToLower();
                            string dataInVliadFormat = TranslateHelper.Translate(this, "Validation::DataInValidFormat");
                            validationResult.Text = string.Format(dataInVliadFormat, "GeometryPoint", owner, property, propertyText);
                            validationResult.MessageType = ValidationResultType.Warning;
                            validationResult.Subject = geometryPoint.Owner;
                        }
                        else if (inValidObject is IGeometryObject)
                        {
                            validationResult.Text = ((IGeometryObject)inValidObject).Name + dataInVliad + property + " " + propertyText;
                        }
                        else
                        {
                            validationResult.Text = inValidObject + dataInVliad + property + " " + propertyText;
                        }

                        break;
                    }

                // This case and the two below cast the subject to IGeometryObject for its name.
                // They therefore need subjects that implement it.
                case notincreasing:
                    {
                        validationResult.AddPropertyAndId(property, notincreasing);
                        validationResult.Text = ((IGeometryObject)inValidObject).Name + dataInVliad + property + TranslateHelper.Translate(this, "Validation::ValueNotIncreasing");
                        break;
                    }

                case cannotBeZero:
                    {
                        validationResult.AddPropertyAndId(property, cannotBeZero);
                        string dataInVliadFormat2 = TranslateHelper.Translate(this, "Validation::DataInValidFormat2");
                        // The template receives the object name and the property.
                        validationResult.Text = string.Format(dataInVliadFormat2, ((IGeometryObject)inValidObject).Name, property);
                        break;
                    }

                case notOnSurface:
                    {
                        validationResult.AddPropertyAndId(property, notOnSurface);
                        string dataInVliadFormat3 = TranslateHelper.Translate(this, "Validation::DataInValidFormat3");
                        validationResult.Text = string.Format(dataInVliadFormat3, ((IGeometryObject)inValidObject).Name, property);
                        break;
                    }
            }

            return validationResult;
        }

        /// <summary>
        /// Refreshes the stored results, then turns every stored property and ID pair of the given
        /// list into a message. Only the five IDs with a switch case produce output. Other IDs,
        /// such as atSamePoint, are dropped.
        /// </summary>
        private IEnumerable<IValidationResult> PopulateValidationResult(IEnumerable<IValidationResult> errorInputList, string propertyKey)
        {
            var validationResults = new List<IValidationResult>();

            // This must run before the list is read, because it clears and refills the same
            // instance that errorInputList refers to.
            PopulateErrorList();
            // ToArray takes a snapshot, so the loop is not affected if the stores change while
            // messages are built.
            var validationResultErrors = errorInputList.ToArray();
            foreach (ValidationResult validationResult in validationResultErrors)
            {
                foreach (string property in validationResult.InvalidProperties)
                {
                    // Only the property equal to propertyKey gets the X-extent suffix.
                    var isHorizontalProperty = property == propertyKey;
                    // IndexOf finds the property's position, which is also used to read its ID
                    // from the matching list.
                    var index = validationResult.InvalidProperties.IndexOf(property);
                    switch (validationResult.ID[index])
                    {
                        case lessThanMin:
                        {
                            validationResults.Add(
                                SetValidationResultText(
                                    validationResult.Subject,
                                    property,
                                    isHorizontalProperty,
                                    validationResult.ID[index]));
                            break;
                        }

                        case greaterThanMax:
                        {
                            validationResults.Add(
                                SetValidationResultText(
                                    validationResult.Subject,
                                    property,
                                    isHorizontalProperty,
                                    validationResult.ID[index]));
                            break;
                        }

                        case notincreasing:
                        {
                            validationResults.Add(
                                SetValidationResultText(
                                    validationResult.Subject,
                                    property,
                                    isHorizontalProperty,
                                    validationResult.ID[index]));
                            break;
                        }

                        case cannotBeZero:
                        {
                            validationResults.Add(
                                SetValidationResultText(
                                    validationResult.Subject,
                                    property,
                                    isHorizontalProperty,
                                    validationResult.ID[index]));
                            break;
                        }
                        case notOnSurface:
                        {
                            validationResults.Add(
                                SetValidationResultText(
                                    validationResult.Subject,
                                    property,
                                    isHorizontalProperty,
                                    validationResult.ID[index]));
                            break;
                        }
                    }
                }
            }

            return validationResults;
        }

        private IEnumerable<IValidationResult> GetTangentLineValidationErrors(SlipCircleTangentLine slipCircleTangentLine)
        {
            // Tangent lines are only checked for interval input with the grid search. Enumerated
            // lines and other searches yield nothing.
            if (slipCircleTangentLine.SearchValuesType == SearchValuesType.Interval &&
                Model.SearchAlgorithm == SearchAlgorithm.Grid)
            {
                // With a single tangent line, top and bottom must coincide within AlmostEquals'
                // tolerance. For example, top 2 and bottom 0 with one line is an error.
                if (slipCircleTangentLine.TangentLineNumber == 1 &&
                    !slipCircleTangentLine.TangentLineZTop.AlmostEquals(slipCircleTangentLine.TangentLineZBottom))
                {
                    yield return new ValidationResult(ValidationResultType.Error,
                        LocalizationManager.GetTranslatedText(slipCircleTangentLine, "Validation::TangentLineNotValid"));
                }

                // A top below the bottom is an error. Equal values pass.
                if (slipCircleTangentLine.TangentLineZTop < slipCircleTangentLine.TangentLineZBottom)
                {
                    yield return new ValidationResult(ValidationResultType.Error,
                        LocalizationManager.GetTranslatedText(slipCircleTangentLine, "Validation::TangentLineBottomHigherThanTop"));
                }

                // Zero tangent lines gives an error of its own. Negative counts are not caught by
                // this rule.
                if (slipCircleTangentLine.TangentLineNumber == 0)
                {
                    yield return new ValidationResult(ValidationResultType.Error,
                        LocalizationManager.GetTranslatedText(slipCircleTangentLine, "Validation::NoTangentLine"));
                }
            }
        }

        /// <summary>
        /// Rounds to three decimals and appends the name of the Length member of UnitType. For
        /// example, 12.34567 becomes "12.346 Length". The number is formatted with the current
        /// culture.
        /// </summary>
        private string GetUserValue(double value)
        {
            UnitType type = UnitType.Length;
            var lengthUnit = type.ToString();
            return Math.Round(value, 3) + " " + lengthUnit;
        }

        /// <summary>
        /// Pick the error objects that are not compatible with the geometry.
        /// </summary>
        private void PopulateErrorList()
        {
            // Clear all previous error list
            SpencerSlipPlaneErrorList.Clear();
            // Every store is emptied before the soil-profile check, so without a soil profile all
            // of them are left empty rather than stale.
            UniformLoadErrorList.Clear();
            ErrorInputSlipCircle.ClearValidationResult();
            ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.ClearValidationResult();
            ErrorInputSlipPlaneUpliftVanRightGrid.ClearValidationResult();

            // Without a soil profile there is nothing to compare against, so the message suffixes
            // keep their previous values.
            if (Model.LastStage.SoilProfile == null)
            {
                return;
            }

            // Suffixes naming the geometry's X and Z ranges, used later in SetValidationResultText
            // messages.
            isOutsideGeometryX = LocalizationManager.GetTranslatedText(this, "IsOutsideGeometryLimits") + GetUserValue(Model.LastStage.GeometryData.MinGeometryPointsX) + " - " + GetUserValue(Model.LastStage.GeometryData.MaxGeometryPointsX) + " )";
            isOutsideGeometryZ = LocalizationManager.GetTranslatedText(this, "IsOutsideGeometryLimits") + GetUserValue(Model.LastStage.GeometryData.MinGeometryPointsZ) + " -  " + GetUserValue(Model.LastStage.GeometryData.MaxGeometryPointsZ) + " )";

            // The highest geometry point is the Z upper bound for Spencer points, loads and the
            // slip circle. The Uplift Van grids use a much larger bound below.
            double maxZ = Model.LastStage.GeometryData.MaxGeometryPointsZ;

            // One entry is added per point, including points without problems, so the entries
            // follow the order of planes and points.
            foreach (var slipPlane in Model.SpencerSlipPlanes)
            {
                foreach (var point in slipPlane.Points)
                {
                    SpencerSlipPlaneErrorList.Add(GetInvalidProperties(point, maxZ));
                }
            }

            foreach (ConstructionStage stage in Model.ConstructionStages)
            {
                foreach (var uniformLoad in stage.UniformLoads)
                {
                    // Uniform loads of every stage are checked against the last stage's geometry.
                    UniformLoadErrorList.Add(GetInvalidProperties(uniformLoad, maxZ));
                }
            }

            if (Model.SlipCircle != null && !autoSearchArea)
            {
                // The stored slip circle result is replaced, not cleared, so any result obtained
                // earlier through GetErrorList no longer matches it.
                ErrorInputSlipCircle = GetInvalidProperties(Model.SlipCircle, maxZ);
            }

            if (Model.SlipPlaneUpliftVan != null && !autoSearchArea)
            {
                // we use just a big value for the maximum top of the grid:
                ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine = GetInvalidProperties(Model.SlipPlaneUpliftVan, 1e7);
                // The right grid is passed as a SlipCircleGrid, which GetInvalidProperties sends
                // to its right-grid branch.
                ErrorInputSlipPlaneUpliftVanRightGrid = GetInvalidProperties(Model.SlipPlaneUpliftVan.SlipPlaneRightGrid, 1e7);
            }
        }

        /// <summary>
        /// Records, for one object, which properties lie outside the last stage's geometry,
        /// dispatching on the runtime type. Spencer points also get checks against the previous
        /// point. The returned result always carries the object as Subject, even when it is null or
        /// of an unhandled type.
        /// </summary>
        private IValidationResult GetInvalidProperties(object objectToBeValidated, double maxZ)
        {
            ValidationResult validationResult = new ValidationResult();
            if (objectToBeValidated != null)
            {
                if (objectToBeValidated is UniformLoad)
                {
                    UniformLoad outOfGeometryUniformLoad = objectToBeValidated as UniformLoad;

                    // Both load ends are horizontal and use the geometry's X extent.
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, outOfGeometryUniformLoad, "XStart", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, outOfGeometryUniformLoad, "XEnd", true, maxZ);
                }
                else if (objectToBeValidated is GeometryPoint)
                {
                    GeometryPoint point = objectToBeValidated as GeometryPoint;

                    // A point belonging to no Spencer plane gets an empty result.
                    if (Model.SpencerSlipPlanes.Count > 0 && point != null)
                    {
                        int indexSpencerSlipPlane = -1;
                        int selectedSlipPlane = -1;
                        bool spencerSlipPlanePresent = false;

                        // Plane 0 is checked first. The position within the plane is needed to
                        // compare with the previous point.
                        if (Model.SpencerSlipPlanes[0].Points.Contains(point))
                        {
                            indexSpencerSlipPlane = Model.SpencerSlipPlanes[0].Points.IndexOf(point);
                            selectedSlipPlane = 0;
                            spencerSlipPlanePresent = true;
                        }
                        else if (Model.SpencerSlipPlanes.Count == 2 && Model.SpencerSlipPlanes[1].Points.Contains(point))
                        {
                            indexSpencerSlipPlane = Model.SpencerSlipPlanes[1].Points.IndexOf(point);
                            selectedSlipPlane = 1;
                            spencerSlipPlanePresent = true;
                        }

                        if (spencerSlipPlanePresent)
                        {
                            // "UnKnown" means the value is within range, or that no check was
                            // possible.
                            if (OutsideGeometryAlone(point, "X", true, maxZ) != "UnKnown")
                            {
                                if (OutsideGeometryAlone(point, "X", true, maxZ) == lessThanMin)
                                {
                                    validationResult.AddPropertyAndId("X", lessThanMin);
                                }
                                else
                                {
                                    validationResult.AddPropertyAndId("X", greaterThanMax);
                                }
                            }

                            // The first point has no predecessor, so it skips the order checks.
                            if (indexSpencerSlipPlane > 0)
                            {
                                // X must not decrease along a plane. For example, a previous point
                                // at X 3 followed by X 2 is marked not-increasing.
                                if (Model.SpencerSlipPlanes[selectedSlipPlane].Points[indexSpencerSlipPlane - 1].X > point.X)
                                {
                                    validationResult.AddPropertyAndId("X", notincreasing);
                                }
                                else if (Math.Abs(Model.SpencerSlipPlanes[selectedSlipPlane].Points[indexSpencerSlipPlane - 1].X - point.X) < 0.0001 && Math.Abs(Model.SpencerSlipPlanes[selectedSlipPlane].Points[indexSpencerSlipPlane - 1].Z - point.Z) < 0.0001)
                                {
                                    // A point within 0.0001 of its predecessor in both X and Z is
                                    // a duplicate. For example, (2.0, 1.0) followed by (2.00005,
                                    // 1.00002) matches.
                                    validationResult.AddPropertyAndId("X", atSamePoint);
                                }
                            }

                            // Z is checked against the lowest geometry point and maxZ.
                            WriteInvalidPropertiesOutsideGeometry(ref validationResult, point, "Z", false, maxZ);
                        }
                    }
                }
                else if (objectToBeValidated is SlipCircle)
                {
                    // The slip circle branch reads the model's tangent line, not the passed
                    // object. Only the tangent levels are range-checked.
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipCircle.SlipCircleTangentLine, "TangentLineZTop", false, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipCircle.SlipCircleTangentLine, "TangentLineZBottom", false, maxZ);
                }
                else if (objectToBeValidated is SlipPlaneUpliftVan)
                {
                    // Left grid X bounds use the X extent and its Z bounds use the Z range. The
                    // tangent levels are added only for interval input.
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridXLeft", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridXRight", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridZTop", false, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridZBottom", false, maxZ);
                    if (Model.SlipPlaneUpliftVan.SlipPlaneTangentLine.SearchValuesType == SearchValuesType.Interval)
                    {
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneTangentLine, "TangentLineZTop", false, maxZ);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneTangentLine, "TangentLineZBottom", false, maxZ);
                    }
                }
                else if (objectToBeValidated is SlipCircleGrid)
                {
                    // The right grid branch reads Model.SlipPlaneUpliftVan.SlipPlaneRightGrid,
                    // which is the object PopulateErrorList passes in.
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridXLeft", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridXRight", true, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridZTop", false, maxZ);
                    WriteInvalidPropertiesOutsideGeometry(ref validationResult, Model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridZBottom", false, maxZ);
                }
            }

            validationResult.Subject = objectToBeValidated;
            return validationResult;
        }

        /// <summary>
        /// Adds the property with lessThanMin or greaterThanMax to the result when
        /// OutsideGeometryAlone finds it out of range. Otherwise the result is left unchanged.
        /// </summary>
        private void WriteInvalidPropertiesOutsideGeometry(ref ValidationResult dict, object objectToBeValidated, string proeprty, bool isHorizontal, double maxZ)
        {
            if (OutsideGeometryAlone(objectToBeValidated, proeprty, isHorizontal, maxZ) != "UnKnown")
            {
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
        /// Reads the named property by reflection and classifies it against the last stage's
        /// geometry. It returns lessThanMin or greaterThanMax, or "UnKnown" when the value is in
        /// range, the geometry has no surfaces, or the type has no such property.
        /// </summary>
        private string OutsideGeometryAlone(object objectTobeValidated, string property, bool isMinMaxHorizontal, double maxZ)
        {
            if (Model.LastStage.GeometryData.Surfaces.Count > 0)
            {
                PropertyInfo pinfo = objectTobeValidated.GetType().GetProperty(property);
                if (pinfo != null)
                {
                    var propertyValue = Convert.ToDouble(pinfo.GetValue(objectTobeValidated, null));
                    // The margin lets values just outside the extents pass. With
                    // MinGeometryPointsX 0, a value of -0.0005 passes and -0.002 is less than min.
                    var frameMargin = 0.001;
                    if (isMinMaxHorizontal)
                    {
                        if (propertyValue < Model.LastStage.GeometryData.MinGeometryPointsX - frameMargin)
                        {
                            return lessThanMin;
                        }

                        if (propertyValue > Model.LastStage.GeometryData.MaxGeometryPointsX + frameMargin)
                        {
                            return greaterThanMax;
                        }
                    }
                    else
                    {
                        if (propertyValue < Model.LastStage.GeometryData.MinGeometryPointsZ - frameMargin)
                        {
                            return lessThanMin;
                        }

                        // The upper Z bound comes from the caller: the highest geometry point, or
                        // 1e7 for the Uplift Van grids.
                        if (propertyValue > maxZ + frameMargin)
                        {
                            return greaterThanMax;
                        }
                    }
                }
            }

            return "UnKnown";
        }

        private double GetDistance(double x1, double y1, double x2, double y2)
        {
            // Plain Euclidean distance between two points.
            return Math.Sqrt(((x1 - x2) * (x1 - x2)) + ((y1 - y2) * (y1 - y2)));
        }

        private bool IsBishopVariant()
        {
            // Fellenius shares the Bishop slip circle input, so both count as Bishop variants
            // throughout this class.
            return Model.ModelOption == ModelOptions.Bishop || Model.ModelOption == ModelOptions.Fellenius;
        }

        private bool IsEarthquakePresent(ConstructionStage stage)
        {
            if (stage.Earthquake != null)
            {
                // Any non-zero factor counts, whatever its sign. A stage without an earthquake
                // object counts as having none.
                if (Math.Abs(stage.Earthquake.FreeWaterFactor) > 0d ||
                    Math.Abs(stage.Earthquake.VerticalQuakeFactor) > 0d ||
                    Math.Abs(stage.Earthquake.HorizontalQuakeFactor) > 0d)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsConsolidationPresent(ConstructionStage stage)
        {
            if (stage.ConsolidationMatrix != null)
            {
                foreach (var value in stage.ConsolidationMatrix.ConsolidationValues)
                {
                    // One value below 100 is enough to count the stage as having consolidation.
                    if (value.Value < 100)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the highest tangent line level of the Bishop interval that lies below zSurface.
        /// The top level is returned directly when it is already below the surface or when there is
        /// at most one line.
        /// </summary>
        private double DetermineHighestValidTangentLine(double zSurface)
        {
            // For example, with top 5, bottom -5 and 5 lines, deltaZ is 2.5. With zSurface 1 the
            // loop tries 2.5 and then 0, and returns 0, the first level below the surface.
            var slipCircleTangentLine = Model.SlipCircle.SlipCircleTangentLine;

            if (slipCircleTangentLine.TangentLineZTop < zSurface ||
                slipCircleTangentLine.TangentLineNumber <= 1)
            {
                return slipCircleTangentLine.TangentLineZTop;
            }

            double z = slipCircleTangentLine.TangentLineZTop;
            bool intersectionIsFound = false;
            int i = 0;

            // If no level lies below the surface, the loop stops once z reaches the bottom and
            // returns that last level.
            while (!intersectionIsFound && z > slipCircleTangentLine.TangentLineZBottom)
            {
                i++;
                // Line spacing over the interval. The early return above rules out dividing by
                // zero when there is one line or none.
                var deltaZ = (slipCircleTangentLine.TangentLineZTop -
                              slipCircleTangentLine.TangentLineZBottom) /
                             (slipCircleTangentLine.TangentLineNumber - 1);
                z = Model.SlipCircle.SlipCircleTangentLine.TangentLineZTop - deltaZ * i;

                intersectionIsFound = z < zSurface;
            }

            return z;
        }

        private bool ArePartsWithXDecreasingPresentInPhreaticLine(ConstructionStage stage)
        {
            // Returns true as soon as one calc point is followed by a point further left, compared
            // with a tolerance of 0.001 through IsLessThan. A missing phreatic line, or one with
            // fewer than two points, gives false.
            if (stage.GeotechnicsData.CurrentWaternet.PhreaticLine != null)
            {
                for (int i = 0; i < stage.GeotechnicsData.CurrentWaternet.PhreaticLine.CalcPoints.Count - 1; i++)
                {
                    Point2D current = stage.GeotechnicsData.CurrentWaternet.PhreaticLine.CalcPoints[i];
                    if (stage.GeotechnicsData.CurrentWaternet.PhreaticLine.CalcPoints[i + 1].X.IsLessThan(current.X, 0.001))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
