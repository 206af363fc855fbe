using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Geotechnics.Converter
{
    /// <summary>
    /// Class that converts <see cref="SurfaceLine"/>s and <see cref="SchematizedSurfaceLine"/>s from the old
    /// geometrical type to the new one.
    /// </summary>
    public class OldSurfaceLineToNewConverter
    {
        /// <summary>
        /// Converts the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>
        /// A new <see cref="SurfaceLine2"/> with the specified <paramref name="value"/> converted.
        /// </returns>
        public SurfaceLine2 Convert(SurfaceLine value)
        {
            // Damaged-profile variant: characteristic points must lie on the geometry, and
            // AddCharacteristicPoint is expected to take care of that, so the points are not
            // copied into Geometry first.
            var surfaceLine = CreateDamSurfaceLine(value);
            foreach (var point in value.Points)
            {
                // A point with several types (for example dike toe and ditch edge at one spot) is
                // added once with all its types.
                surfaceLine.AddCharacteristicPoint(point, value.GetPointTypes(point).ToArray());
            }

            return surfaceLine;
        }

        /// <summary>
        /// Converts the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>
        /// A new <see cref="SurfaceLine2"/> with the specified <paramref name="value"/> converted.
        /// </returns>
        public SurfaceLine2 Convert(SchematizedSurfaceLine value)
        {
            // Schematized variant: points need not be on the geometry, so the full point list is
            // copied explicitly before characteristic points are attached.
            var surfaceLine = CreateSchematizedSurfaceLine(value);
            foreach (var point in value.Points)
            {
                surfaceLine.Geometry.Points.Add(point);
            }

            // Entries with no point or of type None carry no location and are skipped; each
            // remaining type is added on its own.
            foreach (var pair in value.CharacteristicPoints.Where(kvp => kvp.Value != null && kvp.Key != CharacteristicPointType.None))
            {
                surfaceLine.AddCharacteristicPoint(pair.Value, new[] { pair.Key });
            }

            return surfaceLine;
        }

        /// <summary>
        /// Converts the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>
        /// A new <see cref="SurfaceLine2"/> with the specified <paramref name="value"/> converted.
        /// </returns>
        public SurfaceLine2 Convert(BaseSurfaceLine value)
        {
            // Known subtypes are dispatched first so each gets its own conversion rules; only
            // other subtypes fall through to the generic path below.
            if (value is SurfaceLine line)
            {
                return Convert(line);
            }

            if (value is SchematizedSurfaceLine schematizedSurfaceLine)
            {
                return Convert(schematizedSurfaceLine);
            }

            var surfaceLine = CreateDamSurfaceLine(value);
            foreach (var point in value.Points)
            {
                // Matching is by reference, not by coordinates, so a characteristic point that
                // equals a profile point in value but is a different object gets no type here.
                IEnumerable<CharacteristicPointType> pointTypes = value.CharacteristicPoints
                                                                       .Where(kvp => ReferenceEquals(kvp.Value, point))
                                                                       .Select(kvp => kvp.Key);

                surfaceLine.AddCharacteristicPoint(point, pointTypes.ToArray());
            }

            return surfaceLine;
        }

        private static SurfaceLine2 CreateDamSurfaceLine(BaseSurfaceLine value)
        {
            return CreateSurfaceLine(value, true);
        }

        private static SurfaceLine2 CreateSchematizedSurfaceLine(BaseSurfaceLine value)
        {
            return CreateSurfaceLine(value, false);
        }

        /// <summary>
        /// Copies the name and location/time data only; points and characteristic points are added
        /// by the callers.
        /// </summary>
        private static SurfaceLine2 CreateSurfaceLine(BaseSurfaceLine value, bool geometryMustContainPoint)
        {
            var surfaceLine = new SurfaceLine2
                              {
                                  Name = value.Name,
                                  CharacteristicPoints =
                                  {
                                      GeometryMustContainPoint = geometryMustContainPoint
                                  },
                                  Geometry = new LocalizedGeometryPointString
                                  {
                                      FromTime = value.FromTime,
                                      UntilTime = value.UntilTime,
                                      IsTimeDependent = value.IsTimeDependent,
                                      LatitudeAngle = value.LatitudeAngle,
                                      Offset = value.Offset,
                                      OriginalXy = value.OriginalXy
                                  }
                              };

            return surfaceLine;
        }
    }
}
