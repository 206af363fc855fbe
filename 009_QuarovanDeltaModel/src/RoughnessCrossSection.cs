/*
 * A revetment cross section of roughness segments whose segment list builds new entries through
 * CreateMethod, so each added segment is bound to this section's surface line provider; CopyTo
 * replaces another section's segments with clones of these.
 */
using System;
using System.Linq;
using Quarovan.Geotechnics;

namespace Quarovan.DeltaModel
{
    public class RoughnessCrossSection : RevetmentCrossSection<RoughnessSegment>
    {
        public RoughnessCrossSection(IHasSurfaceLine surfaceLineProvider) : base(surfaceLineProvider)
        {
            Segments.CreateMethod = new Func<RoughnessSegment>(CreateMethod);
        }

        private RoughnessCrossSection()
        {
            Segments.CreateMethod = new Func<RoughnessSegment>(CreateMethod);
        }

        public void CopyTo(RoughnessCrossSection other)
        {
            other.Segments.Clear();
            foreach (var segment in Segments.ToList())
            {
                other.Segments.Add(segment.Clone());
            }
        }

        private RoughnessSegment CreateMethod()
        {
            return new RoughnessSegment(SurfaceLineProvider);
        }
    }
}
