using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Ground surface in the X-Z plane, its points listed in increasing X. Characteristic points
    /// are the points whose Type is set; a ditch is given by its four ditch points.
    /// </summary>
    public class PipingSurfaceLine
    {
        private List<PipingPoint> points = new List<PipingPoint>();

        public string Name { get; set; }

        public List<PipingPoint> Points
        {
            get { return points; }
            set { points = value; }
        }

        public PipingPoint DitchDikeSide
        {
            get { return GetCharacteristicPoint(PipingCharacteristicPointType.DitchDikeSide); }
        }

        public PipingPoint BottomDitchDikeSide
        {
            get { return GetCharacteristicPoint(PipingCharacteristicPointType.BottomDitchDikeSide); }
        }

        public PipingPoint BottomDitchPolderSide
        {
            get { return GetCharacteristicPoint(PipingCharacteristicPointType.BottomDitchPolderSide); }
        }

        public PipingPoint DitchPolderSide
        {
            get { return GetCharacteristicPoint(PipingCharacteristicPointType.DitchPolderSide); }
        }

        /// <summary>
        /// The shoulder base inside when there is one, because the inner slope then ends there;
        /// otherwise the dike toe at the polder. Null when neither is set.
        /// </summary>
        public PipingPoint GetDikeToeInward()
        {
            return GetCharacteristicPoint(PipingCharacteristicPointType.ShoulderBaseInside) ??
                   GetCharacteristicPoint(PipingCharacteristicPointType.DikeToeAtPolder);
        }

        /// <summary>
        /// True when all four ditch points are set.
        /// </summary>
        public bool HasDitch()
        {
            return DitchDikeSide != null && BottomDitchDikeSide != null &&
                   BottomDitchPolderSide != null && DitchPolderSide != null;
        }

        /// <summary>
        /// Linear interpolation between the points around x; on a vertical step the first point
        /// counts. Outside the line, NaN. Example: (0, 1) and (4, 3) give 2 at x = 2.
        /// </summary>
        public double GetZatX(double x)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                PipingPoint left = points[i];
                PipingPoint right = points[i + 1];
                if (x >= left.X && x <= right.X)
                {
                    return right.X - left.X < 1e-12
                               ? left.Z
                               : left.Z + (x - left.X) / (right.X - left.X) * (right.Z - left.Z);
                }
            }

            return points.Count == 1 && Math.Abs(points[0].X - x) < 1e-12 ? points[0].Z : double.NaN;
        }

        /// <summary>
        /// The crossings of the line segment from begin to end with the segments of this line,
        /// in the order of the surface line, in the X-Z plane. Parallel segments give none.
        /// </summary>
        public IList<PipingPoint> IntersectionPointsXzWithLineXz(PipingPoint begin, PipingPoint end)
        {
            var result = new List<PipingPoint>();
            double dx = end.X - begin.X;
            double dz = end.Z - begin.Z;
            for (int i = 0; i < points.Count - 1; i++)
            {
                PipingPoint a = points[i];
                PipingPoint b = points[i + 1];
                double ex = b.X - a.X;
                double ez = b.Z - a.Z;
                double denominator = dx * ez - dz * ex;
                if (Math.Abs(denominator) < 1e-12)
                {
                    continue;
                }

                // Fractions along the given line (t) and along this segment (u), both within [0, 1].
                double t = ((a.X - begin.X) * ez - (a.Z - begin.Z) * ex) / denominator;
                double u = ((a.X - begin.X) * dz - (a.Z - begin.Z) * dx) / denominator;
                if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
                {
                    var crossing = new PipingPoint(a.X + u * ex, 0.0, a.Z + u * ez);
                    // A crossing exactly on a shared vertex is found by both segments; keep one.
                    if (!result.Any(p => Math.Abs(p.X - crossing.X) < 1e-9 && Math.Abs(p.Z - crossing.Z) < 1e-9))
                    {
                        result.Add(crossing);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Throws a <see cref="PipingSurfaceLineException"/> when X decreases anywhere along the
        /// line, or when a ditch is only partly given or its points are not in the order dike
        /// side, bottom dike side, bottom polder side, polder side.
        /// </summary>
        public void Validate()
        {
            for (int i = 1; i < points.Count; i++)
            {
                if (points[i].X < points[i - 1].X)
                {
                    throw new PipingSurfaceLineException(TranslateHelper.Translate(this, "SurfaceLineNotAscending"));
                }
            }

            var ditchPoints = new[] { DitchDikeSide, BottomDitchDikeSide, BottomDitchPolderSide, DitchPolderSide };
            if (ditchPoints.Any(p => p != null) &&
                (!HasDitch() || DitchDikeSide.X > BottomDitchDikeSide.X ||
                 BottomDitchDikeSide.X > BottomDitchPolderSide.X || BottomDitchPolderSide.X > DitchPolderSide.X))
            {
                throw new PipingSurfaceLineException(TranslateHelper.Translate(this, "DitchNotCorrectlyDefined"));
            }
        }

        private PipingPoint GetCharacteristicPoint(PipingCharacteristicPointType type)
        {
            return points.FirstOrDefault(p => p.Type == type);
        }
    }
}
