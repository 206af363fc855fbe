using System.Linq;

namespace Quarovan.Geotechnics.SurfaceLines
{
    public partial class SurfaceLine2
    {
        /// <summary>
        /// After points were removed from or reordered in <see cref="Geometry"/>: removes the
        /// characteristic points whose geometry point left the line, puts the others in X order
        /// and brings the type look-up in line with them.
        /// </summary>
        public void SynchronizeCharacteristicPointsAfterGeometryCleanup()
        {
            var orphans = CharacteristicPoints.Where(cp => cp.GeometryPoint != null && !Geometry.Points.Contains(cp.GeometryPoint)).ToArray();
            foreach (var characteristicPoint in orphans)
            {
                CharacteristicPoints.Remove(characteristicPoint);
            }
            CharacteristicPoints.Sort();
            CharacteristicPoints.SynchronizeCacheWithAnnotations();
        }
    }
}
