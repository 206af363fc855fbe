using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// The yield stress lines of a construction stage and the kind of value interpolated between them.
    /// </summary>
    public class YieldStressField
    {
        public StressValueType InterpolationType { get; set; } = StressValueType.POP;

        public List<YieldStressLine> YieldStressLines { get; } = new List<YieldStressLine>();

        /// <summary>
        /// Adds, for every layer of <paramref name="soilProfile"/> whose soil has a fixed stress, a line along
        /// the top of the layer holding the top (or centre) value just below it, and a line along the bottom
        /// holding the bottom (or centre) value just above it.
        /// </summary>
        public void AddYieldStresses(SoilProfile2D soilProfile, List<FixedSoilStress> soilStresses, YieldStressLinePriority priority)
        {
            if (soilProfile == null || soilStresses == null)
            {
                return;
            }
            foreach (SoilLayer2D layer in soilProfile.Surfaces)
            {
                FixedSoilStress stress = soilStresses.FirstOrDefault(s => s.Soil == layer.Soil);
                if (stress == null || layer.GeometrySurface == null)
                {
                    continue;
                }
                StressValue top = stress.TopBottom ? stress.TopStressValue : stress.CenterStressValue;
                StressValue bottom = stress.TopBottom ? stress.BottomStressValue : stress.CenterStressValue;
                AddLine(layer.GeometrySurface.DetermineTopGeometrySurface(), top, false, true, priority);
                AddLine(layer.GeometrySurface.DetermineBottomGeometrySurface(), bottom, true, false, priority);
            }
        }

        private void AddLine(GeometryPointString boundary, StressValue value, bool above, bool below, YieldStressLinePriority priority)
        {
            if (boundary.CalcPoints.Count < 2)
            {
                return;
            }
            var line = new YieldStressLine { Priority = priority };
            line.CalcPoints.AddRange(boundary.CalcPoints.Select(p => new Point2D(p.X, p.Z)));
            line.SyncPoints();
            foreach (Point2D end in new[] { line.CalcPoints.First(), line.CalcPoints.Last() })
            {
                line.StressPoints.Add(new YieldStressPoint
                {
                    X = end.X,
                    Z = end.Z,
                    AboveLine = above,
                    BelowLine = below,
                    YieldStress = value.YieldStress,
                    MeasuredStress = value.MeasuredStress,
                    POP = value.POP,
                    OCR = value.OCR,
                    Qt = value.Qt
                });
            }
            YieldStressLines.Add(line);
        }
    }
}
