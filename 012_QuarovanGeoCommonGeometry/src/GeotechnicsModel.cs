/*
 * Validates a waternet's phreatic line, head lines and waternet lines and returns the errors as
 * ValidationResult objects. Each validation run rebuilds three shared error lists from the
 * waternet's calculation points, with one raw entry per point. The public Validate methods then
 * turn the entries flagged as coinciding points into readable messages. Each point entry is built
 * by finding the point's owning line, checking that X neither decreases nor repeats the previous
 * point, and comparing X with the horizontal range of Geometry. Geometry must be assigned before a
 * waternet with points is validated, because the range check dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    public class GeotechnicsModel : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Starts as a new waternet, so CurrentWaternet is never null; the setter below ignores
        /// null assignments.
        /// </summary>
        private Waternet currentWaternet = new Waternet();
        #endregion

        #region Properties

        /// <summary>
        /// Rebuilt by PopulateErrorList on every validation run: one entry per phreatic line
        /// calculation point, in point order.
        /// </summary>
        [XmlIgnore]
        public List<ValidationResult> PhreaticLineErrorList { get; } = new List<ValidationResult>();

        /// <summary>
        /// Rebuilt on every run with one entry per calculation point of every head line, head line
        /// by head line.
        /// </summary>
        [XmlIgnore]
        public List<ValidationResult> HeadLineErrorList { get; } = new List<ValidationResult>();

        /// <summary>
        /// Rebuilt on every run with one entry per calculation point of every waternet line.
        /// </summary>
        [XmlIgnore]
        public List<ValidationResult> WaternetLineErrorList { get; } = new List<ValidationResult>();

        #endregion

        #region Constructor

        public GeotechnicsModel()
        {
            // The missing phreatic line message in ValidatePhreaticLine includes this name.
            currentWaternet.Name = "Waternet 1";
        }

        #endregion

        #region Public Properties

        #region Public Properties Private

        public GeometryData Geometry { get; set; }
        #endregion

        #endregion

        #region Waternet Properties

        #region CurrentWaternet

        public Waternet CurrentWaternet
        {
            get
            {
                return currentWaternet;
            }
            set
            {
                // Null is dropped rather than stored, so readers of CurrentWaternet can rely on a
                // non-null value.
                if (value != null)
                {
                    currentWaternet = value;
                }
            }
        }

        #endregion

        #endregion

        #region Public Methods

        #region ValidateWaternet

        /// <summary>
        /// With a null waternet, CurrentWaternet is fully checked whatever validationType is. With
        /// a given waternet, only its phreatic line or only its head lines are checked. Any other
        /// validationType then yields an empty array.
        /// </summary>
        [Validate]
        public IValidationResult[] ValidateWaternet(ValidationType validationType, Waternet waternet, ref List<int> phreaticLineInvalidRowIndex,  ref List<int>  headLineInvalidRowindex, ref List<int> headLineInvalidColumnIndex)
        {
            // Null index lists are replaced, so the caller always gets non-null lists back through
            // the ref parameters.
            if (phreaticLineInvalidRowIndex == null)
            {
                phreaticLineInvalidRowIndex = new List<int>();
            }

            if (headLineInvalidRowindex == null)
            {
                headLineInvalidRowindex = new List<int>();
            }

            if (headLineInvalidColumnIndex == null)
            {
                headLineInvalidColumnIndex = new List<int>();
            }

            List<IValidationResult> validationResults = new List<IValidationResult>();
            if (waternet == null)
            {
                // Validate phreatic line and head line for the whole geometry
                ValidationResult[] phreaticLineValidtionResults = ValidatePhreaticLine(CurrentWaternet);
                IValidationResult[] headLineValidationResults = ValidateHeadLine(CurrentWaternet);
                IValidationResult[] waternetLineValidtionResults = Validator.Validate(CurrentWaternet);
                // Results come out in a fixed order: Validator results first, then phreatic line
                // errors, then head line errors.
                validationResults.AddRange(waternetLineValidtionResults);
                validationResults.AddRange(phreaticLineValidtionResults);
                validationResults.AddRange(headLineValidationResults);
            }
            else switch (validationType)
            {
                case ValidationType.PhreaticLine:
                    {
                        var phreaticLineValidtionResults = ValidatePhreaticLine(waternet);
                        ValidationResult[] results = phreaticLineValidtionResults;
                        validationResults.AddRange(results);
                        break;
                    }
                case ValidationType.HeadLine:
                    {
                        var headLineValidationResults = ValidateHeadLine(waternet);
                        ValidationResult[] results = headLineValidationResults;
                        validationResults.AddRange(results);
                        break;
                    }
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// When a phreatic line exists, only coinciding-point errors are reported. A missing
        /// phreatic line is reported only when the waternet has head lines or waternet lines, so an
        /// empty waternet yields no errors.
        /// </summary>
        public ValidationResult[] ValidatePhreaticLine(Waternet waternet)
        {
            var results = new List<ValidationResult>();
            if (waternet.PhreaticLine != null)
            {
                // The error lists are built from the waternet argument.
                PopulateErrorList(waternet);
                // One message is added per invalid property of an entry whose ID contains
                // AtSamePoint, so an entry with two invalid properties gives two identical
                // messages.
                foreach (ValidationResult validationResult in PhreaticLineErrorList)
                {
                    foreach (string invalidProp in validationResult.InvalidProperties)
                    {
                        if (validationResult.ID.Contains("AtSamePoint"))
                        {
                            results.Add(new ValidationResult(ValidationResultType.Error, ((IGeometryObject)validationResult.Subject).Name + " values are similar to the previous points values", validationResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint"));
                        }
                    }
                }
            }
            else
            {
                if (waternet.PhreaticLine == null && (waternet.HeadLineList.Count > 0 || waternet.WaternetLineList.Count > 0))
                {
                    results.Add(new ValidationResult(ValidationResultType.Error, "No phreatic line available in " + waternet.Name + ".", waternet, "PhreaticLine", "Phreatic line missing in current waternet"));
                }
            }

            return results.ToArray();
        }
        /// <summary>
        /// Besides coinciding head line points, each waternet line is checked for a missing
        /// HeadLine reference and for an empty CalcPoints list, and one line can get both errors. A
        /// null waternet returns an empty array.
        /// </summary>
        public ValidationResult[] ValidateHeadLine(Waternet waternet)
        {
            var results = new List<ValidationResult>();
            if (waternet != null)
            {
                foreach (HeadLine headLine in waternet.HeadLineList.ToArray())
                {
                    PopulateErrorList(waternet);
                }

                // HeadLineErrorList is read after the rebuild and holds one entry per calculation
                // point across all head lines.
                foreach (ValidationResult validationResult in HeadLineErrorList)
                {
                    foreach (string invalidProp in validationResult.InvalidProperties)
                    {
                        // Only duplicate head line points get the "similar to previous points"
                        // message.
                        if (validationResult.ID.Contains("AtSamePoint"))
                        {
                            results.Add(new ValidationResult(ValidationResultType.Error, ((IGeometryObject)validationResult.Subject).Name + " values are similar to the previous points values", validationResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint"));
                        }
                    }
                }

                if (waternet.WaternetLineList.Count > 0)
                {
                    // i fixes the line count before the loop, and j walks the lines by index.
                    for (int i = waternet.WaternetLineList.Count, j = 0; j < i; j++)
                    {
                        if (waternet.WaternetLineList[j].HeadLine == null)
                        {
                            results.Add(new ValidationResult(ValidationResultType.Error, waternet.WaternetLineList[j].Name + " is not associated to a head line or phreatic line", waternet.WaternetLineList[j], "WaternetLine", "Associated head line missing in current waternetline"));
                        }

                        if (waternet.WaternetLineList[j].CalcPoints.Count < 1)
                        {
                            results.Add(new ValidationResult(ValidationResultType.Error, waternet.WaternetLineList[j].Name + " does not have any points definings it's geometry", waternet.WaternetLineList[j], "WaternetLine", "Geometry Points missing in current waternetline"));
                        }
                    }
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Waternet line entries become coinciding-point errors here. Unlike the phreatic and head
        /// line checks, AtSamePoint is matched against the invalid property names rather than the
        /// entry ID.
        /// </summary>
        public ValidationResult[] ValidateWaternetLine(Waternet waternet)
        {
            var results = new List<ValidationResult>();
            if (waternet != null)
            {
                for (int i = 0; i < waternet.WaternetLineList.Count; i++)
                {                   
                    PopulateErrorList(waternet);
                }

                foreach (ValidationResult waternetLineErrorList in WaternetLineErrorList)
                {
                    foreach (string invalidProp in waternetLineErrorList.InvalidProperties)
                    {
                        if (invalidProp.Contains("AtSamePoint"))
                        {
                            results.Add(new ValidationResult(ValidationResultType.Error, ((IGeometryObject)waternetLineErrorList.Subject).Name + " values are similar to the previous points values", waternetLineErrorList.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint"));
                        }
                    }
                }
            }

            return results.ToArray();
        }
        #endregion

        #region PopulateErrorList
        /// <summary>
        /// All three lists are cleared first, so entries from an earlier waternet never mix with
        /// the current one. One GetInValidProperties entry is then added per calculation point:
        /// phreatic line first, then each head line, then each waternet line. ToArray snapshots
        /// each collection before it is iterated.
        /// </summary>
        private void PopulateErrorList(Waternet waternet)
        {
            HeadLineErrorList.Clear();
            WaternetLineErrorList.Clear();
            PhreaticLineErrorList.Clear();
            // PhreaticLine
            if (waternet.PhreaticLine != null)
            {
                foreach (var point in waternet.PhreaticLine.CalcPoints.ToArray())
                {
                    PhreaticLineErrorList.Add(GetInValidProperties(waternet, point));
                }
            }

            // HeadLines
            foreach (HeadLine headLine in waternet.HeadLineList.ToArray())
            {
                foreach (var point in headLine.CalcPoints.ToArray())
                {
                    HeadLineErrorList.Add(GetInValidProperties(waternet, point));
                }
            }

            // WaterNet Line
            foreach (WaternetLine waternetLine in waternet.WaternetLineList.ToArray())
            {
                foreach (var point in waternetLine.CalcPoints.ToArray())
                {
                    WaternetLineErrorList.Add(GetInValidProperties(waternet, point));
                }
            }
        }

        #endregion
        #region GetInValidProperties

        /// <summary>
        /// If the runtime type name of the object differs from the checked string, a result is
        /// returned with only Subject set. Only a null object yields null.
        /// </summary>
        private ValidationResult GetInValidProperties(Waternet waternet, object objectToBeValidated)
        {
            var result = new ValidationResult();
            if (objectToBeValidated == null)
            {
                return null;
            }

            if (objectToBeValidated.GetType().ToString() == "Quarovan.Geometry.GeometryPoint")
            {
                var geometryPoint = objectToBeValidated as
                                        GeometryPoint;
                IList<GeometryPoint> points = new List<GeometryPoint>();
                if (waternet != null)
                {
                    bool isFound = false;
                    bool isWaternetLine = false;
                    // The phreatic line is searched first; head lines and then waternet lines are
                    // searched only when it lacks the point. A match in a waternet line overrides
                    // a head line match and marks the point as a waternet line point, which skips
                    // the ordering check below.
                    if (waternet.PhreaticLine != null && waternet.PhreaticLine.Points.Contains(geometryPoint))
                    {
                        points = waternet.PhreaticLine.Points;
                        isFound = true;
                    }
                    else
                    {
                        foreach (var headLine in waternet.HeadLineList)
                        {
                            if (headLine.Points.Contains(geometryPoint))
                            {
                                points = headLine.Points;
                                isFound = true;
                                break;
                            }
                        }

                        foreach (var waternetLine in waternet.WaternetLineList)
                        {
                            if (waternetLine.Points.Contains(geometryPoint))
                            {
                                points = waternetLine.Points;
                                isFound = true;
                                isWaternetLine = true;
                                break;
                            }
                        }
                    }

                    if (isFound)
                    {
                        // Ordering is checked against the previous point of the same Points list,
                        // so the point at index 0 is never checked. Example: previous X 5.0 and
                        // current X 4.0 give NotIncreasing. Previous (5.0, 2.0) and current
                        // (5.00005, 2.00003) differ by less than 0.0001 in both X and Z, which
                        // gives AtSamePoint.
                        int currentObjectLocation = points.IndexOf(geometryPoint);
                        if (!isWaternetLine && currentObjectLocation > 0 && geometryPoint != null)
                        {
                            if (points[currentObjectLocation - 1].X > geometryPoint.X)
                            {
                                result.AddPropertyAndId("X", "NotIncreasing");
                            }
                            else if (System.Math.Abs(points[currentObjectLocation - 1].X - geometryPoint.X) < 0.0001 &&
                                     System.Math.Abs(points[currentObjectLocation - 1].Z - geometryPoint.Z) < 0.0001)
                            {
                                result.AddPropertyAndId("X", "AtSamePoint");
                            }
                        }

                        // The range check runs only when Geometry has surfaces; a point inside the
                        // range yields UnKnown and adds nothing.
                        if (Geometry.Surfaces.Count > 0)
                        {
                            // OutsideGeometryAlone is evaluated again on the next line; both calls
                            // read the same values and return the same answer.
                            if (OutsideGeometryAlone(geometryPoint, "X", true) != "UnKnown")
                            {
                                if (OutsideGeometryAlone(geometryPoint, "X", true) == "LessThanMin")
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
            }

            result.Subject = objectToBeValidated;
            return result;
        }
        #endregion

        #region OutsideGeometryAlone

        /// <summary>
        /// The named property is read by reflection and compared with Geometry's X range when
        /// isMinMaxHorizontal is true, otherwise with its Z range. Example: with MinGeometryPointsX
        /// 0 and MaxGeometryPointsX 100, X = -3 gives LessThanMin, X = 120 gives GreaterThanMax and
        /// X = 50 gives UnKnown. UnKnown is also returned when the object has no such property.
        /// </summary>
        private string OutsideGeometryAlone(object objectTobeValidated, string property, bool isMinMaxHorizontal)
        {
            var propertyInfo = objectTobeValidated.GetType().GetProperty(property);
            if (propertyInfo != null)
            {
                double propertValue = System.Convert.ToDouble(propertyInfo.GetValue(objectTobeValidated, null));
                if (isMinMaxHorizontal)
                {
                    if (propertValue < Geometry.MinGeometryPointsX)
                    {
                        return "LessThanMin";
                    }

                    if (propertValue > Geometry.MaxGeometryPointsX)
                    {
                        return "GreaterThanMax";
                    }
                }
                else
                {
                    if (propertValue < Geometry.MinGeometryPointsZ)
                    {
                        return "LessThanMin";
                    }

                    if (propertValue > Geometry.MaxGeometryPointsZ)
                    {
                        return "GreaterThanMax";
                    }
                }
            }

            return "UnKnown";
        }
        #endregion
        #endregion

        #region Dispose
        public void Dispose()
        {
        }

        #endregion
    }
}
