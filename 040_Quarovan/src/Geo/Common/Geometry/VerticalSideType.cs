namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Side of a vertical line.
    /// </summary>
    public enum VerticalSideType
    {
        Below,
        Above
    }
}
