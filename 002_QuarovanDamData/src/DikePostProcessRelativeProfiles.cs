using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Soil profiles imported as relative profiles have their levels relative to a characteristic
    /// point of the surface line; this makes them absolute per location.
    /// </summary>
    public static class DikePostProcessRelativeProfiles
    {
        /// <summary>
        /// Each location gets its own copies of its segment's 1D profiles, raised by the level of
        /// the reference point on its surface line (e.g. a layer top at -2 under a dike toe at
        /// 1.5 becomes -0.5). Locations without that point keep their profiles.
        /// </summary>
        public static void CreateAbsoluteProfiles(Dike dike, CharacteristicPointType reference)
        {
            foreach (var location in dike.Locations.Where(l => l.SurfaceLine2 != null && l.Segment != null))
            {
                var point = location.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(reference);
                if (point == null)
                {
                    continue;
                }

                var segment = new Segment { Name = location.Segment.Name };
                foreach (var probability in location.Segment.SoilProfileProbabilities)
                {
                    if (probability.SoilProfile == null)
                    {
                        segment.AddSoilGeometry2DProbability(probability.SoilGeometry2DName, probability.Probability, probability.SegmentFailureMechanismType);
                        continue;
                    }

                    var profile = (SoilProfile1D) probability.SoilProfile.Clone();
                    profile.BottomLevel += point.Z;
                    foreach (var layer in profile.Layers)
                    {
                        layer.TopLevel += point.Z;
                    }

                    dike.SoilProfiles.Add(profile);
                    segment.AddSoilProfileProbability(profile, probability.Probability, probability.SegmentFailureMechanismType);
                }

                location.Segment = segment;
            }
        }
    }
}
