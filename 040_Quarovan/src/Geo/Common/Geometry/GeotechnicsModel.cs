/*
 * Holds a geometry and one current waternet, and validates that waternet's phreatic line, head
 * lines and waternet lines. ValidateWaternet runs the three line validators and the
 * attribute-driven Validator on CurrentWaternet, and concatenates their results. Each line
 * validator calls PopulateErrorList, which rebuilds the three public per-point error lists by
 * running GetInValidProperties on every point. Each validator then turns only the AtSamePoint
 * entries into messages. Point checks compare a point with its predecessor on the same line and,
 * when the geometry has surfaces, with the geometry's X bounds read through reflection. The checks
 * read Geometry.Left, Right, Surfaces and the X bounds, so Geometry must be assigned before
 * validating a waternet that has points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;
using ValidationResult = Quarovan.Geo.Common.Standard.ValidationResult;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// The Geotechnics model. Contains all the information
    /// </summary>
    public class GeotechnicsModel : IDisposable
    {
        #region Members
        /// <summary>
        /// The error list for the phreatic line validations.
        /// </summary>
        [XmlIgnore]
        public List<ValidationResult> PhreaticLineErrorList { get; } = new List<ValidationResult>();

        /// <summary>
        /// The error list for head lines in waternet tab.
        /// </summary>
        [XmlIgnore]
        public List<ValidationResult> HeadLineErrorList { get; } = new List<ValidationResult>();

        /// <summary>
        /// The error list for the waternet lines in waternet tab.
        /// </summary>
        [XmlIgnore]
        public List<ValidationResult> WaternetLineErrorList { get; } = new List<ValidationResult>();


        /// <summary>
        /// The current waternet
        /// </summary>

        public Waternet CurrentWaternet { get; set; } = new Waternet();
        #endregion
        #region Properties

        /// <summary>
        /// The geometry
        /// </summary>
        public GeometryData Geometry { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public GeotechnicsModel()
        {
            // The default waternet gets a name here because ValidatePhreaticLine puts Name into
            // its missing-line message, giving "No phreatic line available in Waternet 1.".
            CurrentWaternet.Name = "Waternet 1";
        }

        #endregion

        #region Methods
        /// <summary>
        /// Cleanup!
        /// </summary>
        public void Dispose()
        {}

        /// <summary>
        /// Validates the waternet.
        /// </summary>
        /// <returns>The validation result array for waternet</returns>
        [Validate()]
        public IValidationResult[] ValidateWaternet()
        { 
            // With CurrentWaternet null, no validator runs and an empty array is returned rather
            // than an error.
            var errorList = new List<IValidationResult>();
            if (CurrentWaternet != null)
            {
                // Each of these three calls repopulates all three shared error lists through
                // PopulateErrorList, so after the last call the lists reflect CurrentWaternet as
                // it is at this moment.
                var phreaticArray = ValidatePhreaticLine(CurrentWaternet);
                var headlinesArray = ValidateHeadLines(CurrentWaternet);
                var waternetLinesArray = ValidateWaternetLines(CurrentWaternet);
                var result = Validator.Validate(CurrentWaternet);
                // The Validator results come first in the returned array, followed by the phreatic
                // line, head line and waternet line results in that order.
                errorList.AddRange(result);
                errorList.AddRange(phreaticArray);
                errorList.AddRange(headlinesArray);
                errorList.AddRange(waternetLinesArray);
            }
            return errorList.ToArray();
        }

        /// <summary>
        /// Validate the given phreatic line in the waternet tab for duplicates
        /// </summary>
        /// <param name="waternet">The waternet</param>
        /// <returns>Phreatic line validation results list</returns>
        public ValidationResult[] ValidatePhreaticLine(Waternet waternet)
        {
            var errorList = new List<ValidationResult>();
            // Precondition: waternet is non-null. ValidateWaternet guarantees this by checking
            // CurrentWaternet first.
            if (waternet.PhreaticLine != null)
            {
                // The structural checks (at least two points, and a span over the whole geometry)
                // are added before the per-point duplicate messages.
                ValidatePhreaticLinePoints(waternet.PhreaticLine.Points, errorList);
                //Populate PhreaticLineErrorList for per point validation on phreatic line
                PopulateErrorList(waternet);
                // PhreaticLineErrorList holds one result per phreatic point in point order, so the
                // messages come out in the order the points lie on the line.
                foreach (ValidationResult errorResult in PhreaticLineErrorList)
                {
                    foreach (string invalidProperty in errorResult.InvalidProperties)
                    {
                        // Only results whose ID contains AtSamePoint become messages here.
                        // NotIncreasing, LessThanMin and GreaterThanMax entries stay in the public
                        // list without a message. The message is added once for each invalid
                        // property of a matching result.
                        if (errorResult.ID.Contains("AtSamePoint"))
                        {
                            var msg = "Error in phreatic line: point " + errorResult.Subject + " is similar to one of the previous points";
                            // Subject is the offending GeometryPoint, so its text appears in the
                            // message and the new result refers to that same object.
                            errorList.Add(new ValidationResult(ValidationResultType.Error, msg, errorResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint"));
                        }
                    }
                }
            }
            else
            {
                //Give error when phreatic line is not available
                errorList.Add(new ValidationResult(ValidationResultType.Error, "No phreatic line available in " + waternet.Name + ".", waternet, "PhreaticLine", "Phreatic line missing in current waternet"));
            }

            return errorList.ToArray();
        }

        private void ValidatePhreaticLinePoints(IList<GeometryPoint> points, List<ValidationResult> validationResultList)
        {
            // A null list, an empty list and a single point all give the same translated error and
            // return here, so the left/right check below never indexes a list with fewer than two
            // points.
            if (points == null || points.Count < 2)
            {
                validationResultList.Add(new ValidationResult(ValidationResultType.Error,
                    TranslateHelper.Translate(this, "PhreaticLineLessThanTwoPoints"),
                    this,
                    this.GetMemberName(sl => sl.CurrentWaternet), ""));
                return;
            }

            // The line must span the geometry: ComputeDoubles.IsLessThan with tolerance 0.001 is
            // applied to Geometry.Left against the first X, and to the last X against
            // Geometry.Right; either hit adds one error. Example: with Left 0 and Right 50, a line
            // from X 2 to X 50 is flagged on its left side.
            if (ComputeDoubles.IsLessThan(Geometry.Left, points[0].X, 0.001) ||
                ComputeDoubles.IsLessThan(points[points.Count - 1].X, Geometry.Right, 0.001))
            {
                validationResultList.Add(new ValidationResult(ValidationResultType.Error,
                    TranslateHelper.Translate(this, "PhreaticLineNotRunningFromLeftToRight"),
                    this,
                    this.GetMemberName(sl => sl.CurrentWaternet), ""));
            }
        }

        /// <summary>
        /// Validate the given head lines in the waternet tab for duplicates
        /// </summary>
        /// <param name="waternet">The waternet</param>
        /// <returns>Head lines validation results list</returns>
        public ValidationResult[] ValidateHeadLines(Waternet waternet)
        {
            var errorList = new List<ValidationResult>();
            // Unlike ValidatePhreaticLine, a null waternet here simply yields an empty array.
            if (waternet != null)
            {
                //Populate HeadLineErrorList for per point validation on head lines
                PopulateErrorList(waternet);
                foreach (ValidationResult generalResult in HeadLineErrorList)
                {
                    foreach (string invalidProperty in generalResult.InvalidProperties)
                    {
                        // Same rule as for the phreatic line: the result ID decides, and one
                        // message is added per invalid property of a matching result.
                        if (generalResult.ID.Contains("AtSamePoint"))
                        {
                            var msg = "Error in head line list: point " + generalResult.Subject + " is similar to one of the previous points";
                            errorList.Add(new ValidationResult(ValidationResultType.Error, msg, generalResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint"));
                        }
                    }
                }
                // Besides point duplicates, each waternet line is checked for a missing HeadLine
                // and for an empty list. The two checks are independent, so one line can produce
                // two errors.
                if (waternet.WaternetLineList.Count > 0)
                {
                    int numberOfLines = waternet.WaternetLineList.Count;
                    for (int i = 0; i < numberOfLines; i++)
                    {
                        if (waternet.WaternetLineList[i].HeadLine == null)
                        {
                            errorList.Add(new ValidationResult(ValidationResultType.Error, waternet.WaternetLineList[i].Name + " is not associated to a head line or phreatic line", waternet.WaternetLineList[i], "WaternetLine", "Associated head line missing in current waternetline"));
                        }

                        // The count tested is CalcPoints, not Points.
                        if (waternet.WaternetLineList[i].CalcPoints.Count < 1)
                        {
                            errorList.Add(new ValidationResult(ValidationResultType.Error, waternet.WaternetLineList[i].Name + " does not have any points definings it's geometry", waternet.WaternetLineList[i], "WaternetLine", "Geometry Points missing in current waternetline"));
                        }
                    }
                }
            }

            return errorList.ToArray();
        }

        /// <summary>
        /// Validate the given waternet lines in the waternet tab for duplicates
        /// </summary>
        /// <param name="waternet">The waternet</param>
        /// <returns>Waternet Lines validation results list</returns>
        public ValidationResult[] ValidateWaternetLines(Waternet waternet)
        {
            var errorList = new List<ValidationResult>();
            if (waternet != null)
            {
                //Populate WaternetLineErrorList for per point validation on waternet lines
                PopulateErrorList(waternet);
                // GetInValidProperties skips the predecessor comparison for a point it finds in a
                // waternet line, so such a point (when not on the phreatic line) never carries
                // AtSamePoint. Only range entries can appear for it.
                foreach (ValidationResult errorResult in WaternetLineErrorList)
                {
                    foreach (string invalidProperty in errorResult.InvalidProperties)
                    {
                        // Here the property text is tested, not the result ID as in the other two
                        // validators.
                        if (invalidProperty.Contains("AtSamePoint"))
                        {
                            var msg = "Error in waternet line list: point " + errorResult.Subject + " is similar to one of the previous points";
                            errorList.Add(new ValidationResult(ValidationResultType.Error, msg, errorResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint"));
                        }
                    }
                }
            }

            return errorList.ToArray();
        }

        /// <summary>
        /// All three lists are cleared first, so they only ever reflect the given waternet at the
        /// time of the last call.
        /// </summary>
        private void PopulateErrorList(Waternet waternet)
        {
            HeadLineErrorList.Clear();
            WaternetLineErrorList.Clear();
            PhreaticLineErrorList.Clear();
            // Without a phreatic line, PhreaticLineErrorList stays empty while head lines and
            // waternet lines are still processed.
            if (waternet.PhreaticLine != null)
            {
                foreach (GeometryPoint geometryPoint in waternet.PhreaticLine.Points)
                {
                    PhreaticLineErrorList.Add(GetInValidProperties(waternet, geometryPoint));
                }
            }

            // One result is added per point, including points that pass every check, so each
            // list's length equals the total point count of its lines.
            foreach (HeadLine headLineX in waternet.HeadLineList.ToArray())
            {
                foreach (GeometryPoint geometryPointHeadLines in headLineX.Points)
                {
                    HeadLineErrorList.Add(GetInValidProperties(waternet, geometryPointHeadLines));
                }
            }
            foreach (WaternetLine waternetLineX in waternet.WaternetLineList.ToArray())
            {
                foreach (GeometryPoint geometryPointWaternetLines in waternetLineX.Points)
                {
                    WaternetLineErrorList.Add(GetInValidProperties(waternet, geometryPointWaternetLines));
                }
            }
        }

        /// <summary>
        /// Gets the result which contains all the invalid properties with their inner exception.
        /// </summary>
        /// <param name="waternet">The waternet.</param>
        /// <param name="objectToBeValidated">The object to be validated.</param>
        /// <returns>The validation result for the given object</returns>
        private ValidationResult GetInValidProperties(Waternet waternet, object objectToBeValidated)
        {
            var result = new ValidationResult();
            // A null point yields a null entry instead of a result.
            if (objectToBeValidated == null) return null;
            // This compares the exact runtime type name, so a GeometryPoint subclass such as
            // PreConsolidationStress skips this branch. It gets a result with no invalid
            // properties, only its Subject set.
            if (objectToBeValidated.GetType().ToString() == "Quarovan.Geo.Common.Geometry.GeometryPoint")
            {
                GeometryPoint currentPoint = objectToBeValidated as GeometryPoint;
                // recheckPoints becomes the points list of whichever line contains currentPoint.
                // The phreatic line is searched first, and head lines and waternet lines only when
                // the phreatic line lacks the point.
                IList<GeometryPoint> recheckPoints = new List<GeometryPoint>();
                if (waternet != null)
                {
                    var isAvailablePointsListFound = false;
                    bool isWaternetLine = false;
                    //In phreatic line points
                    if (waternet.PhreaticLine != null && waternet.PhreaticLine.Points.Contains(currentPoint))
                    {
                        recheckPoints = waternet.PhreaticLine.Points;
                        isAvailablePointsListFound = true;
                    }
                    else //check in head lines
                    {
                        // The waternet line loop below runs even after a head line match. If the
                        // point is in both, the waternet line's list replaces the head line's and
                        // the point is treated as a waternet line point.
                        foreach (HeadLine availableHeadLineX in waternet.HeadLineList)
                        {
                            if (availableHeadLineX.Points.Contains(currentPoint))
                            {
                                recheckPoints = availableHeadLineX.Points;
                                isAvailablePointsListFound = true;
                                break;
                            }
                        }
                        //Check in waternet lines
                        foreach (WaternetLine availableWaternetLineX in waternet.WaternetLineList)
                        {
                            if (availableWaternetLineX.Points.Contains(currentPoint))
                            {
                                recheckPoints = availableWaternetLineX.Points;
                                isAvailablePointsListFound = true;
                                isWaternetLine = true;
                                break;
                            }
                        }
                    }
                    // Check for same point at identified points list
                    if (isAvailablePointsListFound == true)
                    {
                        // IndexOf gives the first occurrence of the point. Index 0 has no
                        // predecessor, so the first point of a line skips the comparison.
                        int currentObjectIndex = recheckPoints.IndexOf(currentPoint);
                        // Ordering and duplicate checks apply only to points resolved to the
                        // phreatic line or a head line.
                        if (isWaternetLine == false && currentObjectIndex > 0 && currentPoint != null)
                        {
                            // Example: a predecessor at X 5.0 and a current point at X 4.0 gives
                            // NotIncreasing. The duplicate test is reached only when X does not
                            // decrease.
                            if (recheckPoints[currentObjectIndex - 1].X > currentPoint.X)
                            {
                                result.AddPropertyAndId("X", "NotIncreasing");
                            }
                            else if (Math.Abs(recheckPoints[currentObjectIndex - 1].X - currentPoint.X) < 0.0001
                                && Math.Abs(recheckPoints[currentObjectIndex - 1].Z - currentPoint.Z) < 0.0001)
                                
                            {
                                // Example: a predecessor at (10.0, 2.0) and a current point at
                                // (10.00005, 2.00003) differ by less than 0.0001 in both X and Z,
                                // so the point is marked AtSamePoint. A Z difference of 0.001
                                // would not be.
                                result.AddPropertyAndId("X", "AtSamePoint");
                            }
                        }
                        //When X coordinate is out of geometry range
                        if (Geometry.Surfaces.Count > 0 && OutsideGeometryAlone(currentPoint, "X", true) != "UnKnown")
                        {
                            // The range check runs only when the geometry has surfaces.
                            // OutsideGeometryAlone is evaluated again here, and any result other
                            // than UnKnown and LessThanMin is recorded as GreaterThanMax.
                            if (OutsideGeometryAlone(currentPoint, "X", true) == "LessThanMin")
                            {
                                result.AddPropertyAndId("X", "LessThanMin");
                            }
                            else
                            {
                                result.AddPropertyAndId("X", "GreaterThanMax");
                            }
                        }
                    }
                }
            }
            result.Subject = objectToBeValidated;
            return result;
        }

        /// <summary>
        /// Check for the validation if the phreatic line point X or Z coordinates is out of the range of geometry
        /// This validation is a general validation and not between 2 points
        /// </summary>
        /// <param name="objectTobeValidated">The object tobe validated.</param>
        /// <param name="property">The property.</param>
        /// <param name="isMinMaxHorizontal">if set to <c>true</c> [is minmax horizontal].</param>
        /// <returns></returns>
        private string OutsideGeometryAlone(object objectTobeValidated, string property, bool isMinMaxHorizontal)
        {
            // The coordinate is read through reflection by property name. An object without such a
            // property gets UnKnown.
            PropertyInfo propInfo = objectTobeValidated.GetType().GetProperty(property);

            if (propInfo != null)
            {
                double value = Convert.ToDouble(propInfo.GetValue(objectTobeValidated, null));

                // true compares against the geometry's X bounds and false against its Z bounds;
                // GetInValidProperties only passes true. Example: with MinGeometryPointsX 0 and
                // MaxGeometryPointsX 100, X -5 gives LessThanMin, X 120 gives GreaterThanMax, and
                // X 0 or 100 counts as inside because the comparisons are strict.
                if (isMinMaxHorizontal)
                {
                    if (value < this.Geometry.MinGeometryPointsX)
                    {
                        return "LessThanMin";
                    }
                    if (value > this.Geometry.MaxGeometryPointsX)
                    {
                        return "GreaterThanMax";
                    }
                }
                else if (isMinMaxHorizontal == false)
                {
                    if (value < this.Geometry.MinGeometryPointsZ)
                    {
                        return "LessThanMin";
                    }
                    if (value > this.Geometry.MaxGeometryPointsZ)
                    {
                        return "GreaterThanMax";
                    }
                }
            }
            // UnKnown means the value lies within the bounds, or the property could not be found.
            return "UnKnown";
        }
        #endregion
    }
}
