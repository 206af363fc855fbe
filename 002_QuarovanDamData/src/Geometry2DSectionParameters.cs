using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A section through a 2D soil geometry: the geometry file, the X of the section and the 1D
    /// profile found there.
    /// </summary>
    public class Geometry2DSectionParameters
    {
        public string SoilGeometry2DName { get; set; }

        public double XCoordinateSection { get; set; }

        public SoilProfile1D SoilProfile { get; set; }
    }
}
