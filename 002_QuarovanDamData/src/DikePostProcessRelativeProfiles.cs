using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Makes the 1D soil profiles of a dike absolute when the import gave their layer tops
    /// relative to a characteristic point of the surface line (0 at that point, negative below).
    /// </summary>
    public static class DikePostProcessRelativeProfiles
    {
        /// <summary>
        /// Gives every location its own segment with absolute copies of the 1D profiles of its
        /// segment: each layer top (and the bottom) raised by the height of the reference point on
        /// the location's surface line. The copies are named "profile_location" and replace the
        /// relative profiles in the dike; 2D geometries are kept as they are. A location without
        /// surface line or reference point keeps its relative profiles.
        /// </summary>
        public static void CreateAbsoluteProfiles(Dike dike, CharacteristicPointType soilProfileCharacteristicPointReference)
        {
            var relativeProfiles = dike.SoilProfiles.ToList();
            foreach (var location in dike.Locations.Where(l => l.Segment != null))
            {
                var referencePoint = location.SurfaceLine2?.CharacteristicPoints.GetGeometryPoint(soilProfileCharacteristicPointReference);
                if (referencePoint == null)
                {
                    continue;
                }
                var segment = new Segment { Name = location.Segment.Name + "_" + location.Name };
                foreach (var probability in location.Segment.SoilProfileProbabilities)
                {
                    if (probability.SoilProfile == null)
                    {
                        segment.AddSoilGeometry2DProbability(probability.SoilGeometry2DName, probability.Probability, probability.SegmentFailureMechanismType);
                        continue;
                    }
                    var name = probability.SoilProfile.Name + "_" + location.Name;
                    var profile = dike.SoilProfiles.FirstOrDefault(p => p.Name == name);
                    if (profile == null)
                    {
                        profile = (SoilProfile1D) probability.SoilProfile.Clone();
                        profile.Name = name;
                        var bottom = probability.SoilProfile.BottomLevel;
                        foreach (var layer in profile.Layers)
                        {
                            layer.TopLevel += referencePoint.Z;
                        }
                        profile.BottomLevel = bottom + referencePoint.Z;
                        dike.SoilProfiles.Add(profile);
                    }
                    segment.AddSoilProfileProbability(profile, probability.Probability, probability.SegmentFailureMechanismType);
                }
                location.Segment = segment;
            }
            dike.SoilProfiles.RemoveAll(p => relativeProfiles.Contains(p) &&
                                             !dike.Locations.Any(l => l.Segment != null && l.Segment.SoilProfileProbabilities.Any(s => s.SoilProfile == p)));
        }
    }
}
