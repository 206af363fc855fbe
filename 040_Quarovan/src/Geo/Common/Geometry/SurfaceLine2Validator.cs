using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Checks the characteristic points of a <see cref="SurfaceLine2"/>: from the river side to the polder side
    /// their x must not decrease, and the dike tops must lie above the dike toes and a ditch bottom not above
    /// its sides. Points that are not set are skipped.
    /// </summary>
    public class SurfaceLine2Validator
    {
        private static readonly CharacteristicPointType[] riverToPolder =
        {
            CharacteristicPointType.SurfaceLevelOutside,
            CharacteristicPointType.DikeToeAtRiver,
            CharacteristicPointType.DikeTopAtRiver,
            CharacteristicPointType.DikeTopAtPolder,
            CharacteristicPointType.DikeToeAtPolder,
            CharacteristicPointType.DitchDikeSide,
            CharacteristicPointType.BottomDitchDikeSide,
            CharacteristicPointType.BottomDitchPolderSide,
            CharacteristicPointType.DitchPolderSide,
            CharacteristicPointType.SurfaceLevelInside
        };

        /// <summary>
        /// Checks the surface line and its characteristic points.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(SurfaceLine2 surfaceLine)
        {
            var results = new List<ValidationResult>();
            if (surfaceLine.Geometry.CalcPoints.Count < 2 && surfaceLine.Geometry.Points.Count < 2)
            {
                results.Add(new ValidationResult(ValidationResultType.Error, TranslateHelper.Translate(this, "SurfaceLineNotEnoughPoints"), surfaceLine));
            }
            if (!AreAllCharacteristicPointsXCoordinatesAscending(surfaceLine, out int index))
            {
                results.Add(new ValidationResult(ValidationResultType.Error,
                    TranslateHelper.Translate(this, "CharacteristicPointsNotAscending") + " (" + riverToPolder[index] + ")", surfaceLine));
            }
            if (!AreAllCharacteristicPointsInCorrectShape(surfaceLine))
            {
                results.Add(new ValidationResult(ValidationResultType.Error, TranslateHelper.Translate(this, "CharacteristicPointsNotInCorrectShape"), surfaceLine));
            }
            return results;
        }

        /// <summary>
        /// True when the x of the set characteristic points does not decrease from river to polder; otherwise
        /// <paramref name="index"/> gives the position (in river to polder order) of the first point left of its predecessor.
        /// </summary>
        public static bool AreAllCharacteristicPointsXCoordinatesAscending(SurfaceLine2 surfaceLine, out int index)
        {
            index = -1;
            GeometryPoint previous = null;
            for (int i = 0; i < riverToPolder.Length; i++)
            {
                GeometryPoint point = Get(surfaceLine, riverToPolder[i]);
                if (point == null)
                {
                    continue;
                }
                if (previous != null && point.X < previous.X - GeometryPoint.Precision)
                {
                    index = i;
                    return false;
                }
                previous = point;
            }
            return true;
        }

        /// <summary>
        /// True when each dike top lies above its toe and each ditch bottom not above its side.
        /// </summary>
        public static bool AreAllCharacteristicPointsInCorrectShape(SurfaceLine2 surfaceLine)
        {
            return IsHigher(surfaceLine, CharacteristicPointType.DikeTopAtRiver, CharacteristicPointType.DikeToeAtRiver) &&
                   IsHigher(surfaceLine, CharacteristicPointType.DikeTopAtPolder, CharacteristicPointType.DikeToeAtPolder) &&
                   !IsHigher(surfaceLine, CharacteristicPointType.BottomDitchDikeSide, CharacteristicPointType.DitchDikeSide) &&
                   !IsHigher(surfaceLine, CharacteristicPointType.BottomDitchPolderSide, CharacteristicPointType.DitchPolderSide);
        }

        private static bool IsHigher(SurfaceLine2 surfaceLine, CharacteristicPointType upper, CharacteristicPointType lower)
        {
            GeometryPoint upperPoint = Get(surfaceLine, upper);
            GeometryPoint lowerPoint = Get(surfaceLine, lower);
            if (upperPoint == null || lowerPoint == null)
            {
                // Nothing to compare: the shape is not wrong.
                return upper == CharacteristicPointType.DikeTopAtRiver || upper == CharacteristicPointType.DikeTopAtPolder;
            }
            return upperPoint.Z > lowerPoint.Z;
        }

        private static GeometryPoint Get(SurfaceLine2 surfaceLine, CharacteristicPointType type)
        {
            GeometryPoint point = surfaceLine.CharacteristicPoints.GetGeometryPoint(type);
            return point == null || double.IsNaN(point.X) ? null : point;
        }
    }
}
