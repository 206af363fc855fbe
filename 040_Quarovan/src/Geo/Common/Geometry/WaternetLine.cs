namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A line below which the pore pressures follow its <see cref="HeadLine"/>.
    /// </summary>
    public class WaternetLine : GeometryPointString
    {
        public HeadLine HeadLine { get; set; }
    }
}
