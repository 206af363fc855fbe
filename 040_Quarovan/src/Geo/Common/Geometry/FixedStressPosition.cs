namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Where in a layer a fixed soil stress applies.
    /// </summary>
    public enum FixedStressPosition
    {
        Top,
        Center,
        Bottom
    }
}
