namespace Quarovan.Geotechnics.ConePenetrationTest
{
    /// <summary>
    /// The cone of a cone penetration test: a plain electric cone, or a piezocone that also measures pore pressure.
    /// </summary>
    public enum ConeType
    {
        Electric,
        PiezoCone
    }
}
