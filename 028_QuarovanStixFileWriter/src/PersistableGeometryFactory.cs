using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Creates the one geometry of the stage: a layer for each soil surface of the profile, its
    /// points being the head points of the outer loop's curves. Fills surfaceDictionary with the
    /// layer id of each surface, which the soil layer, load and state factories look up.
    /// </summary>
    internal class PersistableGeometryFactory
    {
        private const double tolerance = 1e-6;

        public IEnumerable<PersistableGeometry> Create(SoilProfile soilProfile, IdFactory idFactory, Dictionary<Surface, string> surfaceDictionary)
        {
            if (soilProfile == null) throw new ArgumentNullException(nameof(soilProfile));
            if (idFactory == null) throw new ArgumentNullException(nameof(idFactory));
            if (surfaceDictionary == null) throw new ArgumentNullException(nameof(surfaceDictionary));

            var geometry = new PersistableGeometry
            {
                Id = idFactory.Create(),
                Layers = soilProfile.SoilSurfaces.Select(s => CreateLayer(s, idFactory, surfaceDictionary)).ToList()
            };
            return new[] { geometry };
        }

        private static PersistableLayer CreateLayer(SoilProfileSurface soilSurface, IdFactory idFactory, Dictionary<Surface, string> surfaceDictionary)
        {
            List<Point2D> points = ValidatedLoopPoints(soilSurface.Surface.OuterLoop);
            var layer = new PersistableLayer
            {
                Id = idFactory.Create(),
                Label = soilSurface.Name,
                Points = points.Select(p => new PersistablePoint(p.X, p.Z)).ToList()
            };
            surfaceDictionary.Add(soilSurface.Surface, layer.Id);
            return layer;
        }

        /// <summary>
        /// A loop must hold at least 3 curves of non-zero length, be closed (the last curve ends
        /// where the first begins) and enclose an area.
        /// </summary>
        private static List<Point2D> ValidatedLoopPoints(Loop loop)
        {
            List<Curve> curves = loop.Curves.ToList();
            if (curves.Count < 3)
            {
                throw new StixWriterException(StixWriterErrorStrings.LessThanThreePointsOnLoopErrorString, "loop");
            }

            Curve zeroLengthCurve = curves.FirstOrDefault(c => AreEqual(c.HeadPoint, c.EndPoint));
            if (zeroLengthCurve != null)
            {
                throw new StixWriterException(string.Format(StixWriterErrorStrings.NoneUniquePointsOnLoopErrorString,
                    ToText(zeroLengthCurve.HeadPoint)), "loop");
            }

            if (!AreEqual(curves[0].HeadPoint, curves[curves.Count - 1].EndPoint))
            {
                throw new StixWriterException(string.Format(StixWriterErrorStrings.NoClosedLoopErrorString,
                    ToText(curves[0].HeadPoint), ToText(curves[curves.Count - 1].EndPoint)), "loop");
            }

            List<Point2D> points = curves.Select(c => c.HeadPoint).ToList();
            // Twice the area by the shoelace formula.
            double doubleArea = points.Select((p, i) => p.X * points[(i + 1) % points.Count].Z - points[(i + 1) % points.Count].X * p.Z).Sum();
            if (Math.Abs(doubleArea) < tolerance)
            {
                throw new StixWriterException(StixWriterErrorStrings.HasNoAreaErrorString, "loop");
            }

            return points;
        }

        private static bool AreEqual(Point2D a, Point2D b)
        {
            return Math.Abs(a.X - b.X) < tolerance && Math.Abs(a.Z - b.Z) < tolerance;
        }

        private static string ToText(Point2D point)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", point.X, point.Z);
        }
    }
}
