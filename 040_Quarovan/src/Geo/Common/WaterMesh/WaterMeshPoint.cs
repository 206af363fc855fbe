/*
 * Mesh node position in X and Z with its total pore pressure.
 */
namespace Quarovan.Geo.Common.WaterMesh
{
    public class WaterMeshPoint
    {
        public double X { get; set; }
        public double Z { get; set; }

        public double TotalPorePressure { get; set; }
    }
}
