using System;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A surface line that a <see cref="SurfaceLineAdapter"/> cannot adapt.
    /// </summary>
    public class SurfaceLineAdapterException : Exception
    {
        public SurfaceLineAdapterException(string message) : base(message) { }
    }

    /// <summary>
    /// Base of the classes that adapt the dike of a surface line (design): checks that the line
    /// holds a dike the adapters can work on. The given line is never changed; the adapters
    /// return a new one.
    /// </summary>
    public abstract class SurfaceLineAdapter : IDisposable
    {
        protected const double Tolerance = 1e-6;

        protected SurfaceLineAdapter(SurfaceLine2 surfaceLine, Location location)
        {
            if (surfaceLine == null)
            {
                throw new ArgumentNullException(nameof(surfaceLine));
            }
            SurfaceLine = surfaceLine;
            Location = location;
            Validate();
        }

        protected SurfaceLine2 SurfaceLine { get; }

        protected Location Location { get; }

        /// <summary>
        /// The crest, the inner slope and the inner toe must be there, in that order, the dike must
        /// stand above its inner toe, and the line may not rise inwards along the crest or along an
        /// inner shoulder.
        /// </summary>
        private void Validate()
        {
            var points = SurfaceLine.CharacteristicPoints;
            var topAtRiver = points.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var topAtPolder = points.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var toeAtPolder = points.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            if (topAtRiver == null || topAtPolder == null || toeAtPolder == null)
            {
                throw new SurfaceLineAdapterException($"Surface line '{SurfaceLine.Name}' holds no dike (dike top at river and polder, dike toe at polder).");
            }
            var toeAtRiver = points.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            if ((toeAtRiver != null && toeAtRiver.X > topAtRiver.X) || topAtRiver.X > topAtPolder.X || toeAtPolder.X <= topAtPolder.X ||
                toeAtPolder.Z >= topAtPolder.Z)
            {
                throw new SurfaceLineAdapterException($"The dike of surface line '{SurfaceLine.Name}' has no width or height, or its points are out of order.");
            }
            if (topAtPolder.Z > topAtRiver.Z + Tolerance)
            {
                throw new SurfaceLineAdapterException($"The dike top of surface line '{SurfaceLine.Name}' rises inwards.");
            }
            var shoulderBase = points.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
            var shoulderTop = points.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
            if (shoulderBase != null && shoulderTop != null && shoulderTop.Z > shoulderBase.Z + Tolerance)
            {
                throw new SurfaceLineAdapterException($"The inner shoulder of surface line '{SurfaceLine.Name}' rises inwards.");
            }
        }

        /// <summary>
        /// The adapter owns no line (it reads the given one and returns new ones), so there is
        /// nothing to release; callers may scope it with using.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
