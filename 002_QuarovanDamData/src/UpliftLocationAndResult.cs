using Quarovan.Geometry;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A point of the surface line (X, Z) with its uplift factor and the aquifer layer (id) where
    /// that factor holds; no factor where the aquifer has no upward water pressure.
    /// </summary>
    public class UpliftLocationAndResult : GeometryPoint
    {
        public double? UpliftFactor { get; set; }

        public string LayerWhereUpliftOccuresId { get; set; }
    }
}
