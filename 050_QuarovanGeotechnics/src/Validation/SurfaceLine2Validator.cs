/*
 * Checks a SurfaceLine2 and yields errors for unordered geometry points, unordered characteristic
 * points, a wrong dike shape and invalid groups of characteristic point types. Validate chains the
 * checks lazily, so none of them runs until the result is enumerated. The two ordering checks
 * attach SurfaceLine2PointsOrderRepairer together with the property name and repair id that its
 * Repair method matches; the other errors carry no repairer. The shared ascending test also snaps
 * near-duplicate points onto their predecessor, so validating can change the line's points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Validation
{
    public class SurfaceLine2Validator
    {
        public IEnumerable<ValidationResult> Validate(SurfaceLine2 surfaceline)
        {
            // Most parts are iterators, so Concat defers the work; enumerating the result twice
            // runs every check, including the point snapping, twice.
            return
                this.ValidateGeometryPointsAreOrdered(surfaceline)
                    .Concat(this.ValidateCharacteristicPointsAreOrdered(surfaceline))
                    .Concat(this.ValidateDikeShape(surfaceline))
                    .Concat(ValidateRequiredCharacteristicPointTypesExist())
                    .Concat(this.ValidateCombinations(surfaceline));
        }
        
        public IEnumerable<ValidationResult> ValidateGeometryPointsAreOrdered(SurfaceLine2 surfaceLine)
        {
            if (!this.ArePointsAscending(surfaceLine))
            {
                // The Geometry member name and RepairGeometryID passed here are exactly what the
                // repairer matches before it sorts the geometry.
                yield return new ValidationResult(ValidationResultType.Error,
                    this.Translate("SurfacePointsNotAscending"),
                    surfaceLine,
                    StaticReflection.GetMemberName(surfaceLine, (SurfaceLine2 sl) => sl.Geometry),
                    SurfaceLine2PointsOrderRepairer.RepairGeometryID, new SurfaceLine2PointsOrderRepairer());
            }
        }

        public IEnumerable<ValidationResult> ValidateCombinations(SurfaceLine2 surfaceLine)
        {
            if (!AreAllCombinationsAsRequired(surfaceLine))
            {
                yield return new ValidationResult(ValidationResultType.Error,
                    this.Translate("NotAllCombinationsOfTypesAreCorrect"),
                    surfaceLine);
            }
        }

        public static bool AreAllCombinationsAsRequired(SurfaceLine2 surfaceLine)
        {
            // Each group must be either absent or complete: the ditch exactly 4 points, inner
            // shoulder 2, outer shoulder 2, traffic loads 2. For example, 3 ditch points or a
            // single traffic load point gives false, and a failing group stops the later groups
            // from being read.
            bool isValidCombination = false;

            var ditchPoints = surfaceLine.GetCharacteristicPointsForDitch().ToArray();
            if (!ditchPoints.Any() || ditchPoints.Count() == 4)
            {
                var innerShoulderPoints = surfaceLine.GetCharacteristicPointsForShoulderInside().ToArray();
                if (!innerShoulderPoints.Any() || innerShoulderPoints.Count() == 2)
                {
                    var outerShoulderPoints = surfaceLine.GetCharacteristicPointsForShoulderOutside().ToArray();

                    if (!outerShoulderPoints.Any() || outerShoulderPoints.Count() == 2)
                    {
                        var trafficLoads = surfaceLine.GetCharacteristicPointsForTrafficLoads().ToArray();

                        if (!trafficLoads.Any() || trafficLoads.Count() == 2)
                        {
                            isValidCombination = true;
                        }
                    }
                }
            }

            return isValidCombination;
        }

        public IEnumerable<ValidationResult> ValidateCharacteristicPointsAreOrdered(SurfaceLine2 surfaceline)
        {
            if (!AreAllCharacteristicPointsXCoordinatesAscending(surfaceline))
            {
                yield return new ValidationResult(ValidationResultType.Error,
                    this.Translate("ChartPointsNotAscending"),
                    surfaceline,
                    StaticReflection.GetMemberName(surfaceline, (SurfaceLine2 sl) => sl.CharacteristicPoints),
                    SurfaceLine2PointsOrderRepairer.RepairCharacteristicPointsID, new SurfaceLine2PointsOrderRepairer());
            }
        }

        public static bool AreAllCharacteristicPointsXCoordinatesAscending(SurfaceLine2 line)
        {
            // The CharacteristicPoint[] is passed as IList<GeometryPoint> through array
            // covariance, so the same tolerance and snapping apply to characteristic points, in
            // the order the line returns them.
            CharacteristicPoint[] characteristicPoints = line.GetCharacteristicPointsRequiringAscendingX().ToArray();
            return AreGeometryPointsXCoordinatesAscending(characteristicPoints);
        }

        public IEnumerable<ValidationResult> ValidateDikeShape(SurfaceLine2 surfaceline)
        {
            if (!AreAllCharacteristicPointsInCorrectShape(surfaceline))
            {
                yield return new ValidationResult(ValidationResultType.Error,
                    this.Translate("ImproperDikeShape"),
                    surfaceline);
            }
        }

        public static bool AreAllCharacteristicPointsInCorrectShape(SurfaceLine2 line)
        {
            // A side is checked only when both its toe and its top are defined, so a line with
            // neither pair passes. The toe Z must be strictly below the top Z, so equal heights
            // fail.
            bool inShape = true;
            if (line.IsDefined(CharacteristicPointType.DikeToeAtRiver) &&
                line.IsDefined(CharacteristicPointType.DikeTopAtRiver))
            {
                inShape = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).Z <
                           line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).Z;
            }

            if (line.IsDefined(CharacteristicPointType.DikeToeAtPolder) &&
                line.IsDefined(CharacteristicPointType.DikeTopAtPolder))
            {
                // The polder result is combined with the river result, so a failure on either side
                // gives false.
                inShape = inShape && line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z <
                           line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z;
            }
            return inShape;
        }

        private static IEnumerable<ValidationResult> ValidateRequiredCharacteristicPointTypesExist()
        {
            return new ValidationResult[0];
        }

        private bool ArePointsAscending(SurfaceLine2 line)
        {
            return AreGeometryPointsXCoordinatesAscending(line.Geometry.Points);
        }

        private static bool AreGeometryPointsXCoordinatesAscending(IList<GeometryPoint> points)
        {
            for (int i = 1; i < points.Count; i++)
            {
                // A point counts as ascending only if its X exceeds the previous X by at least
                // 0.0005. Below that, a pair within 0.001 in both X and Z is snapped together and
                // the scan goes on, while any other pair fails. With a previous point at (10.0,
                // 2.0): X 10.0003 with Z 2.0002 is snapped; X 10.0003 with Z 2.5 returns false; X
                // 9.0 returns false.
                if (points[i].X < points[i - 1].X + 0.0005)
                {
                    if ((Math.Abs(points[i].X - points[i - 1].X) < 0.001)
                        && (Math.Abs(points[i].Z - points[i - 1].Z) < 0.001))
                    {
                        // They are essentially the same point.  Rounding errors /editing precision are the cause of the issue.
                        // So the second point of the pair that violates ascending x gets the exact x and z coords of the one just before it.
                        points[i].X = points[i - 1].X;
                        points[i].Z = points[i - 1].Z;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // An empty or one-point list counts as ascending, since the loop starts at index 1.
            return true;
        }
    }
}
