using System;
using Quarovan.Geometry;
using Quarovan.Stability;

namespace Quarovan.MStab
{
    /// <summary>
    /// A stability project: the stability model it holds, which it disposes with itself.
    /// </summary>
    public class MStabProject : IDisposable
    {
        public StabilityModel Stability { get; set; }

        /// <summary>The geometry of the stability model.</summary>
        public GeometryData Geometry => Stability?.Geometry;

        public void Dispose()
        {
            Stability?.Dispose();
            Stability = null;
        }
    }
}
