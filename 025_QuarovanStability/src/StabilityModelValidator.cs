/*
 * Checks a StabilityModel's input against its geometry bounds and model option, turns the findings
 * into IValidationResult messages, and on request changes flagged values through the IRepairer
 * methods. PopulateErrorList is the shared first stage: it clears and rebuilds the per-object
 * error lists and single error results by calling GetInvalidProperties on each load, line, point
 * and grid. Each of those records property names with IDs such as LessThanMin, GreaterThanMax,
 * NotIncreasing or AtSamePoint. The Validate methods that read these lists call it first, then
 * format messages through SetValidationResultText or PopulateValidationResult, so a validation
 * pass refreshes the shared state before reading it. Results built with this validator as repairer
 * come back through Repair and GetRepairDescription, which switch on the same ID strings to move
 * values inside the bounds, reorder points, assign soil or delete degenerate items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using Validator = Quarovan.Standard.Validation.Validator;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    /// <summary>
    /// Implements IRepairer so that results created with this instance as their repairer can be
    /// handled by Repair and labelled by GetRepairDescription. One instance keeps its error lists
    /// and single results between calls, so every validation run on the same instance shares and
    /// overwrites that state.
    /// </summary>
    public class StabilityModelValidator : IRepairer
    {
        /// <summary>
        /// ID recorded by OutsideGeometryAlone when a value exceeds its upper bound: the maximum
        /// geometry X for horizontal properties, or the zMax passed in for vertical ones.
        /// SetValidationResultText, PopulateValidationResult and Repair all switch on this exact
        /// string.
        /// </summary>
        private const string GREATER_THAN_MAX = "GreaterThanMax";
        /// <summary>
        /// ID for a value below its lower bound, the minimum geometry X or the minimum geometry Z.
        /// Repair treats it the same way as GreaterThanMax and the 'Outside geometry limits' ID.
        /// </summary>
        private const string LESS_THAN_MIN = "LessThanMin";
        /// <summary>
        /// NOTINCREASING is the ID written by the ordering checks in GetInvalidProperties.
        /// NOT_INCREASING, with the same value, is the ID that Repair and GetRepairDescription
        /// compare against.
        /// </summary>
        private const string NOTINCREASING = "NotIncreasing";
        private const string NOT_INCREASING = "NotIncreasing";
        /// <summary>
        /// Recorded only for a nail whose Length is below 0.001; Repair answers it by setting that
        /// nail's Length to 1.
        /// </summary>
        private const string CANNOT_BE_ZERO = "CannotBeZero";
        /// <summary>
        /// Recorded for a nail whose head point lies more than 0.001 away from the surface height
        /// at its X, under the property name 'NailHeadPoint'. For this ID Repair moves a point's Z
        /// onto the surface.
        /// </summary>
        private const string NOT_ON_SURFACE = "Not on surface";
        /// <summary>
        /// Written under property 'GeometryPoint' for a geotextile or forbidden line whose ends
        /// coincide, and under 'X' for a reference-line or slip-plane point that coincides with its
        /// predecessor, both within 0.0001. The Validate methods turn it into a separate result
        /// whose ID is SAME_START_AND_END_POINT.
        /// </summary>
        private const string AT_SAME_POINT = "AtSamePoint";
        /// <summary>
        /// Repair ID for coincident points: Repair removes the geotextile or forbidden line from
        /// the model, or deletes the point through the model's HandleDelete.
        /// </summary>
        private const string SAME_START_AND_END_POINT = "Same Start and End Point";
        /// <summary>
        /// Repair ID that ValidateSoilSurfaces attaches only when the soil model has a default
        /// material; Repair then assigns that material to the layer.
        /// </summary>
        private const string NO_SOIL = "No soil";
        /// <summary>
        /// Each of these lists holds one result per model object of its kind, in the model's own
        /// order, and every PopulateErrorList call empties and refills it. The fields are readonly,
        /// so the list instances handed out by the properties and GetErrorList stay the same while
        /// their content changes.
        /// </summary>
        private readonly List<IValidationResult> forbiddenLineErrorList;
        private readonly List<IValidationResult> geoTextileErrorList;
        private readonly List<IValidationResult> lineLoadErrorList;
        private readonly StabilityModel model;
        private readonly List<IValidationResult> nailErrorList;
        private readonly PreConsolidationStressListValidator preConsolidationStressListValidator;
        private readonly List<IValidationResult> referenceLevelLineErrorList;
        private readonly List<IValidationResult> slipPlaneErrorList;
        private readonly List<IValidationResult> uniformLoadErrorList;
        /// <summary>
        /// Suffix text for horizontal out-of-range messages, rebuilt by PopulateErrorList from the
        /// geometry's X limits in user units. It keeps its previous value, or null, when
        /// PopulateErrorList returns early because there is no soil profile.
        /// </summary>
        private string isOutsideGeometryX;

        /// <summary>
        /// Same suffix for vertical properties, built from the geometry's Z limits; the text always
        /// shows MaxGeometryPointsZ as the upper limit, whatever zMax the check itself used.
        /// </summary>
        private string isOutsideGeometryZ;
        /// <summary>
        /// Single-result holders for parts the model has at most one of. PopulateErrorList first
        /// calls ClearValidationResult on the current object in each of these four fields, then
        /// replaces the field with a fresh result when the matching model part exists, so a caller
        /// holding an earlier reference keeps the cleared object.
        /// </summary>
        public IValidationResult ErrorInputSlipCircle = new ValidationResult();
        public IValidationResult ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine = new ValidationResult();
        public IValidationResult ErrorInputSlipPlaneUpliftVanRightGrid = new ValidationResult();
        public IValidationResult ErrorInputTreeOnSlope = new ValidationResult();
        
        /// <summary>
        /// PopulateErrorList replaces this result only when the model has a HorizontalBalance, and
        /// it does not call ClearValidationResult on it beforehand.
        /// </summary>
        public IValidationResult HorizontalInputErrorInput = new ValidationResult();

        /// <summary>
        /// Holds the ZoneAreas findings; ValidateZoneAreas reads it after PopulateErrorList and
        /// gives DikeTableHeight its own message text.
        /// </summary>
        public IValidationResult ZoneAreasErrorInput = new ValidationResult();

        /// <summary>
        /// The lists are created here and never reassigned, which the properties and GetErrorList
        /// depend on to hand out stable references. The PreConsolidationStressListValidator gets
        /// the same model and does the work of ValidatePreconsolidationStresses.
        /// </summary>
        public StabilityModelValidator(StabilityModel model)
        {
            // A null model is refused at once because the methods dereference it without checking.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;

            uniformLoadErrorList = new List<IValidationResult>();
            slipPlaneErrorList = new List<IValidationResult>();
            referenceLevelLineErrorList = new List<IValidationResult>();
            lineLoadErrorList = new List<IValidationResult>();
            nailErrorList = new List<IValidationResult>();
            geoTextileErrorList = new List<IValidationResult>();
            forbiddenLineErrorList = new List<IValidationResult>();

            preConsolidationStressListValidator = new PreConsolidationStressListValidator(model);
        }

        public StabilityModel Model
        {
            get
            {
                return model;
            }
        }

        /// <summary>
        /// These properties return the live lists, not copies; their content is only as current as
        /// the last PopulateErrorList call.
        /// </summary>
        public List<IValidationResult> ForbiddenLineErrorList
        {
            get
            {
                return forbiddenLineErrorList;
            }
        }

        public List<IValidationResult> GeoTextileErrorList
        {
            get
            {
                return geoTextileErrorList;
            }
        }

        public List<IValidationResult> SlipPlaneErrorList
        {
            get
            {
                return slipPlaneErrorList;
            }
        }

        public List<IValidationResult> LineLoadErrorList
        {
            get
            {
                return lineLoadErrorList;
            }
        }

        public List<IValidationResult> NailErrorList
        {
            get
            {
                return nailErrorList;
            }
        }

        public List<IValidationResult> UniformLoadErrorList
        {
            get
            {
                return uniformLoadErrorList;
            }
        }

        public List<IValidationResult> ReferenceLevelLineErrorList
        {
            get
            {
                return referenceLevelLineErrorList;
            }
        }

        /// <summary>
        /// Maps a model object to the results that concern it. The list kinds return the shared
        /// list itself, holding results for every object of that kind, while single objects get a
        /// new list wrapping the current single result. Nothing is repopulated here, so the answer
        /// reflects the last PopulateErrorList pass.
        /// </summary>
        public List<IValidationResult> GetErrorList(object sender)
        {
            var returnList = new List<IValidationResult>();

            // A null sender yields an empty list rather than an exception.
            if (sender == null)
            {
                return returnList;
            }

            // ToString on a Type gives its full name, so each case must match namespace and class
            // name exactly and a subclass of a listed type falls to the default and gets an empty
            // list.
            switch (sender.GetType().ToString())
            {
                case "Quarovan.Stability.PressurePerLength":

                    return lineLoadErrorList;

                case "Quarovan.Stability.UniformLoad":

                    return uniformLoadErrorList;

                case "Quarovan.Stability.Geotextile":

                    return geoTextileErrorList;

                case "Quarovan.Stability.Nail":

                    return nailErrorList;

                case "Quarovan.Stability.ForbiddenLines":

                    return forbiddenLineErrorList;

                // A GeometryPoint on the reference level line returns that list. Any other point
                // goes on to the slip-plane lookup after the switch.
                case "Quarovan.Geometry.GeometryPoint":
                    if (model.ReferenceLevelLine == null)
                    {
                        break;
                    }

                    if (model.ReferenceLevelLine.Points.Contains(sender as GeometryPoint))
                    {
                        return referenceLevelLineErrorList;
                    }

                    break;

                // Single objects get a new list on each call that wraps the current field, so
                // adding to the returned list does not change the validator's state.
                case "Quarovan.Stability.SlipCircle":
                    returnList.Add(ErrorInputSlipCircle);
                    return returnList;

                case "Quarovan.Stability.HorizontalBalance":

                    returnList.Add(HorizontalInputErrorInput);
                    return returnList;

                // Both uplift van types return the same pair, the left-grid-with-tangent-line
                // result and the right-grid result, so either grid shows the findings of both.
                case "Quarovan.Stability.SlipPlaneUpliftVan":
                case "Quarovan.Stability.SlipCircleGrid":

                    returnList.Add(ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine);
                    returnList.Add(ErrorInputSlipPlaneUpliftVanRightGrid);
                    return returnList;

                case "Quarovan.Stability.TreeOnSlope":

                    returnList.Add(ErrorInputTreeOnSlope);
                    return returnList;
                case "Quarovan.Stability.ZoneAreas":

                    returnList.Add(ZoneAreasErrorInput);
                    return returnList;

                default:
                    return returnList;
            }

            // Reached only by a GeometryPoint that is not on the reference level line. Only the
            // first two slip planes are searched, as GetInvalidProperties also looks only at
            // planes 0 and 1; a point in neither gets an empty list.
            if (model.SlipPlanes.Count > 0)
            {
                if (model.SlipPlanes[0].Points.Contains(sender as GeometryPoint))
                {
                    return SlipPlaneErrorList;
                }
                if ((model.SlipPlanes.Count > 1) && (model.SlipPlanes[1].Points.Contains(sender as GeometryPoint)))
                {
                    return SlipPlaneErrorList;
                }
            }

            return returnList;
        }

        /// <summary>
        /// Answers from the lists as they stand, without repopulating them. The point is invalid
        /// for a property when an entry whose Subject is this very point object, compared by
        /// reference, names that property. The four lists are tried in turn and the first hit ends
        /// the search.
        /// </summary>
        public bool IsGeometryPointValid(GeometryPoint pointToBeValidated, string property)
        {
            if (!IsPointValid(referenceLevelLineErrorList, pointToBeValidated, property))
            {
                return false;
            }

            if (!IsPointValid(slipPlaneErrorList, pointToBeValidated, property))
            {
                return false;
            }

            if (!IsPointValid(geoTextileErrorList, pointToBeValidated, property))
            {
                return false;
            }

            if (!IsPointValid(forbiddenLineErrorList, pointToBeValidated, property))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns nothing when there is no reference level line and a single error when it has
        /// exactly one point. Otherwise PopulateValidationResult rebuilds the lists and formats
        /// range, ordering and zero messages with 'X' as the horizontal key. The loop below then
        /// adds a result for each point that coincides with its predecessor, because
        /// PopulateValidationResult skips AtSamePoint entries.
        /// </summary>
        public IValidationResult[] ValidateReferenceLevelLine()
        {
            var returnMessage = new List<IValidationResult>();
            if (model.ReferenceLevelLine == null)
            {
                return returnMessage.ToArray();
            }

            var dataName = "Reference level for ratio Cu/Pc";
            if (model.ReferenceLevelLine.Points.Count == 1)
            {
                returnMessage.Add(new ValidationResult(ValidationResultType.Error, dataName + " data is invalid: Minimum two points are required to define reference level."));
            }
            else
            {

                if (slipPlaneErrorList == null)
                {
                    PopulateErrorList();
                }
                returnMessage.AddRange(PopulateValidationResult(referenceLevelLineErrorList, dataName, "X"));

                // ToArray takes a snapshot, so the loop reads a fixed set of entries. Each
                // AtSamePoint entry becomes an error whose subject is the point and whose ID is
                // SAME_START_AND_END_POINT, which Repair answers by deleting that point.
                foreach (var item in referenceLevelLineErrorList.ToArray())
                {
                    var valres = (ValidationResult)item;
                    foreach (var invalidProperties in valres.InvalidProperties)
                    {
                        if (invalidProperties.Contains(AT_SAME_POINT))
                        {
                            returnMessage.Add(new ValidationResult(ValidationResultType.Error, ((GeometryPoint)valres.Subject).Description + " " + ((IGeometryObject)valres.Subject).Name +
                            " values are similar to the previous points values", valres.Subject, "Geometry Point", SAME_START_AND_END_POINT, this));
                        }
                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Runs only for the HorizontalBalance option and only when that object exists. XLeft and
        /// XRight count as horizontal, so their text quotes the X limits while ZBottom and ZTop
        /// quote the Z limits. The ID for each property is read at the position of its first
        /// occurrence in InvalidProperties.
        /// </summary>
        public IValidationResult[] ValidateHorizontalBalance()
        {
            var returnMessage = new List<IValidationResult>();
            if (model.ModelOption == ModelOptions.HorizontalBalance)
            {
                if (model.HorizontalBalance != null)
                {
                    // Validator.Validate applies the object's own attribute rules first;
                    // PopulateErrorList then supplies the range findings read below.
                    returnMessage.AddRange(Validator.Validate(model.HorizontalBalance));
                    PopulateErrorList();
                    if (HorizontalInputErrorInput.InvalidProperties != null)
                    {
                        foreach (var invalidProperty in HorizontalInputErrorInput.InvalidProperties)
                        {
                            var invalidPropName = ((invalidProperty == "XLeft") || (invalidProperty == "XRight"));

                            returnMessage.Add(SetValidationResultText(HorizontalInputErrorInput.Subject, "Slip circle", invalidProperty, invalidPropName, HorizontalInputErrorInput.ID[HorizontalInputErrorInput.InvalidProperties.IndexOf(invalidProperty)]));
                        }
                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Runs only for the Spencer option with a soil profile. Three passes follow: errors for
        /// coincident points, one warning per distinct slip plane holding a point outside the X or
        /// Z limits, and for every other plane with points a warning when its first or last point
        /// lies off the surface.
        /// </summary>
        public IValidationResult[] ValidateSlipPlane()
        {
            var returnMessage = new List<IValidationResult>();

            if (model.SoilProfile == null)
            {
                return returnMessage.ToArray();
            }

            if (model.ModelOption == ModelOptions.Spencer)
            {
                PopulateErrorList();

                if (slipPlaneErrorList == null)
                {
                    return returnMessage.ToArray();
                }
                var failedSlipPlanes = new List<SlipPlane>();
                foreach (ValidationResult item in slipPlaneErrorList)
                {
                    foreach (var invalidProperties in item.InvalidProperties)
                    {
                        if (invalidProperties.Contains(AT_SAME_POINT))
                        {
                            returnMessage.Add(new ValidationResult(ValidationResultType.Error, ((GeometryPoint)item.Subject).Description + " " + ((IGeometryObject)item.Subject).Name +
                                " values are similar to the previous points values", item.Subject, "Geometry Point", SAME_START_AND_END_POINT, this));
                        }
                    }

                    // Entries without a range ID are skipped here, so ordering or coincidence
                    // findings alone do not mark the plane as outside the profile.
                    if (!item.ID.Contains(LESS_THAN_MIN) && !item.ID.Contains(GREATER_THAN_MAX))
                    {
                        continue;
                    }

                    var point = item.Subject as GeometryPoint;
                    if (point != null)
                    {
                        // The point's Owner is cast to SlipPlane. Distinct below collapses several
                        // bad points of one plane into a single warning.
                        failedSlipPlanes.Add((SlipPlane)point.Owner);
                    }
                }
                foreach (SlipPlane failedSlipPlane in failedSlipPlanes.Distinct())
                {
                    string s = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator), "SlipPlaneOutsideProfile");

                    var slipPlane = failedSlipPlane;
                    returnMessage.Add(new ValidationResult(ValidationResultType.Warning, s, "Slip planes", slipPlane));
                }

                // Planes already warned about for range are skipped, as are empty planes, which
                // have no first or last point to compare.
                foreach (SlipPlane slipPlane in model.SlipPlanes)
                {
                    if ((failedSlipPlanes.Contains(slipPlane)) || slipPlane.Points.Count <= 0)
                    {
                        continue;
                    }

                    SlipPlane local = slipPlane;
                    string translatedText = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),
                        "SlipPlaneBeginPointNotOnSurface");
                    GeometryPoint p = slipPlane.Points[0];
                    // Surface height and point Z are compared after rounding to two decimals. For
                    // example a surface at 3.004 and a point at 2.996 both become 3.00 and pass,
                    // while 3.006 against 2.994 gives 3.01 against 2.99 and adds a warning.
                    if (Math.Round(model.GeometryData.GetSurfaceHeight(p.X), 2) != Math.Round(p.Z, 2))
                    {
                        returnMessage.Add(new ValidationResult(ValidationResultType.Warning, translatedText, "Slip planes",
                            local));
                    }

                    translatedText = LocalizationManager.GetTranslatedText(typeof(StabilityModelValidator),
                        "SlipPlaneEndPointNotOnSurface");
                    p = slipPlane.Points[slipPlane.Points.Count - 1];
                    if (Math.Round(model.GeometryData.GetSurfaceHeight(p.X), 2) != Math.Round(p.Z, 2))
                    {
                        returnMessage.Add(new ValidationResult(ValidationResultType.Warning, translatedText, "Slip planes",
                            local));
                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Structural checks for Spencer that stop at the first failure and return a single error.
        /// A non-genetic search needs at least one slip plane, the genetic search exactly two, and
        /// whenever there are two their point counts must match. Any other model option returns no
        /// results.
        /// </summary>
        public IValidationResult[] ValidateSpencer()
        {
            if (model.ModelOption != ModelOptions.Spencer)
            {
                return new ValidationResult[0];
            }

            if (model.SearchAlgorithm != SearchAlgorithm.Genetic && model.SlipPlanes.Count == 0)
            {
                return new ValidationResult[]
                {
                    new ValidationResult(ValidationResultType.Error, "No slip planes defined", model)
                };
            }

            if (model.SearchAlgorithm == SearchAlgorithm.Genetic && model.SlipPlanes.Count != 2)
            {
                return new ValidationResult[]
                {
                    new ValidationResult(ValidationResultType.Error, "Need 2 slip planes", model)
                };
            }

            if (model.SlipPlanes.Count == 2 && model.SlipPlanes[0].Points.Count != model.SlipPlanes[1].Points.Count)
            {
                return new ValidationResult[]
                {
                    new ValidationResult(ValidationResultType.Error, "Number of points in slip planes should be equal",
                        model.SlipPlanes[0])
                };
            }

            return new ValidationResult[0];
        }
        
        /// <summary>
        /// Runs for UpliftVan and UpliftSpencer when the slip plane exists and does not hold
        /// default values. The left-grid result covers the left grid and, when the tangent line is
        /// automatic at boundaries, the tangent line heights; its X properties count as horizontal.
        /// The right-grid result covers grid properties only.
        /// </summary>
        public IValidationResult[] ValidateSlipPlaneUpliftVan()
        {
            var returnMessage = new List<IValidationResult>();

            if ((model.ModelOption == ModelOptions.UpliftVan) || (model.ModelOption == ModelOptions.UpliftSpencer))
            {
                if ((model.SlipPlaneUpliftVan != null) && (!model.IsUpliftVanSlipPlaneDefaultValues()))
                {
                    PopulateErrorList();
                    if (ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties != null)
                    {
                        foreach (var invalidProperty in ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties)
                        {
                            var invalidPropName = ((invalidProperty == "TangentLineXLeft") || (invalidProperty == "TangentLineXRight") || (invalidProperty == "GridXLeft") || (invalidProperty == "GridXRight"));

                            returnMessage.Add(SetValidationResultText(ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.Subject, "Slip plane", invalidProperty, invalidPropName, ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.ID[ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.InvalidProperties.IndexOf(invalidProperty)]));
                        }
                    }

                    if (ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties != null)
                    {
                        foreach (var invalidProperties in ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties)
                        {
                            var invalidPropName = ((invalidProperties == "GridXLeft") || (invalidProperties == "GridXRight"));

                            returnMessage.Add(SetValidationResultText(ErrorInputSlipPlaneUpliftVanRightGrid.Subject, "Slip plane", invalidProperties, invalidPropName, ErrorInputSlipPlaneUpliftVanRightGrid.ID[ErrorInputSlipPlaneUpliftVanRightGrid.InvalidProperties.IndexOf(invalidProperties)]));
                        }
                    }
                }
            }

            return returnMessage.ToArray();
        }
        
        /// <summary>
        /// For Bishop, BishopRandomField and Fellenius with a non-default slip circle.
        /// PopulateErrorList then adds range findings for the tangent line heights and, when the
        /// fixed point is used, its coordinates. Only XFixed counts as horizontal.
        /// </summary>
        public IValidationResult[] ValidateSlipCircle()
        {
            var returnMessage = new List<IValidationResult>();

            if (IsBishopVariant())
            {
                if ((model.SlipCircle != null) && (!model.IsSlipCircleDefaultValues()))
                {
                    // The fixed point, grid and tangent line are each validated by their own
                    // attribute rules before the range findings.
                    returnMessage.AddRange(Validator.Validate(model.SlipCircle.SlipCircleFixedPoint));
                    returnMessage.AddRange(Validator.Validate(model.SlipCircle.SlipCircleGrid));
                    returnMessage.AddRange(Validator.Validate(model.SlipCircle.SlipCircleTangentLine));

                    PopulateErrorList();
                    if (ErrorInputSlipCircle.InvalidProperties != null)
                    {
                        foreach (var invalidProperty in ErrorInputSlipCircle.InvalidProperties)
                        {
                            var invalidPropName = ((invalidProperty == "XFixed"));

                            returnMessage.Add(SetValidationResultText(ErrorInputSlipCircle.Subject, "Slip circle", invalidProperty, invalidPropName, ErrorInputSlipCircle.ID[ErrorInputSlipCircle.InvalidProperties.IndexOf(invalidProperty)]));
                        }
                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Validates the consolidation values for every option except HorizontalBalance. When
        /// anything is found, an 'Earthquake:' error is inserted first as a header, so a clean run
        /// returns an empty array with no header.
        /// </summary>
        public IValidationResult[] ValidateDegreeofConsolidationEarthQuake()
        {
            var returnMessage = new List<IValidationResult>();

            if (model.ModelOption != ModelOptions.HorizontalBalance)
            {
                returnMessage.AddRange(Validator.Validate(model.ConsolidationMatrix.ConsolidationValues));
            }

            if (returnMessage.Count > 0)
            {
                returnMessage.Insert(0, new ValidationResult(ValidationResultType.Error, "Earthquake:"));
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Runs for every model option. Per forbidden line it reports the whole line as outside
        /// when more than two properties are flagged or when a start coordinate and an end
        /// coordinate both are. It reports a single point when both coordinates of one end are
        /// flagged, and otherwise gives one message per flagged property.
        /// </summary>
        public IValidationResult[] ValidateForbiddenLines()
        {
            var returnMessage = new List<IValidationResult>();
            PopulateErrorList();

            foreach (var temporaryErrorList in forbiddenLineErrorList)
            {
                if (temporaryErrorList.InvalidProperties == null)
                {
                    continue;
                }

                // Example: StartX and EndZ flagged means both ends are out, so the result targets
                // the line with property 'All', which Repair answers by shifting or stretching the
                // whole line. The same-point entry 'GeometryPoint' counts toward the more-than-two
                // total here.
                if ((temporaryErrorList.InvalidProperties.Count > 2) || ((temporaryErrorList.InvalidProperties.Contains("StartX") &&
                    (temporaryErrorList.InvalidProperties.Contains("EndX") || temporaryErrorList.InvalidProperties.Contains("EndZ"))) ||
                    (temporaryErrorList.InvalidProperties.Contains("StartZ") &&
                    (temporaryErrorList.InvalidProperties.Contains("EndX") || temporaryErrorList.InvalidProperties.Contains("EndZ")))))
                {
                    returnMessage.Add(new ValidationResult(ValidationResultType.Error, ((ForbiddenLines)temporaryErrorList.Subject).Name +
                        " is outside the Geometry limits", temporaryErrorList.Subject, "All",
                        "Outside geometry limits", this));
                    continue;
                }

                // With StartX and StartZ both flagged the subject is the start point, otherwise
                // the end point, each with property 'All'. Repair then moves both coordinates of
                // that point to geometry limits through the loop over forbidden lines.
                if ((temporaryErrorList.InvalidProperties.Contains("StartX") && temporaryErrorList.InvalidProperties.Contains("StartZ")) ||
                   (temporaryErrorList.InvalidProperties.Contains("EndX") && temporaryErrorList.InvalidProperties.Contains("EndZ")))
                {
                    var outsideGeometryPoint = ((ForbiddenLines)temporaryErrorList.Subject).EndPoint;
                    if ((temporaryErrorList.InvalidProperties.Contains("StartX") && temporaryErrorList.InvalidProperties.Contains("StartZ")))
                    {
                        outsideGeometryPoint = ((ForbiddenLines)temporaryErrorList.Subject).StartPoint;
                    }

                    returnMessage.Add(new ValidationResult(ValidationResultType.Error, "One of the point of " + ((ForbiddenLines)temporaryErrorList.Subject).Name +
                   " is outside the geometry limits", outsideGeometryPoint, "All",
                   "Outside geometry limits", this));
                    continue;
                }

                foreach (var invalidProperty in temporaryErrorList.InvalidProperties)
                {
                    var invalidPropName = ((invalidProperty == "StartX") || (invalidProperty == "EndX"));

                    // The same-point entry that GetInvalidProperties records as "GeometryPoint"
                    // is reported as its own error.
                    if (invalidProperty == "GeometryPoint")
                    {
                        returnMessage.Add(new ValidationResult(ValidationResultType.Error, "Start point and End point values are same", temporaryErrorList.Subject, "Geometry Point",
                            SAME_START_AND_END_POINT, this));
                        continue;
                    }

                    returnMessage.Add(SetValidationResultText(temporaryErrorList.Subject, "Forbidden line", invalidProperty, invalidPropName, temporaryErrorList.ID[temporaryErrorList.InvalidProperties.IndexOf(invalidProperty)]));

                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Runs for Bishop, BishopRandomField and UpliftVan only. Each geotextile's own attribute
        /// validation is followed by the same three-level grouping as ValidateForbiddenLines, with
        /// the count threshold adjusted when a same-point entry is present.
        /// </summary>
        public IValidationResult[] ValidateGeotextile()
        {
            var returnMessage = new List<IValidationResult>();

            if ((model.ModelOption == ModelOptions.Bishop) || (model.ModelOption == ModelOptions.BishopRandomField) || (model.ModelOption == ModelOptions.UpliftVan))
            {
                foreach (var instance in model.Geotextiles)
                {
                    returnMessage.AddRange(Validator.Validate(instance));
                }

                PopulateErrorList();
                foreach (var temporaryErrorList in geoTextileErrorList)
                {
                    if (temporaryErrorList.InvalidProperties != null)
                    {
                        // Stays true unless there are more than two entries and one of them is
                        // 'GeometryPoint'. The test below then needs more than two entries without
                        // that entry, or more than three with it. Example: StartX, StartZ and
                        // GeometryPoint give three entries with the flag false, so no 'All' result
                        // is made and the next test reports the start point instead.
                        var hasSameStartAndEndPoint = true;
                        if (temporaryErrorList.InvalidProperties.Count > 2)
                        {
                            foreach (var invalidProperty in temporaryErrorList.InvalidProperties)
                            {
                                if (invalidProperty == "GeometryPoint")
                                {
                                    hasSameStartAndEndPoint = false;
                                    break;
                                }
                            }
                        }
                        if ((temporaryErrorList.InvalidProperties.Count > 2 && hasSameStartAndEndPoint) || (temporaryErrorList.InvalidProperties.Count > 3 && !hasSameStartAndEndPoint) ||
                        ((temporaryErrorList.InvalidProperties.Contains("StartX") &&
                        (temporaryErrorList.InvalidProperties.Contains("EndX") || temporaryErrorList.InvalidProperties.Contains("EndZ"))) ||
                        (temporaryErrorList.InvalidProperties.Contains("StartZ") &&
                        (temporaryErrorList.InvalidProperties.Contains("EndX") || temporaryErrorList.InvalidProperties.Contains("EndZ")))))
                        {
                            returnMessage.Add(new ValidationResult(ValidationResultType.Error, ((Geotextile)temporaryErrorList.Subject).Name + " is outside the Geometry limits", temporaryErrorList.Subject, "All", "Outside geometry limits", this));
                            continue;
                        }

                        if ((temporaryErrorList.InvalidProperties.Contains("StartX") && temporaryErrorList.InvalidProperties.Contains("StartZ")) ||
                            (temporaryErrorList.InvalidProperties.Contains("EndX") && temporaryErrorList.InvalidProperties.Contains("EndZ")))
                        {
                            var outsideGeometryPoint = ((Geotextile)temporaryErrorList.Subject).EndPoint;
                            if (temporaryErrorList.InvalidProperties.Contains("StartX") && temporaryErrorList.InvalidProperties.Contains("StartZ"))
                            {
                                outsideGeometryPoint = ((Geotextile)temporaryErrorList.Subject).StartPoint;
                            }

                            returnMessage.Add(new ValidationResult(ValidationResultType.Error, "One of the point of " + ((Geotextile)temporaryErrorList.Subject).Name +
                            " is outside the geometry limits", outsideGeometryPoint, "All",
                            "Outside geometry limits", this));
                            continue;
                        }

                        foreach (var invalidProperty in temporaryErrorList.InvalidProperties)
                        {
                            var invalidPropName = ((invalidProperty == "StartX") || (invalidProperty == "EndX"));

                            // The same-point entry that GetInvalidProperties records as
                            // "GeometryPoint" is reported as its own error.
                            if (invalidProperty == "GeometryPoint")
                            {
                                returnMessage.Add(new ValidationResult(ValidationResultType.Error, "Start point and End point values are same", temporaryErrorList.Subject, "Geometry Point",
                                    SAME_START_AND_END_POINT, this));
                                continue;
                            }

                            returnMessage.Add(SetValidationResultText(temporaryErrorList.Subject, "Geotextile", invalidProperty, invalidPropName, temporaryErrorList.ID[temporaryErrorList.InvalidProperties.IndexOf(invalidProperty)]));

                        }

                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Runs for Bishop, BishopRandomField and UpliftVan. The model's Nails collection is cast
        /// to VirtualList&lt;Nail&gt; for iteration. PopulateValidationResult then supplies range,
        /// zero-length and head-not-on-surface messages with 'X' as the horizontal key.
        /// </summary>
        public IValidationResult[] ValidateNails()
        {
            var returnMessage = new List<IValidationResult>();

            if ((model.ModelOption == ModelOptions.Bishop) ||
                (model.ModelOption == ModelOptions.BishopRandomField) ||
                (model.ModelOption == ModelOptions.UpliftVan))
            {
                foreach (var instance in (VirtualList<Nail>)model.Nails)
                {
                    returnMessage.AddRange(Validator.Validate(instance));
                }

                returnMessage.AddRange(PopulateValidationResult(nailErrorList, "Nail", "X"));
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Same pattern as ValidateNails. GetInvalidProperties range-checks a line load only when
        /// its runtime type name is Quarovan.Stability.PressurePerLength, the one line-load case it
        /// handles.
        /// </summary>
        public IValidationResult[] ValidateLineLoad()
        {
            var returnMessage = new List<IValidationResult>();

            if ((model.ModelOption == ModelOptions.Bishop) ||
                (model.ModelOption == ModelOptions.BishopRandomField) ||
                (model.ModelOption == ModelOptions.UpliftVan))
            {
                foreach (var instance in model.LineLoads)
                {
                    returnMessage.AddRange(Validator.Validate(instance));
                }

                returnMessage.AddRange(PopulateValidationResult(lineLoadErrorList, "Line Load", "X"));
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Runs for Bishop, Spencer, BishopRandomField, UpliftVan, UpliftSpencer and
        /// HorizontalBalance. Each load's own validation comes first, then the XStart and XEnd
        /// range findings from PopulateErrorList.
        /// </summary>
        public IValidationResult[] ValidateUniformLoads()
        {
            var returnMessage = new List<IValidationResult>();

            if ((model.ModelOption == ModelOptions.Bishop) ||
                (model.ModelOption == ModelOptions.Spencer) ||
                (model.ModelOption == ModelOptions.BishopRandomField) ||
                (model.ModelOption == ModelOptions.UpliftVan) ||
                (model.ModelOption == ModelOptions.UpliftSpencer) ||
                (model.ModelOption == ModelOptions.HorizontalBalance))
            {
                foreach (var instance in model.UniformLoads)
                {
                    returnMessage.AddRange(Validator.Validate(instance));
                }

                returnMessage.AddRange(PopulateValidationResult(uniformLoadErrorList, "Uniform Load", "XStart"));
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Checks the tree only for Bishop and BishopRandomField and only when WindForce is
        /// nonzero, so a tree with zero wind force is not range-checked here. X counts as
        /// horizontal; for Z the upper bound passed by PopulateErrorList is 10000000 rather than
        /// the geometry maximum.
        /// </summary>
        public IValidationResult[] ValidateTreeOnSlope()
        {
            var returnMessage = new List<IValidationResult>();

            if ((model.ModelOption == ModelOptions.Bishop) ||
                (model.ModelOption == ModelOptions.BishopRandomField))
            {
                if ((model.TreeOnSlope != null) && (model.TreeOnSlope.WindForce != 0))
                {
                    returnMessage.AddRange(Validator.Validate(model.TreeOnSlope));

                    PopulateErrorList();
                    if (ErrorInputTreeOnSlope.InvalidProperties != null)
                    {
                        foreach (var invalidProperty in ErrorInputTreeOnSlope.InvalidProperties)
                        {
                            var invalidPropName = ((invalidProperty == "X"));

                            returnMessage.Add(SetValidationResultText(ErrorInputTreeOnSlope.Subject, "Tree on slope", invalidProperty, invalidPropName, ErrorInputTreeOnSlope.ID[ErrorInputTreeOnSlope.InvalidProperties.IndexOf(invalidProperty)]));
                        }
                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Delegates to the earthquake object's own validation for Bishop, Spencer,
        /// BishopRandomField, UpliftVan, UpliftSpencer and Fellenius; HorizontalBalance is not
        /// among them.
        /// </summary>
        public IValidationResult[] ValidateEarthquake()
        {
            var returnMessage = new List<IValidationResult>();

            if ((model.ModelOption == ModelOptions.Bishop) ||
                (model.ModelOption == ModelOptions.Spencer) ||
                (model.ModelOption == ModelOptions.BishopRandomField) ||
                (model.ModelOption == ModelOptions.UpliftVan) ||
                (model.ModelOption == ModelOptions.UpliftSpencer) ||
                (model.ModelOption == ModelOptions.Fellenius))
            {
                if (model.Earthquake != null)
                {
                    returnMessage.AddRange(Validator.Validate(model.Earthquake));
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Returns the probabilistic defaults' own validation results for any model option, or none
        /// when that object is null.
        /// </summary>
        public IValidationResult[] ValidateProbabilisticDefaults()
        {
            var returnMessage = new List<IValidationResult>();

            if (model.ProbabilisticDefaults != null)
            {
                returnMessage.AddRange(Validator.Validate(model.ProbabilisticDefaults));
            }

            return returnMessage.ToArray();
        }
        
        /// <summary>
        /// Runs only when the profile has surfaces and the geometry regenerates automatically. Each
        /// surface without soil is an error. When the soil model offers a default material the
        /// result carries the NO_SOIL ID and this repairer, so Repair can assign that material;
        /// otherwise it is a plain error with no repair.
        /// </summary>
        public IValidationResult[] ValidateSoilSurfaces()
        {
            var returnMessage = new List<IValidationResult>();

            if (model.SoilProfile == null)
            {
                return returnMessage.ToArray();
            }

            if ((model.SoilProfile.Surfaces.Count > 0) && (model.GeometryData.IsAutomaticRegeneration))
            {
                foreach (var surface in model.SoilProfile.Surfaces)
                {
                    if (surface.Soil == null)
                    {
                        if (model.SoilModel.DefaultStabilitySoilMaterial != null)
                        {
                            returnMessage.Add(new ValidationResult(ValidationResultType.Error, surface.Name + " does not have soil", surface,
                                "SoilMaterial", NO_SOIL, this));
                        }
                        else
                        {
                            returnMessage.Add(new ValidationResult(ValidationResultType.Error, surface.Name + " does not have soil", "Soil surface.", surface));
                        }
                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Walks the public properties of this validator's runtime type and validates the four
        /// named ones through Validator.ValidateProperty on this instance, grouped under
        /// 'Calculation options'. RequestedNumberOfSlices is checked for any option,
        /// MinimalRequiredDepth for Bishop, UpliftVan and Fellenius, StartValueSafetyFactor for
        /// Bishop and UpliftVan, and HalfSectionLength only for Bishop with end-section friction in
        /// use.
        /// </summary>
        public IValidationResult[] ValidateProperties()
        {
            var returnMessage = new List<IValidationResult>();

            foreach (var propertyInfo in GetType().GetProperties())
            {
                if (propertyInfo.Name == "RequestedNumberOfSlices")
                {
                    returnMessage.AddRange(Validator.ValidateProperty(this, "RequestedNumberOfSlices", "Calculation options"));
                }

                if (propertyInfo.Name == "MinimalRequiredDepth")
                {
                    if ((model.ModelOption == ModelOptions.Bishop) || (model.ModelOption == ModelOptions.UpliftVan) || 
                        (model.ModelOption == ModelOptions.Fellenius))
                    {
                        returnMessage.AddRange(Validator.ValidateProperty(this, "MinimalRequiredDepth", "Calculation options"));
                    }
                }

                if (propertyInfo.Name == "StartValueSafetyFactor")
                {
                    if ((model.ModelOption == ModelOptions.Bishop) || (model.ModelOption == ModelOptions.UpliftVan))
                    {
                        returnMessage.AddRange(Validator.ValidateProperty(this, "StartValueSafetyFactor", "Calculation options"));
                    }
                }

                if (propertyInfo.Name == "HalfSectionLength")
                {
                    if (model.IsEndSectionFrictionUsed)
                    {
                        if (model.ModelOption == ModelOptions.Bishop)
                        {
                            returnMessage.AddRange(Validator.ValidateProperty(this, "HalfSectionLength", "Calculation options"));
                        }
                    }
                }

            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Needs a soil profile, a zone plot, existing ZoneAreas and one of Bishop,
        /// BishopRandomField, UpliftVan or UpliftSpencer. DesignLevelInfluenceX, RestProfileStartX
        /// and LeftSideMinimalRoad are treated as horizontal.
        /// </summary>
        public IValidationResult[] ValidateZoneAreas()
        {
            var returnMessage = new List<IValidationResult>();

            if (model.SoilProfile == null)
            {
                return returnMessage.ToArray();
            }

            if (model.HasZonePlot)
            {
                if ((model.ModelOption == ModelOptions.Bishop) ||
                    (model.ModelOption == ModelOptions.BishopRandomField) ||
                    (model.ModelOption == ModelOptions.UpliftVan) ||
                    (model.ModelOption == ModelOptions.UpliftSpencer))
                {
                    if (model.ZoneAreas != null)
                    {
                        returnMessage.AddRange(Validator.Validate(model.ZoneAreas));

                        PopulateErrorList();
                        if (ZoneAreasErrorInput.InvalidProperties != null)
                        {
                            foreach (var invalidProperty in ZoneAreasErrorInput.InvalidProperties)
                            {
                                var invalidPropName = false;
                                if ((invalidProperty == "DesignLevelInfluenceX") || (invalidProperty == "RestProfileStartX") || (invalidProperty == "LeftSideMinimalRoad"))
                                {
                                    invalidPropName = true;
                                }

                                // DikeTableHeight gets its own text quoting a range from the
                                // minimum geometry Z to the maximum geometry Z plus 20, the same
                                // upper value Repair moves it to. For example, Z limits of -5 and
                                // 10 give a quoted range of -5 to 30 before unit conversion.
                                if (invalidProperty == "DikeTableHeight")
                                {
                                    returnMessage.Add(new ValidationResult(ValidationResultType.Error, "Zone Areas data is invalid: Diketable height is outside limits" + GetUserValue(model.GeometryData.MinGeometryPointsZ) + " to " + GetUserValue(model.GeometryData.MaxGeometryPointsZ + 20), model.ZoneAreas, "DikeTableHeight", "Outside geometry", this));                                    
                                }
                                else
                                {
                                    returnMessage.Add(SetValidationResultText(ZoneAreasErrorInput.Subject, "Zone Areas", invalidProperty, invalidPropName, ZoneAreasErrorInput.ID[ZoneAreasErrorInput.InvalidProperties.IndexOf(invalidProperty)]));
                                }
                            }
                        }

                    }
                }
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Adds an error when the candidate slip circles could not cut the surface line at two
        /// points, once for Bishop variants and once for uplift van. Each circle is centred on a
        /// grid corner, with its radius running down to the tangent line.
        /// LineHelper.IntersectionPointsWithCircle counts the crossings with the surface line's
        /// points.
        /// </summary>
        public IValidationResult[] ValidateIntersectionCircleAndSurfaceLine()
        {
            var returnMessage = new List<IValidationResult>();

            if (model.SoilProfile == null || model.SoilProfile.Surfaces.Count == 0)
            {
                return returnMessage.ToArray();
            }

            if ((model.SoilProfile != null) && IsBishopVariant())
            {
                // The lower radius is the drop from grid bottom to the lowest tangent line and the
                // upper radius the drop from grid top to the highest, both measured at GridXLeft,
                // so they are plain height differences. A grid top at 10 and a tangent top at 2
                // give an upper radius of 8. These radii are also used for the right-hand corners.
                var distanceLowerCircleLeft = GetDistance(model.SlipCircle.SlipCircleGrid.GridXLeft, model.SlipCircle.SlipCircleGrid.GridZBottom,
                    model.SlipCircle.SlipCircleGrid.GridXLeft, model.SlipCircle.SlipCircleTangentLine.TangentLineZBottom);
                var distanceUpperCircleLeft = GetDistance(model.SlipCircle.SlipCircleGrid.GridXLeft, model.SlipCircle.SlipCircleGrid.GridZTop,
                    model.SlipCircle.SlipCircleGrid.GridXLeft, model.SlipCircle.SlipCircleTangentLine.TangentLineZTop);

                // With a fixed point, the distances from the two top grid corners to it bound the
                // radii. The upper radius becomes the smaller of its tangent value and the larger
                // distance, and the lower radius the smaller of its tangent value and the smaller
                // distance.
                if (model.SlipCircle.SlipCircleFixedPoint.UseFixedPoint)
                {
                    var distanceUpperCircleLeft1 = GetDistance(model.SlipCircle.SlipCircleGrid.GridXLeft,
                        model.SlipCircle.SlipCircleGrid.GridZTop, model.SlipCircle.SlipCircleFixedPoint.XFixed,
                        model.SlipCircle.SlipCircleFixedPoint.ZFixed);
                    var distanceUpperCircleRight1 = GetDistance(model.SlipCircle.SlipCircleGrid.GridXRight,
                        model.SlipCircle.SlipCircleGrid.GridZTop, model.SlipCircle.SlipCircleFixedPoint.XFixed,
                        model.SlipCircle.SlipCircleFixedPoint.ZFixed);

                    var upperRadiusCenter = Math.Max(distanceUpperCircleLeft1, distanceUpperCircleRight1);
                    var lowerRadiusCenter = Math.Min(distanceUpperCircleLeft1, distanceUpperCircleRight1);

                    distanceLowerCircleLeft = Math.Min(distanceLowerCircleLeft, lowerRadiusCenter);
                    distanceUpperCircleLeft = Math.Min(distanceUpperCircleLeft, upperRadiusCenter);
                }

                var lineToProof = model.GeometryData.SurfaceLine;

                // The error needs all four circles, top and bottom at the left and right corners,
                // to have fewer than two crossings; one circle crossing twice is enough to pass.
                if ((LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXLeft,
                    model.SlipCircle.SlipCircleGrid.GridZTop, distanceUpperCircleLeft, lineToProof.Points).Count < 2)
                    &&
                    (LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXRight,
                    model.SlipCircle.SlipCircleGrid.GridZTop, distanceUpperCircleLeft, lineToProof.Points).Count < 2)
                    &&
                    (LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXLeft,
                    model.SlipCircle.SlipCircleGrid.GridZBottom, distanceLowerCircleLeft, lineToProof.Points).Count < 2)
                    &&
                    (LineHelper.IntersectionPointsWithCircle(model.SlipCircle.SlipCircleGrid.GridXRight,
                    model.SlipCircle.SlipCircleGrid.GridZBottom, distanceLowerCircleLeft, lineToProof.Points).Count < 2))
                {
                    returnMessage.Add(new ValidationResult(ValidationResultType.Error,
                        LocalizationManager.GetTranslatedText(model.SlipCircle.SlipCircleTangentLine,
                        "Validation::NoIntersection")));
                }
            }

            if ((model.SoilProfile != null) && model.IsUpliftVan && (model.SlipPlaneUpliftVan != null))
            {
                var minimumZHeightTangent = 0.0d;
                var maximumZHeightTangent = 0.0d;
                // With the slip circle on Auto the tangent bounds come from the highest and lowest
                // boundary heights; otherwise they come from the uplift van tangent line's own
                // bottom and top.
                if (model.SlipCircle.Auto)
                {
                    maximumZHeightTangent = model.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Max().Height;
                    minimumZHeightTangent = model.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Min().Height;
                }
                else
                {
                    minimumZHeightTangent = model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom;
                    maximumZHeightTangent = model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop;
                }

                // Left radii are measured at the left grid's left edge and right radii at the
                // right grid's right edge, again as vertical height differences to the tangent
                // bounds.
                var distanceLowerCircleLeft = GetDistance(model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft,
                    model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom,
                    model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft, minimumZHeightTangent);
                var distanceUpperCircleLeft = GetDistance(model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft,
                    model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop,
                    model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft,
                    maximumZHeightTangent);

                var distanceLowerCircleRight = GetDistance(model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight,
                    model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom,
                    model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight, minimumZHeightTangent);
                var distanceUpperCircleRight = GetDistance(model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight,
                    model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop,
                    model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight,
                    maximumZHeightTangent);

                var lineToProof = model.GeometryData.SurfaceLine;

                // && binds tighter than ||, so the error fires when both corner circles of the
                // left grid miss or both of the right grid miss. One grid failing is enough here,
                // unlike the Bishop check above.
                if ((LineHelper.IntersectionPointsWithCircle(model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop, distanceUpperCircleLeft, lineToProof.Points).Count < 2) &&
                    (LineHelper.IntersectionPointsWithCircle(model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom, distanceLowerCircleLeft, lineToProof.Points).Count < 2) ||
                    (LineHelper.IntersectionPointsWithCircle(model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight, model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop, distanceUpperCircleRight, lineToProof.Points).Count < 2) &&
                    (LineHelper.IntersectionPointsWithCircle(model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight, model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom, distanceLowerCircleRight, lineToProof.Points).Count < 2))
                {
                    returnMessage.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(model.SlipCircle.SlipCircleTangentLine, "Validation::NoIntersection")));
                }

            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Warns when a circle from a grid's top corner reaches beyond the geometry's side. The
        /// radius is compared with the distance from that corner to the surface point at the left
        /// or right geometry edge, and each side adds its own warning with the same text.
        /// </summary>
        public IValidationResult[] ValidateAllSlidingCurvesWithinSurfaceLine()
        {
            var returnMessage = new List<IValidationResult>();

            if (model.SoilProfile == null || model.SoilProfile.Surfaces.Count == 0)
            {
                return returnMessage.ToArray();
            }

            if ((model.SoilProfile != null) && IsBishopVariant())
            {
                var lineToProof = model.GeometryData.SurfaceLine;

                // The radius is the height from the grid top down to the lowest tangent line,
                // taken as an absolute value.
                var radius = Math.Abs(model.SlipCircle.SlipCircleGrid.GridZTop - model.SlipCircle.SlipCircleTangentLine.TangentLineZBottom);

                var distanceX = model.SlipCircle.SlipCircleGrid.GridXLeft - model.GeometryData.Left;
                var distanceZ = model.SlipCircle.SlipCircleGrid.GridZTop - lineToProof.GetZAtX(model.GeometryData.Left);

                // Squares are compared, so no square root is needed. Example: radius 10, top-left
                // corner at (5, 12), left edge at X 0 with surface Z 4: the squared distance is 25
                // + 64 = 89, below 100, so a warning is added.
                if (radius * radius > distanceX * distanceX + distanceZ * distanceZ)
                {
                    returnMessage.Add(new ValidationResult(ValidationResultType.Warning, LocalizationManager.GetTranslatedText(GetType(),
                        "NoIntersectionForAllSlidingPlanes")));
                }

                distanceX = model.SlipCircle.SlipCircleGrid.GridXRight - model.GeometryData.Right;
                distanceZ = model.SlipCircle.SlipCircleGrid.GridZTop - lineToProof.GetZAtX(model.GeometryData.Right);

                if (radius * radius > distanceX * distanceX + distanceZ * distanceZ)
                {
                    returnMessage.Add(new ValidationResult(ValidationResultType.Warning, LocalizationManager.GetTranslatedText(GetType(),
                        "NoIntersectionForAllSlidingPlanes")));
                }
            }

            if ((model.SoilProfile != null) && (model.IsUpliftVan) && (model.SlipPlaneUpliftVan != null))
            {
                var lineToProof = model.GeometryData.SurfaceLine;

                // For uplift van the radius uses the slip circle grid's top with the uplift van
                // tangent line's bottom, while the distances use the uplift van left and right
                // grids.
                var radius = Math.Abs(model.SlipCircle.SlipCircleGrid.GridZTop - model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom);
                var distanceX = model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft - model.GeometryData.Left;
                var distanceZ = model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop - lineToProof.GetZAtX(model.GeometryData.Left);

                if (radius * radius > distanceX * distanceX + distanceZ * distanceZ)
                {
                    returnMessage.Add(new ValidationResult(ValidationResultType.Warning, LocalizationManager.GetTranslatedText(GetType(),
                        "NoIntersectionForAllSlidingPlanes")));
                }

                distanceX = model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight - model.GeometryData.Right;
                distanceZ = model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop - lineToProof.GetZAtX(model.GeometryData.Right);

                if (radius * radius > distanceX * distanceX + distanceZ * distanceZ)
                {
                    returnMessage.Add(new ValidationResult(ValidationResultType.Warning, LocalizationManager.GetTranslatedText(GetType(),
                        "NoIntersectionForAllSlidingPlanes")));
                }

            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Bishop variants check the slip circle's tangent line; otherwise, when the model is
        /// uplift van, its own tangent line is checked.
        /// </summary>
        public IValidationResult[] ValidateTangentLine()
        {
            var returnMessage = new List<IValidationResult>();

            if (IsBishopVariant())
            {
                returnMessage.AddRange(GetTangentLineValidationErrors(model.SlipCircle.SlipCircleTangentLine));
            }
            else if (model.IsUpliftVan)
            {
                returnMessage.AddRange(GetTangentLineValidationErrors(model.SlipPlaneUpliftVan.SlipCircleTangentLine));
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Delegates entirely to the PreConsolidationStressListValidator built in the constructor.
        /// </summary>
        public IValidationResult[] ValidatePreconsolidationStresses()
        {
            return preConsolidationStressListValidator.Validate();
        }

        /// <summary>
        /// Adds a single error when no surface of the soil profile is marked as aquifer; an empty
        /// surface list also gives the error, since Any returns false for it.
        /// </summary>
        public IValidationResult[] ValidateAquifer()
        {
            var returnMessage = new List<IValidationResult>();

            var hasAqifer = model.SoilProfile.Surfaces.Any(p => p.IsAquifer);

            if (!hasAqifer)
            {
                returnMessage.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(GetType(), "NoAquiferLayer")));
            }

            return returnMessage.ToArray();
        }

        /// <summary>
        /// Builds one error result for a flagged property, with the ID as both its initial text and
        /// its ID, then chooses the message by ID. Range IDs quote the X or Z limit text selected
        /// by isHorizontal. An ID outside the switch, such as AtSamePoint, leaves the text equal to
        /// the ID.
        /// </summary>
        private IValidationResult SetValidationResultText(object inValidObject, string scope, string property, bool isHorizontal, string invalidType)
        {
            var validResult = new ValidationResult(ValidationResultType.Error, invalidType, inValidObject, property, invalidType, this);

            string outsideGeometryText;
            switch (invalidType)
            {
                case LESS_THAN_MIN:
                case GREATER_THAN_MAX:
                    validResult.AddPropertyAndID(property, invalidType);
                    // The suffix comes from the last PopulateErrorList that found a soil profile;
                    // before any such call it is null and the message ends without a range.
                    outsideGeometryText = isHorizontal ? isOutsideGeometryX : isOutsideGeometryZ;
                    if (inValidObject.GetType() == typeof(GeometryPoint))
                    {
                        var owner = ((GeometryPoint)inValidObject).Owner;
                        var className = owner.ToString().ToLower();
                        // For a point, the owner's ToString is lower-cased into the text, the
                        // result is downgraded to a warning, and Subject moves to the owner so the
                        // message points at the whole plane or line.
                        validResult.Text = string.Format("{0} {1} data is invalid : {2} {3}.", "GeometryPoint", className, property, outsideGeometryText);
                        validResult.MessageType = ValidationResultType.Warning;
                        validResult.Subject = ((GeometryPoint)inValidObject).Owner;
                    }
                    else if (inValidObject is IGeometryObject)
                    {
                        validResult.Text = ((IGeometryObject)inValidObject).Name + " data is invalid : " + property + " " + outsideGeometryText;
                    }
                    else
                    {
                        validResult.Text = inValidObject + " data is invalid : " + property + " " + outsideGeometryText;
                    }

                    break;
                // NotIncreasing is written only for points, so the casts to GeometryPoint and
                // IGeometryObject apply to the results that reach this case.
                case NOTINCREASING:
                    validResult.AddPropertyAndID(property, NOTINCREASING);
                    validResult.Text = ((GeometryPoint)inValidObject).Description + " " + ((IGeometryObject)inValidObject).Name + " data is invalid : " + property + " value not in increasing order";
                    break;
                // Zero-length findings come only from nails, whose Name is read through
                // IGeometryObject.
                case CANNOT_BE_ZERO:
                    validResult.AddPropertyAndID(property, CANNOT_BE_ZERO);
                    validResult.Text = string.Format("{0} data is invalid : {1} value cannot be zero", ((IGeometryObject)inValidObject).Name, property);

                    break;
                case NOT_ON_SURFACE:
                    validResult.AddPropertyAndID(property, NOT_ON_SURFACE);
                    validResult.Text = string.Format("{0} data is invalid : {1} is not on the surface", ((IGeometryObject)inValidObject).Name, property);
                    break;
            }

            return validResult;
        }

        /// <summary>
        /// Repopulates all lists first, then turns each entry of the given list into formatted
        /// results for the four IDs it handles; AtSamePoint and unknown IDs produce nothing here.
        /// The list argument is read after PopulateErrorList runs, so passing one of the field
        /// lists gives its fresh content. propertyKey names the property that counts as horizontal.
        /// </summary>
        private IEnumerable<IValidationResult> PopulateValidationResult(IEnumerable<IValidationResult> errorInputList, string scope, string propertyKey)
        {
            var returnList = new List<IValidationResult>();
            PopulateErrorList();
            // ToArray copies the entries before iterating, so the list can change without
            // disturbing this loop.
            foreach (var temporaryErrorList in errorInputList.ToArray())
            {
                var valres = (ValidationResult)temporaryErrorList;
                foreach (var invalidProperties in valres.InvalidProperties)
                {
                    var isHorizontal = (invalidProperties == propertyKey);
                    var index = valres.InvalidProperties.IndexOf(invalidProperties);
                    switch (valres.ID[index])
                    {
                        case LESS_THAN_MIN:
                        case GREATER_THAN_MAX:

                            returnList.Add(SetValidationResultText(valres.Subject, scope, invalidProperties, isHorizontal, valres.ID[index]));
                            break;
                        case NOTINCREASING:
                            returnList.Add(SetValidationResultText(valres.Subject, scope, invalidProperties, isHorizontal, valres.ID[index]));
                            break;
                        case CANNOT_BE_ZERO:
                            returnList.Add(SetValidationResultText(valres.Subject, scope, invalidProperties, isHorizontal, valres.ID[index]));
                            break;
                        case NOT_ON_SURFACE:
                            returnList.Add(SetValidationResultText(valres.Subject, scope, invalidProperties, isHorizontal, valres.ID[index]));
                            break;
                    }
                }
            }

            return returnList;
        }

        /// <summary>
        /// Iterator, so the checks run only when the sequence is enumerated, which AddRange in
        /// ValidateTangentLine does at once. It yields up to three errors: a single tangent line
        /// with different top and bottom, a top below the bottom, and no tangent lines without a
        /// fixed point.
        /// </summary>
        private IEnumerable<IValidationResult> GetTangentLineValidationErrors(SlipCircleTangentLine slipCircleTangentLine)
        {
            if (slipCircleTangentLine.TangentLineNumber == 1 && !slipCircleTangentLine.TangentLineZTop.AlmostEquals(slipCircleTangentLine.TangentLineZBottom))
            {
                yield return new ValidationResult(ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText(slipCircleTangentLine, "Validation::TangentLineNotValid"));
            }

            if (slipCircleTangentLine.TangentLineZTop < slipCircleTangentLine.TangentLineZBottom)
            {
                yield return new ValidationResult(ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText(slipCircleTangentLine,
                        "Validation::TangentLineBottomHigherThanTop"));
            }

            // The fixed-point check reads model.SlipCircle whichever tangent line was passed, so
            // on the uplift van path it also depends on the slip circle's fixed point.
            if (slipCircleTangentLine.TangentLineNumber == 0)
            {
                if (model.SlipCircle.SlipCircleFixedPoint == null || !model.SlipCircle.SlipCircleFixedPoint.UseFixedPoint)
                {
                    yield return new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(slipCircleTangentLine, "Validation::NoTangentLineNoFixedPoint"));
                }
            }
        }

        /// <summary>
        /// Converts a length to the user's unit, rounds it to three decimals and appends the unit
        /// name. If the user unit equals the stored unit, 12.34567 becomes 12.346 followed by that
        /// name.
        /// </summary>
        private string GetUserValue(double value)
        {
            var unitName = UnitsManager.GetUserUnitString(UnitType.Length);
            return Math.Round(UnitsManager.GetUserValue(UnitType.Length, value), 3) + " " + unitName;
        }

        /// <summary>
        /// Shared first stage of many validations. It empties every list and clears four of the
        /// single results, and returns early when there is no soil profile. Otherwise it rebuilds
        /// the limit texts and adds one GetInvalidProperties result per forbidden line, geotextile,
        /// slip plane point, reference level point, line load, nail and uniform load, then replaces
        /// each single result whose model part exists.
        /// </summary>
        private void PopulateErrorList()
        {
            forbiddenLineErrorList.Clear();
            geoTextileErrorList.Clear();
            slipPlaneErrorList.Clear();
            lineLoadErrorList.Clear();
            nailErrorList.Clear();
            uniformLoadErrorList.Clear();
            referenceLevelLineErrorList.Clear();
            ZoneAreasErrorInput.ClearValidationResult();
            ErrorInputSlipCircle.ClearValidationResult();
            ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine.ClearValidationResult();
            ErrorInputSlipPlaneUpliftVanRightGrid.ClearValidationResult();
            ErrorInputTreeOnSlope.ClearValidationResult();
            // Without a soil profile the lists stay empty and the limit texts keep their earlier
            // values.
            if (model.SoilProfile == null)
            {
                return;
            }

            isOutsideGeometryX = " is outside geometry limits (" + GetUserValue(model.GeometryData.MinGeometryPointsX) + " to " + GetUserValue(model.GeometryData.MaxGeometryPointsX) + " )";
            isOutsideGeometryZ = " is outside geometry limits (" + GetUserValue(model.GeometryData.MinGeometryPointsZ) + " to " + GetUserValue(model.GeometryData.MaxGeometryPointsZ) + " )";

            // Every item below except the uplift van grids and the tree uses the geometry's
            // maximum Z as the upper bound for vertical properties.
            var max = model.GeometryData.MaxGeometryPointsZ;
            foreach (var lines in model.ForbiddenLinesList)
            {
                forbiddenLineErrorList.Add(GetInvalidProperties(lines, max));

            }

            foreach (var data in model.Geotextiles)
            {
                geoTextileErrorList.Add(GetInvalidProperties(data, max));
            }

            foreach (var data in model.SlipPlanes)
            {
                foreach (var geometryPoint in data.Points)
                {
                    slipPlaneErrorList.Add(GetInvalidProperties(geometryPoint, max));
                }
            }

            if (model.ReferenceLevelLine != null)
            {
                foreach (var geometryPoint in model.ReferenceLevelLine.Points)
                {
                    referenceLevelLineErrorList.Add(GetInvalidProperties(geometryPoint, max));
                }
            }

            foreach (var lines in model.LineLoads)
            {
                lineLoadErrorList.Add(GetInvalidProperties(lines, max));
            }

            foreach (var lines in (VirtualList<Nail>)model.Nails)
            {
                nailErrorList.Add(GetInvalidProperties(lines, max));
            }

            foreach (var lines in model.UniformLoads)
            {
                uniformLoadErrorList.Add(GetInvalidProperties(lines, max));
            }

            if (model.SlipCircle != null)
            {
                ErrorInputSlipCircle = GetInvalidProperties(model.SlipCircle, max);
            }

            if (model.HorizontalBalance != null)
            {
                HorizontalInputErrorInput = GetInvalidProperties(model.HorizontalBalance, max);
            }

            if (model.SlipPlaneUpliftVan != null)
            {
                // The uplift van grids and the tree get 10000000 as their vertical upper bound
                // instead of the geometry maximum; their lower Z bound still comes from the
                // geometry.
                ErrorInputSlipPlaneUpliftVanLeftGridAndTangentLine = GetInvalidProperties(model.SlipPlaneUpliftVan, 10000000);
                ErrorInputSlipPlaneUpliftVanRightGrid = GetInvalidProperties(model.SlipPlaneUpliftVan.SlipPlaneRightGrid, 10000000);
            }

            if (model.TreeOnSlope != null)
            {
                ErrorInputTreeOnSlope = GetInvalidProperties(model.TreeOnSlope, 10000000);
            }

            if (model.ZoneAreas != null)
            {
                ZoneAreasErrorInput = GetInvalidProperties(model.ZoneAreas, max);
            }
        }

        /// <summary>
        /// Returns a result whose Subject is the object and whose Repairer is this validator, with
        /// a property name and ID added for each finding. The case is chosen by the exact runtime
        /// type name; an unlisted type or null yields a result with no findings. Several cases read
        /// their values from the model rather than from the argument.
        /// </summary>
        private IValidationResult GetInvalidProperties(object objectToBeValidated, double zMax)
        {
            var validationResult = new ValidationResult();
            validationResult.Repairer = this;

            if (objectToBeValidated != null)
            {
                switch (objectToBeValidated.GetType().ToString())
                {
                    case "Quarovan.Stability.PressurePerLength":
                        // The PressurePerLength case reads the object as LineLoad and range-checks
                        // only its X.
                        var lineLoad = objectToBeValidated as LineLoad;
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, lineLoad, "X", true, zMax);
                        break;
                    case "Quarovan.Stability.UniformLoad":
                        var uniformLoad = objectToBeValidated as UniformLoad;
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, uniformLoad, "XStart", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, uniformLoad, "XEnd", true, zMax);
                        break;
                    case "Quarovan.Stability.Nail":
                        var nailObject = objectToBeValidated as Nail;
                        if (nailObject == null)
                        {
                            break;
                        }

                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, nailObject, "X", true, zMax);
                        // Lengths under 0.001 count as zero. The surface test runs only when the
                        // geometry has surfaces, with a tolerance of 0.001 on the head point's Z.
                        if (nailObject.Length < 0.001)
                        {
                            validationResult.AddPropertyAndID("Length", CANNOT_BE_ZERO);
                        }

                        if (model.GeometryData.Surfaces.Count > 0)
                        {

                            var heightOfSurafceLine = model.GeometryData.GetSurfaceHeight(nailObject.NailHeadPoint.X);
                            if (Math.Abs(heightOfSurafceLine - nailObject.NailHeadPoint.Z) > 0.001)
                            {
                                validationResult.AddPropertyAndID("NailHeadPoint", NOT_ON_SURFACE);
                            }
                        }

                        break;
                    case "Quarovan.Stability.Geotextile":

                        var geotextile = objectToBeValidated as Geotextile;
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, geotextile, "StartX", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, geotextile, "EndX", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, geotextile, "StartZ", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, geotextile, "EndZ", false, zMax);
                        // Ends closer than 0.0001 in both X and Z are recorded as the same point
                        // under the property name 'GeometryPoint'.
                        if ((Math.Abs(geotextile.StartX - geotextile.EndX) < 0.0001) &&
                            (Math.Abs(geotextile.StartZ - geotextile.EndZ) < 0.0001))
                        {
                            validationResult.AddPropertyAndID("GeometryPoint", AT_SAME_POINT);
                        }

                        break;

                    case "Quarovan.Stability.ForbiddenLines":

                        var objectVal = objectToBeValidated as ForbiddenLines;
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, objectVal, "StartX", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, objectVal, "EndX", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, objectVal, "StartZ", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, objectVal, "EndZ", false, zMax);
                        if ((Math.Abs(objectVal.StartX - objectVal.EndX) < 0.0001) &&
                            (Math.Abs(objectVal.StartZ - objectVal.EndZ) < 0.0001))
                        {
                            validationResult.AddPropertyAndID("GeometryPoint", AT_SAME_POINT);
                        }

                        break;

                    case "Quarovan.Geometry.GeometryPoint":
                        var geometryPointObject = objectToBeValidated as GeometryPoint;
                        // A reference-line point gets an X range check, an ordering check against
                        // the point before it and a Z range check. Example: a previous X of 4.0
                        // and this X of 3.5 give NotIncreasing, while previous (4.0, 1.0) and this
                        // (4.00005, 1.00005) give AtSamePoint. The first point has no predecessor
                        // and skips the ordering check.
                        if (model.ReferenceLevelLine != null && model.ReferenceLevelLine.Points.Contains(geometryPointObject))
                        {
                            var index = model.ReferenceLevelLine.Points.IndexOf(geometryPointObject);
                            // OutsideGeometryAlone is asked twice with the same arguments; the
                            // second answer tells the two range IDs apart.
                            if (OutsideGeometryAlone(geometryPointObject, "X", true, zMax) != "UnKnown")
                            {
                                if (OutsideGeometryAlone(geometryPointObject, "X", true, zMax) == LESS_THAN_MIN)
                                {
                                    validationResult.AddPropertyAndID("X", LESS_THAN_MIN);
                                }
                                else
                                {
                                    validationResult.AddPropertyAndID("X", GREATER_THAN_MAX);
                                }
                            }

                            if (index > 0)
                            {
                                if (model.ReferenceLevelLine.Points[index - 1].X > geometryPointObject.X)
                                {
                                    validationResult.AddPropertyAndID("X", NOTINCREASING);
                                }
                                else if ((Math.Abs(model.ReferenceLevelLine.Points[index - 1].X - geometryPointObject.X) < 0.0001) &&
                                    (Math.Abs(model.ReferenceLevelLine.Points[index - 1].Z - geometryPointObject.Z) < 0.0001))
                                {
                                    validationResult.AddPropertyAndID("X", AT_SAME_POINT);
                                }
                            }

                            WriteInvalidPropertiesOutsideGeometry(ref validationResult, geometryPointObject, "Z", false, zMax);
                        }

                        // A point may also belong to a slip plane and then gets the same three
                        // checks against that plane. Only the first plane is searched, and the
                        // second one as well when exactly two exist.
                        if (model.SlipPlanes.Count <= 0)
                        {
                            break;
                        }

                        var slipPlaneIndex = -1;
                        var slipPlaneNumber = -1;
                        var isFound = false;
                        if (model.SlipPlanes[0].Points.Contains(geometryPointObject))
                        {
                            slipPlaneIndex = model.SlipPlanes[0].Points.IndexOf(geometryPointObject);
                            slipPlaneNumber = 0;
                            isFound = true;
                        }
                        else
                        {
                            if (model.SlipPlanes.Count == 2)
                            {
                                if (model.SlipPlanes[1].Points.Contains(geometryPointObject))
                                {
                                    slipPlaneIndex = model.SlipPlanes[1].Points.IndexOf(geometryPointObject);
                                    slipPlaneNumber = 1;
                                    isFound = true;
                                }
                            }
                        }

                        if (!isFound)
                        {
                            break;
                        }

                        if (OutsideGeometryAlone(geometryPointObject, "X", true, zMax) != "UnKnown")
                        {
                            if (OutsideGeometryAlone(geometryPointObject, "X", true, zMax) == LESS_THAN_MIN)
                            {
                                validationResult.AddPropertyAndID("X", LESS_THAN_MIN);
                            }
                            else
                            {
                                validationResult.AddPropertyAndID("X", GREATER_THAN_MAX);
                            }
                        }

                        if (slipPlaneIndex > 0)
                        {
                            if (model.SlipPlanes[slipPlaneNumber].Points[slipPlaneIndex - 1].X > geometryPointObject.X)
                            {
                                validationResult.AddPropertyAndID("X", NOTINCREASING);
                            }
                            else if ((Math.Abs(model.SlipPlanes[slipPlaneNumber].Points[slipPlaneIndex - 1].X -
                                geometryPointObject.X) < 0.0001) && (Math.Abs(model.SlipPlanes[slipPlaneNumber]
                                .Points[slipPlaneIndex - 1].Z - geometryPointObject.Z) < 0.0001))
                            {
                                validationResult.AddPropertyAndID("X", AT_SAME_POINT);
                            }
                        }

                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, geometryPointObject, "Z", false, zMax);

                        break;

                    // These checks read model.SlipCircle rather than the argument: the tangent
                    // line heights always, and the fixed point coordinates only when the fixed
                    // point is used.
                    case "Quarovan.Stability.SlipCircle":
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipCircle.SlipCircleTangentLine, "TangentLineZTop", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipCircle.SlipCircleTangentLine, "TangentLineZBottom", false, zMax);

                        if (!model.SlipCircle.SlipCircleFixedPoint.UseFixedPoint)
                        {
                            break;
                        }

                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipCircle.SlipCircleFixedPoint, "XFixed", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipCircle.SlipCircleFixedPoint, "ZFixed", false, zMax);

                        break;

                    case "Quarovan.Stability.HorizontalBalance":
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.HorizontalBalance, "XLeft", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.HorizontalBalance, "XRight", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.HorizontalBalance, "ZBottom", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.HorizontalBalance, "ZTop", false, zMax);

                        break;
                    case "Quarovan.Stability.SlipPlaneUpliftVan":
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridXLeft", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridXRight", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridZTop", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneLeftGrid, "GridZBottom", false, zMax);

                        // The uplift van tangent line is range-checked only when it is automatic
                        // at boundaries.
                        if (!model.SlipPlaneUpliftVan.SlipPlaneTangentLine.AutomaticAtBoundaries)
                        {
                            break;
                        }

                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneTangentLine, "TangentLineZTop", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneTangentLine, "TangentLineZBottom", false, zMax);
                        break;
                    // The right-grid result is built from
                    // model.SlipPlaneUpliftVan.SlipPlaneRightGrid, which is also what
                    // PopulateErrorList passes as the argument.
                    case "Quarovan.Stability.SlipCircleGrid":

                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridXLeft", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridXRight", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridZTop", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.SlipPlaneUpliftVan.SlipPlaneRightGrid, "GridZBottom", false, zMax);
                        break;
                    case "Quarovan.Stability.TreeOnSlope":
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.TreeOnSlope, "X", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.TreeOnSlope, "Z", false, zMax);
                        break;
                    // DikeTableHeight and DesignLevelInfluenceY are vertical; the other four
                    // properties are horizontal.
                    case "Quarovan.Stability.ZoneAreas":
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.ZoneAreas, "DikeTableHeight", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.ZoneAreas, "RestProfileStartX", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.ZoneAreas, "DesignLevelInfluenceX", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.ZoneAreas, "DesignLevelInfluenceY", false, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.ZoneAreas, "LeftSideMinimalRoad", true, zMax);
                        WriteInvalidPropertiesOutsideGeometry(ref validationResult, model.ZoneAreas, "RightSideMinimalRoad", true, zMax);
                        break;
                }
            }

            // Subject is set even for null or unhandled objects, so each result can be matched
            // back to what was passed in.
            validationResult.Subject = objectToBeValidated;
            return validationResult;
        }

        /// <summary>
        /// Adds one entry under the given property when OutsideGeometryAlone reports a range ID,
        /// and nothing when it reports UnKnown.
        /// </summary>
        private void WriteInvalidPropertiesOutsideGeometry(ref ValidationResult dict, object objectToBeValidated, string proeprty, bool isHorizontal, double zMax)
        {
            if (OutsideGeometryAlone(objectToBeValidated, proeprty, isHorizontal, zMax) == "UnKnown")
            {
                return;
            }

            if (OutsideGeometryAlone(objectToBeValidated, proeprty, isHorizontal, zMax) == LESS_THAN_MIN)
            {
                dict.AddPropertyAndID(proeprty, LESS_THAN_MIN);
            }
            else
            {
                dict.AddPropertyAndID(proeprty, GREATER_THAN_MAX);
            }
        }

        /// <summary>
        /// Compares the property with the geometry X limits or, for vertical properties, with the
        /// minimum geometry Z and the given zMax. It returns 'UnKnown' both for an in-range value
        /// and when the geometry has no surfaces, so without surfaces nothing is flagged. Example:
        /// a minimum Z of -10, a zMax of 5 and a value of 7 give GreaterThanMax.
        /// </summary>
        private string OutsideGeometryAlone(object objectTobeValidated, string property, bool isMinMaxHorizontal, double zMax)
        {
            if (model.GeometryData.Surfaces.Count > 0)
            {
                var doubleValue = Convert.ToDouble(objectTobeValidated.GetType().GetProperty(property).GetValue(objectTobeValidated, null));
                if (isMinMaxHorizontal)
                {
                    if (doubleValue < model.GeometryData.MinGeometryPointsX)
                    {
                        return LESS_THAN_MIN;
                    }

                    if (doubleValue > model.GeometryData.MaxGeometryPointsX)
                    {
                        return GREATER_THAN_MAX;
                    }
                }
                else
                {
                    if (doubleValue < model.GeometryData.MinGeometryPointsZ)
                    {
                        return LESS_THAN_MIN;
                    }

                    if (doubleValue > zMax)
                    {
                        return GREATER_THAN_MAX;
                    }
                }
            }

            return "UnKnown";
        }

        /// <summary>
        /// Subjects are compared by reference, so only the exact point object matches; the first
        /// entry for that point naming the property makes the answer false.
        /// </summary>
        private static bool IsPointValid(IEnumerable<IValidationResult> errorList, GeometryPoint pointToBeValidated, string property)
        {
            foreach (var item in errorList)
            {
                var result = (ValidationResult)item;
                if (result.Subject != pointToBeValidated)
                {
                    continue;
                }

                foreach (var invalidProperty in result.InvalidProperties)
                {
                    if (invalidProperty == property)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Stretches a forbidden line over the full geometry range in X or Z while keeping its
        /// direction. Example: X limits 0 and 100 with StartX 120 and EndX -5: the start is not
        /// below the end, so StartX becomes 100 and EndX becomes 0.
        /// </summary>
        private void SetMinMaxToForbiddenLine(bool isX, ForbiddenLines forbiddenLine)
        {
            if (isX)
            {
                if (forbiddenLine.StartX < forbiddenLine.EndX)
                {
                    forbiddenLine.StartX = model.GeometryData.MinGeometryPointsX;
                    forbiddenLine.EndX = model.GeometryData.MaxGeometryPointsX;
                }
                else
                {
                    forbiddenLine.StartX = model.GeometryData.MaxGeometryPointsX;
                    forbiddenLine.EndX = model.GeometryData.MinGeometryPointsX;
                }
            }
            else
            {
                if (forbiddenLine.StartZ < forbiddenLine.EndZ)
                {
                    forbiddenLine.StartZ = model.GeometryData.MinGeometryPointsZ;
                    forbiddenLine.EndZ = model.GeometryData.MaxGeometryPointsZ;
                }
                else
                {
                    forbiddenLine.StartZ = model.GeometryData.MaxGeometryPointsZ;
                    forbiddenLine.EndZ = model.GeometryData.MinGeometryPointsZ;
                }
            }
        }

        /// <summary>
        /// Geotextile counterpart of SetMinMaxToForbiddenLine, with the same rule for keeping the
        /// direction.
        /// </summary>
        private void SetMinMaxToGeotextile(bool isX, Geotextile geotextile)
        {
            if (isX)
            {
                if (geotextile.StartX < geotextile.EndX)
                {
                    geotextile.StartX = model.GeometryData.MinGeometryPointsX;
                    geotextile.EndX = model.GeometryData.MaxGeometryPointsX;
                }
                else
                {
                    geotextile.StartX = model.GeometryData.MaxGeometryPointsX;
                    geotextile.EndX = model.GeometryData.MinGeometryPointsX;
                }
            }
            else
            {
                if (geotextile.StartZ < geotextile.EndZ)
                {
                    geotextile.StartZ = model.GeometryData.MinGeometryPointsZ;
                    geotextile.EndZ = model.GeometryData.MaxGeometryPointsZ;
                }
                else
                {
                    geotextile.StartZ = model.GeometryData.MaxGeometryPointsZ;
                    geotextile.EndZ = model.GeometryData.MinGeometryPointsZ;
                }
            }
        }

        /// <summary>
        /// Moves one coordinate of a point to a geometry limit: a value below the minimum becomes
        /// the minimum, and any other value becomes the maximum. Callers use it on values already
        /// flagged as out of range, where not below the minimum means above the maximum.
        /// </summary>
        private void SetValueOfPoint(bool isValueX, GeometryPoint geomPoint)
        {
            if (isValueX)
            {
                if (geomPoint.X < model.GeometryData.MinGeometryPointsX)
                {
                    geomPoint.X = model.GeometryData.MinGeometryPointsX;
                }
                else
                {
                    geomPoint.X = model.GeometryData.MaxGeometryPointsX;
                }
            }
            else
            {
                if (geomPoint.Z < model.GeometryData.MinGeometryPointsZ)
                {
                    geomPoint.Z = model.GeometryData.MinGeometryPointsZ;
                }
                else
                {
                    geomPoint.Z = model.GeometryData.MaxGeometryPointsZ;
                }
            }
        }

        /// <summary>
        /// Euclidean distance between (x1, y1) and (x2, y2); callers pass Z as the second
        /// coordinate.
        /// </summary>
        private double GetDistance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        /// <summary>
        /// Bishop, BishopRandomField and Fellenius share the slip circle grid and tangent line
        /// checks.
        /// </summary>
        private bool IsBishopVariant()
        {
            return (model.ModelOption == ModelOptions.Bishop) || (model.ModelOption == ModelOptions.BishopRandomField)
                || model.ModelOption == ModelOptions.Fellenius;
        }

        /// <summary>
        /// Applies the change that matches a result's ID to its subject. Range IDs and 'Outside
        /// geometry limits' clamp or shift the flagged values per subject type; the other IDs
        /// reorder a point, assign default soil, delete a degenerate item, put a point onto the
        /// surface or reset a nail length. The body sits in a try with an empty catch, so any
        /// exception ends the repair silently, keeping the changes made until then.
        /// </summary>
        public void Repair(object subject, string property, string id)
        {
            try
            {
                if ((id == "Outside geometry limits") || (id == LESS_THAN_MIN) || (id == GREATER_THAN_MAX))
                {
                    // For a line load, the X of its LineLoadPoint is moved to a geometry limit,
                    // whatever property was named.
                    if (subject is LineLoad)
                    {
                        SetValueOfPoint(true, ((LineLoad)subject).LineLoadPoint);
                    }
                    else if (subject.GetType() == typeof(UniformLoad))
                    {
                        // A single-property repair sets the value to the maximum if it is above it
                        // and to the minimum otherwise; the same pattern repeats for each single
                        // property of the types below.
                        if (property == "XStart")
                        {
                            ((UniformLoad)subject).XStart = ((UniformLoad)subject).XStart > model.GeometryData.MaxGeometryPointsX
                                ? model.GeometryData.MaxGeometryPointsX
                                : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "XEnd")
                        {
                            ((UniformLoad)subject).XEnd = ((UniformLoad)subject).XEnd > model.GeometryData.MaxGeometryPointsX
                                                              ? model.GeometryData.MaxGeometryPointsX
                                                              : model.GeometryData.MinGeometryPointsX;
                        }
                    }
                    else if (subject.GetType() == typeof(Geotextile))
                    {
                        // 'All' moves the whole geotextile back into the geometry. The increments
                        // hold how far each end is past a limit; flagX1 and flagX2 mark StartZ
                        // above and below the Z range, while flagZ2 and flagZ1 mark EndZ above and
                        // below it. A line longer than the range in a direction is stretched to
                        // the limits, and a shorter one is shifted by the larger excess.
                        if (property == "All")
                        {
                            var startXIncrement = 0.0;
                            var startZIncrement = 0.0;
                            var endXIncrement = 0.0;
                            var endZIncrement = 0.0;
                            var myProp = 0.0;
                            var myProp1 = 0.0;
                            var val = 0.0;
                            var val1 = 0.0;
                            var flagX1 = false;
                            var flagX2 = false;
                            var flagZ1 = false;
                            var flagZ2 = false;
                            var isStartXBigger = false;
                            var isStartXSmaller = false;
                            var isEndXBigger = false;
                            var isEndXSmaller = false;
                            var geotextile = (Geotextile)subject;
                            myProp = Math.Abs(geotextile.EndX - geotextile.StartX);
                            myProp1 = Math.Abs(geotextile.EndZ - geotextile.StartZ);
                            val = Math.Abs(model.GeometryData.MaxGeometryPointsX - model.GeometryData.MinGeometryPointsX);
                            val1 = Math.Abs(model.GeometryData.MaxGeometryPointsZ - model.GeometryData.MinGeometryPointsZ);

                            if (geotextile.EndX > model.GeometryData.MaxGeometryPointsX)
                            {
                                endXIncrement = geotextile.EndX - model.GeometryData.MaxGeometryPointsX;
                                isEndXBigger = true;
                            }
                            else if (geotextile.EndX < model.GeometryData.MinGeometryPointsX)
                            {
                                endXIncrement = model.GeometryData.MinGeometryPointsX - geotextile.EndX;
                                isEndXSmaller = true;
                            }

                            if (geotextile.EndZ > model.GeometryData.MaxGeometryPointsZ)
                            {
                                endZIncrement = geotextile.EndZ - model.GeometryData.MaxGeometryPointsZ;
                                flagZ2 = true;
                            }
                            else if (geotextile.EndZ < model.GeometryData.MinGeometryPointsZ)
                            {
                                endZIncrement = model.GeometryData.MinGeometryPointsZ - geotextile.EndZ;
                                flagZ1 = true;
                            }

                            if (geotextile.StartX > model.GeometryData.MaxGeometryPointsX)
                            {
                                startXIncrement = geotextile.StartX - model.GeometryData.MaxGeometryPointsX;
                                isStartXBigger = true;
                            }
                            else if (geotextile.StartX < model.GeometryData.MinGeometryPointsX)
                            {
                                startXIncrement = model.GeometryData.MinGeometryPointsX - geotextile.StartX;
                                isStartXSmaller = true;
                            }

                            if (geotextile.StartZ > model.GeometryData.MaxGeometryPointsZ)
                            {
                                startZIncrement = geotextile.StartZ - model.GeometryData.MaxGeometryPointsZ;
                                flagX1 = true;
                            }
                            else if (geotextile.StartZ < model.GeometryData.MinGeometryPointsZ)
                            {
                                startZIncrement = model.GeometryData.MinGeometryPointsZ - geotextile.StartZ;
                                flagX2 = true;
                            }

                            // One end below the minimum and the other above the maximum is
                            // stretched across the full X range. Its original length then exceeds
                            // the width, so the two shift blocks below also reach
                            // SetMinMaxToGeotextile and leave the same result.
                            if ((isStartXSmaller && isEndXBigger) || (isStartXBigger && isEndXSmaller))
                            {
                                SetMinMaxToGeotextile(true, geotextile);
                            }

                            // Example: X limits 0 to 100 with StartX 90 and EndX 110: the excess
                            // is 10 and the length 20 fits the width 100, so both ends move left
                            // by 10 to 80 and 100 and the length is kept.
                            if (isStartXBigger || isEndXBigger)
                            {
                                var minIncrement = Math.Max(startXIncrement, endXIncrement);
                                if (val >= myProp)
                                {
                                    geotextile.StartX -= minIncrement;
                                    geotextile.EndX -= minIncrement;
                                }
                                else
                                {
                                    SetMinMaxToGeotextile(true, geotextile);
                                }
                            }

                            if (isStartXSmaller || isEndXSmaller)
                            {
                                var maxIncrement = Math.Max(startXIncrement, endXIncrement);
                                if (val >= myProp)
                                {
                                    geotextile.StartX += maxIncrement;
                                    geotextile.EndX += maxIncrement;
                                }
                                else
                                {
                                    SetMinMaxToGeotextile(true, geotextile);
                                }
                            }

                            // Start and end on opposite sides of the Z range are stretched to the
                            // Z limits, and clearing the flags skips the two shift blocks below.
                            if ((flagX2 && flagZ2) || (flagX1 && flagZ1))
                            {
                                SetMinMaxToGeotextile(false, geotextile);
                                flagX1 = false;
                                flagX2 = false;
                                flagZ1 = false;
                                flagZ2 = false;
                            }

                            // An end above the top is shifted down by the larger Z excess when the
                            // length fits the Z range, else stretched; the next block shifts up
                            // for ends below the bottom in the same way.
                            if (flagX1 || flagZ2)
                            {
                                var maximum = Math.Max(startZIncrement, endZIncrement);
                                if (val1 >= myProp1)
                                {
                                    geotextile.StartZ -= maximum;
                                    geotextile.EndZ -= maximum;
                                }
                                else
                                {
                                    SetMinMaxToGeotextile(false, geotextile);
                                }
                            }

                            if (flagX2 || flagZ1)
                            {
                                var maximum = Math.Max(startZIncrement, endZIncrement);
                                if (val1 >= myProp1)
                                {
                                    geotextile.StartZ += maximum;
                                    geotextile.EndZ += maximum;
                                }
                                else
                                {
                                    SetMinMaxToGeotextile(false, geotextile);
                                }
                            }

                        }
                        else if (property == "StartX")
                        {
                            ((Geotextile)subject).StartX = ((Geotextile)subject).StartX > model.GeometryData.MaxGeometryPointsX
                                ? model.GeometryData.MaxGeometryPointsX
                                : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "StartZ")
                        {
                            ((Geotextile)subject).StartZ = ((Geotextile)subject).StartZ > model.GeometryData.MaxGeometryPointsZ
                                ? model.GeometryData.MaxGeometryPointsZ
                                : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "EndX")
                        {
                            ((Geotextile)subject).EndX = ((Geotextile)subject).EndX > model.GeometryData.MaxGeometryPointsX
                                ? model.GeometryData.MaxGeometryPointsX
                                : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "EndZ")
                        {
                            ((Geotextile)subject).EndZ = ((Geotextile)subject).EndZ > model.GeometryData.MaxGeometryPointsZ
                                ? model.GeometryData.MaxGeometryPointsZ
                                : model.GeometryData.MinGeometryPointsZ;
                        }
                    }
                    else if (subject.GetType() == typeof(ForbiddenLines))
                    {
                        // Same 'All' procedure as for geotextiles, applied to a forbidden line
                        // through SetMinMaxToForbiddenLine; the local named geotextile holds the
                        // forbidden line.
                        if (property == "All")
                        {
                            var startXIncrement = 0.0;
                            var startZIncrement = 0.0;
                            var endXIncrement = 0.0;
                            var endZIncrement = 0.0;
                            var myProp = 0.0;
                            var myProp1 = 0.0;
                            var val = 0.0;
                            var val1 = 0.0;
                            var flagX1 = false;
                            var flagX2 = false;
                            var flagZ1 = false;
                            var flagZ2 = false;
                            var isStartXBigger = false;
                            var isStartXSmaller = false;
                            var isEndXBigger = false;
                            var isEndXSmaller = false;
                            var geotextile = (ForbiddenLines)subject;
                            myProp = Math.Abs(geotextile.EndX - geotextile.StartX);
                            myProp1 = Math.Abs(geotextile.EndZ - geotextile.StartZ);
                            val = Math.Abs(model.GeometryData.MaxGeometryPointsX - model.GeometryData.MinGeometryPointsX);
                            val1 = Math.Abs(model.GeometryData.MaxGeometryPointsZ - model.GeometryData.MinGeometryPointsZ);

                            if (geotextile.EndX > model.GeometryData.MaxGeometryPointsX)
                            {
                                endXIncrement = geotextile.EndX - model.GeometryData.MaxGeometryPointsX;
                                isEndXBigger = true;
                            }
                            else if (geotextile.EndX < model.GeometryData.MinGeometryPointsX)
                            {
                                endXIncrement = model.GeometryData.MinGeometryPointsX - geotextile.EndX;
                                isEndXSmaller = true;
                            }

                            if (geotextile.EndZ > model.GeometryData.MaxGeometryPointsZ)
                            {
                                endZIncrement = geotextile.EndZ - model.GeometryData.MaxGeometryPointsZ;
                                flagZ2 = true;
                            }
                            else if (geotextile.EndZ < model.GeometryData.MinGeometryPointsZ)
                            {
                                endZIncrement = model.GeometryData.MinGeometryPointsZ - geotextile.EndZ;
                                flagZ1 = true;
                            }

                            if (geotextile.StartX > model.GeometryData.MaxGeometryPointsX)
                            {
                                startXIncrement = geotextile.StartX - model.GeometryData.MaxGeometryPointsX;
                                isStartXBigger = true;
                            }
                            else if (geotextile.StartX < model.GeometryData.MinGeometryPointsX)
                            {
                                startXIncrement = model.GeometryData.MinGeometryPointsX - geotextile.StartX;
                                isStartXSmaller = true;
                            }

                            if (geotextile.StartZ > model.GeometryData.MaxGeometryPointsZ)
                            {
                                startZIncrement = geotextile.StartZ - model.GeometryData.MaxGeometryPointsZ;
                                flagX1 = true;
                            }
                            else if (geotextile.StartZ < model.GeometryData.MinGeometryPointsZ)
                            {
                                startZIncrement = model.GeometryData.MinGeometryPointsZ - geotextile.StartZ;
                                flagX2 = true;
                            }

                            if ((isStartXSmaller && isEndXBigger) || (isStartXBigger && isEndXSmaller))
                            {
                                SetMinMaxToForbiddenLine(true, geotextile);
                            }

                            if (isStartXBigger || isEndXBigger)
                            {
                                var minIncrement = Math.Max(startXIncrement, endXIncrement);
                                if (val >= myProp)
                                {
                                    geotextile.StartX -= minIncrement;
                                    geotextile.EndX -= minIncrement;
                                }
                                else
                                {
                                    SetMinMaxToForbiddenLine(true, geotextile);
                                }
                            }

                            if (isStartXSmaller || isEndXSmaller)
                            {
                                var maxIncrement = Math.Max(startXIncrement, endXIncrement);
                                if (val >= myProp)
                                {
                                    geotextile.StartX += maxIncrement;
                                    geotextile.EndX += maxIncrement;
                                }
                                else
                                {
                                    SetMinMaxToForbiddenLine(true, geotextile);
                                }
                            }

                            if ((flagX2 && flagZ2) || (flagX1 && flagZ1))
                            {
                                SetMinMaxToForbiddenLine(false, geotextile);
                                flagX1 = false;
                                flagX2 = false;
                                flagZ1 = false;
                                flagZ2 = false;
                            }

                            if (flagX1 || flagZ2)
                            {
                                var maximum = Math.Max(startZIncrement, endZIncrement);
                                if (val1 >= myProp1)
                                {
                                    geotextile.StartZ -= maximum;
                                    geotextile.EndZ -= maximum;
                                }
                                else
                                {
                                    SetMinMaxToForbiddenLine(false, geotextile);
                                }
                            }

                            if (flagX2 || flagZ1)
                            {
                                var maximum = Math.Max(startZIncrement, endZIncrement);
                                if (val1 >= myProp1)
                                {
                                    geotextile.StartZ += maximum;
                                    geotextile.EndZ += maximum;
                                }
                                else
                                {
                                    SetMinMaxToForbiddenLine(false, geotextile);
                                }
                            }

                        }
                        else if (property == "StartX")
                        {
                            ((ForbiddenLines)subject).StartX = ((ForbiddenLines)subject).StartX > model.GeometryData.MaxGeometryPointsX
                                ? model.GeometryData.MaxGeometryPointsX
                                : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "StartZ")
                        {
                            ((ForbiddenLines)subject).StartZ = ((ForbiddenLines)subject).StartZ > model.GeometryData.MaxGeometryPointsZ
                                ? model.GeometryData.MaxGeometryPointsZ
                                : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "EndX")
                        {
                            ((ForbiddenLines)subject).EndX = ((ForbiddenLines)subject).EndX > model.GeometryData.MaxGeometryPointsX
                                ? model.GeometryData.MaxGeometryPointsX
                                : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "EndZ")
                        {
                            ((ForbiddenLines)subject).EndZ = ((ForbiddenLines)subject).EndZ > model.GeometryData.MaxGeometryPointsZ
                                ? model.GeometryData.MaxGeometryPointsZ
                                : model.GeometryData.MinGeometryPointsZ;
                        }
                    }
                    else if (subject.GetType() == typeof(SlipCircle))
                    {
                        // Slip circle repairs write to the subject's tangent line and fixed point,
                        // each set to the limit on the side the value exceeds.
                        if (property == "TangentLineZTop")
                        {
                            ((SlipCircle)subject).SlipCircleTangentLine.TangentLineZTop = ((SlipCircle)subject).SlipCircleTangentLine.TangentLineZTop > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "TangentLineZBottom")
                        {
                            ((SlipCircle)subject).SlipCircleTangentLine.TangentLineZBottom = ((SlipCircle)subject).SlipCircleTangentLine.TangentLineZBottom > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "XFixed")
                        {
                            ((SlipCircle)subject).SlipCircleFixedPoint.XFixed = ((SlipCircle)subject).SlipCircleFixedPoint.XFixed > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "ZFixed")
                        {
                            ((SlipCircle)subject).SlipCircleFixedPoint.ZFixed = ((SlipCircle)subject).SlipCircleFixedPoint.ZFixed > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                    }
                    else if (subject.GetType() == typeof(HorizontalBalance))
                    {
                        if (property == "XLeft")
                        {
                            ((HorizontalBalance)subject).XLeft = ((HorizontalBalance)subject).XLeft > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "XRight")
                        {
                            ((HorizontalBalance)subject).XRight = ((HorizontalBalance)subject).XRight > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "ZBottom")
                        {
                            ((HorizontalBalance)subject).ZBottom = ((HorizontalBalance)subject).ZBottom > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "ZTop")
                        {
                            ((HorizontalBalance)subject).ZTop = ((HorizontalBalance)subject).ZTop > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                    }
                    else if (subject.GetType() == typeof(SlipPlaneUpliftVan))
                    {
                        // Uplift van repairs reach the left grid and the tangent line; results
                        // whose subject is a SlipCircleGrid, as the right-grid results are, go to
                        // the next branch.
                        if (property == "GridXLeft")
                        {
                            ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridXLeft = ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridXLeft > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "GridXRight")
                        {
                            ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridXRight = ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridXRight > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "GridZBottom")
                        {
                            ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridZBottom = ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridZBottom > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "GridZTop")
                        {
                            ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridZTop = ((SlipPlaneUpliftVan)subject).SlipPlaneLeftGrid.GridZTop > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "TangentLineZTop")
                        {
                            ((SlipPlaneUpliftVan)subject).SlipPlaneTangentLine.TangentLineZTop = ((SlipPlaneUpliftVan)subject).SlipPlaneTangentLine.TangentLineZTop > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "TangentLineZBottom")
                        {
                            ((SlipPlaneUpliftVan)subject).SlipPlaneTangentLine.TangentLineZBottom = ((SlipPlaneUpliftVan)subject).SlipPlaneTangentLine.TangentLineZBottom > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                    }
                    else if (subject.GetType() == typeof(SlipCircleGrid))
                    {
                        if (property == "GridXLeft")
                        {
                            ((SlipCircleGrid)subject).GridXLeft = ((SlipCircleGrid)subject).GridXLeft > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "GridXRight")
                        {
                            ((SlipCircleGrid)subject).GridXRight = ((SlipCircleGrid)subject).GridXRight > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "GridZBottom")
                        {
                            ((SlipCircleGrid)subject).GridZBottom = ((SlipCircleGrid)subject).GridZBottom > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "GridZTop")
                        {
                            ((SlipCircleGrid)subject).GridZTop = ((SlipCircleGrid)subject).GridZTop > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                    }
                    else if (subject.GetType() == typeof(TreeOnSlope))
                    {
                        if (property == "X")
                        {
                            ((TreeOnSlope)subject).X = ((TreeOnSlope)subject).X > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                        }
                        else if (property == "Z")
                        {
                            ((TreeOnSlope)subject).Z = ((TreeOnSlope)subject).Z > model.GeometryData.MaxGeometryPointsZ ? model.GeometryData.MaxGeometryPointsZ : model.GeometryData.MinGeometryPointsZ;
                        }
                    }
                    else if (subject.GetType() == typeof(GeometryPoint))
                    {
                        // A point is handled by every collection it belongs to. Slip planes and
                        // the reference line move X or Z as named, while forbidden lines and
                        // geotextiles move both coordinates on 'All' for the first line that owns
                        // the point.
                        var geomPoint = (GeometryPoint)subject;
                        var slipPlanesCount = model.SlipPlanes.Count - 1;
                        if (slipPlanesCount >= 0)
                        {
                            if (model.SlipPlanes[0].Points.Contains(geomPoint) || (slipPlanesCount > 0 && model.SlipPlanes[1].Points.Contains(geomPoint)))
                            {
                                if (property == "X")
                                {
                                    SetValueOfPoint(true, geomPoint);
                                }
                                else if (property == "Z")
                                {
                                    SetValueOfPoint(false, geomPoint);
                                }
                            }
                        }

                        if (model.ReferenceLevelLine != null && model.ReferenceLevelLine.Points.Contains(geomPoint))
                        {
                            if (property == "X")
                            {
                                SetValueOfPoint(true, geomPoint);
                            }
                            else if (property == "Z")
                            {
                                SetValueOfPoint(false, geomPoint);
                            }
                        }

                        if (model.ForbiddenLinesList.Count > 0)
                        {
                            foreach (var consistentLine in model.ForbiddenLinesList)
                            {
                                if (consistentLine.StartPoint == geomPoint || consistentLine.EndPoint == geomPoint)
                                {
                                    if (property == "All")
                                    {
                                        SetValueOfPoint(true, geomPoint);
                                        SetValueOfPoint(false, geomPoint);
                                    }

                                    // Assigning each endpoint to itself runs the property setters
                                    // again after the point has changed.
                                    consistentLine.StartPoint = consistentLine.StartPoint;
                                    consistentLine.EndPoint = consistentLine.EndPoint;
                                    break;
                                }
                            }
                        }

                        if (model.Geotextiles.Count > 0)
                        {
                            foreach (var consistentLine in model.Geotextiles)
                            {
                                if (consistentLine.StartPoint == geomPoint || consistentLine.EndPoint == geomPoint)
                                {
                                    if (property == "All")
                                    {
                                        SetValueOfPoint(true, geomPoint);
                                        SetValueOfPoint(false, geomPoint);
                                    }

                                    consistentLine.StartPoint = consistentLine.StartPoint;
                                    consistentLine.EndPoint = consistentLine.EndPoint;
                                    break;
                                }
                            }
                        }
                    }
                    else if (subject.GetType() == typeof(ZoneAreas))
                    {
                        // DikeTableHeight is set to maximum Z plus 20 when above that and to
                        // minimum Z otherwise, matching the range quoted by ValidateZoneAreas. The
                        // remaining horizontal properties are read and written by reflection and
                        // set to an X limit.
                        if (property == "DikeTableHeight")
                        {
                            model.ZoneAreas.DikeTableHeight = model.ZoneAreas.DikeTableHeight > model.GeometryData.MaxGeometryPointsZ + 20
                                ? model.GeometryData.MaxGeometryPointsZ + 20
                                : model.GeometryData.MinGeometryPointsZ;
                        }
                        else if (property == "DesignLevelInfluenceY")
                        {
                            model.ZoneAreas.DesignLevelInfluenceY = model.ZoneAreas.DesignLevelInfluenceY > model.GeometryData.MaxGeometryPointsZ
                                ? model.GeometryData.MaxGeometryPointsZ
                                : model.GeometryData.MinGeometryPointsZ;
                        }
                        else
                        {
                            var y = Convert.ToDouble(subject.GetType().GetProperty(property).GetValue(subject, null));
                            y = y > model.GeometryData.MaxGeometryPointsX ? model.GeometryData.MaxGeometryPointsX : model.GeometryData.MinGeometryPointsX;
                            subject.GetType().GetProperty(property).SetValue(subject, y, null);
                        }
                    }
                }
                else if (id == NOT_INCREASING)
                {
                    // A point out of order takes the X or Z of the point before it on its slip
                    // plane, with the second plane tested first. Only points of the first two slip
                    // planes are moved; any other point is left as it is. Example: a previous X of
                    // 4.0 and this X of 3.5 make this X 4.0.
                    var geomPoint = (GeometryPoint)subject;
                    var slipPlanesCount = model.SlipPlanes.Count - 1;
                    if (slipPlanesCount < 0)
                    {
                        return;
                    }

                    if (model.SlipPlanes[0].Points.Contains(geomPoint) || (slipPlanesCount > 0 && model.SlipPlanes[1].Points.Contains(geomPoint)))
                    {
                        var geometryPointCounter = -1;
                        if ((slipPlanesCount > 0) && (model.SlipPlanes[1].Points.Contains(geomPoint)))
                        {
                            geometryPointCounter = model.SlipPlanes[1].Points.IndexOf(geomPoint);
                            if (property == "X")
                            {
                                geomPoint.X = model.SlipPlanes[1].Points[geometryPointCounter - 1].X;
                            }
                            else if (property == "Z")
                            {
                                geomPoint.Z = model.SlipPlanes[1].Points[geometryPointCounter - 1].Z;
                            }
                        }
                        else
                        {
                            geometryPointCounter = model.SlipPlanes[0].Points.IndexOf(geomPoint);
                            if (property == "X")
                            {
                                geomPoint.X = model.SlipPlanes[0].Points[geometryPointCounter - 1].X;
                            }
                            else if (property == "Z")
                            {
                                geomPoint.Z = model.SlipPlanes[0].Points[geometryPointCounter - 1].Z;
                            }
                        }
                    }
                }
                else if (id == NO_SOIL)
                {
                    // Only an exact SoilLayer2D gets the default material, and the change is
                    // published for that type.
                    if (subject.GetType() == typeof(SoilLayer2D) && model.SoilModel.DefaultStabilitySoilMaterial != null)
                    {
                        ((SoilLayer2D)subject).Soil = model.SoilModel.DefaultStabilitySoilMaterial;
                        DataEventPublisher.Changed(typeof(SoilLayer2D));
                    }
                }
                else if (id == SAME_START_AND_END_POINT)
                {
                    // A coincident geotextile or forbidden line is removed from the model; a point
                    // is passed to HandleDelete as a one-item list.
                    if (subject is Geotextile || subject is ForbiddenLines)
                    {
                        model.Remove((IGeometryObject)subject, true);
                    }
                    else if (subject is GeometryPoint)
                    {
                        var items = new List<IGeometryObject>();
                        items.Add((IGeometryObject)subject);
                        model.HandleDelete(items);
                    }
                }
                else if (id == NOT_ON_SURFACE)
                {
                    // A point gets the surface height at its X. For a nail the head point is
                    // moved, the nail itself is published as changed, and a view refresh follows.
                    if (subject is GeometryPoint)
                    {
                        var intersectionPoint = (GeometryPoint)subject;
                        intersectionPoint.Z = model.GeometryData.GetSurfaceHeight(intersectionPoint.X);
                        DataEventPublisher.Changed(intersectionPoint);
                    }
                    else if (subject is Nail)
                    {
                        var intersectionPoint = ((Nail)subject).NailHeadPoint;
                        intersectionPoint.Z = model.GeometryData.GetSurfaceHeight(intersectionPoint.X);
                        DataEventPublisher.Changed(subject);
                        DataEventPublisher.DoRefreshView(null);
                    }
                }
                else if (id == CANNOT_BE_ZERO)
                {
                    // A nail flagged with zero length gets Length 1; any other subject or property
                    // is ignored.
                    var nail = subject as Nail;
                    if ((nail != null) && (property == "Length"))
                    {
                        nail.Length = 1;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Gives the label for what Repair does with the same ID. NotOnSurface, CannotBeZero and a
        /// coincident subject of another type fall through to the generic 'Repair'. id is
        /// dereferenced through Equals, so a null ID throws here instead of returning a label.
        /// </summary>
        public string GetRepairDescription(object subject, string property, string id)
        {
            if (id.Equals("Outside geometry limits") || id.Equals(LESS_THAN_MIN) || id.Equals(GREATER_THAN_MAX))
            {
                return "Move within geometry bounds";
            }

            if (id.Equals(NOT_INCREASING))
            {
                return "Make X coordinates increasing";
            }

            if (id.Equals(NO_SOIL))
            {
                return "Assign default soil";
            }

            if (id.Equals(SAME_START_AND_END_POINT))
            {
                if (subject is Geotextile)
                {
                    return "Delete geotextile";
                }

                if (subject is ForbiddenLines)
                {
                    return "Delete forbidden line";
                }

                if (subject is GeometryPoint)
                {
                    return "Delete point";
                }
            }

            return "Repair";
        }
    }
}
