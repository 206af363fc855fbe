namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The kind of soil geometry a profile probability holds.
    /// </summary>
    public enum SoilGeometryType
    {
        SoilGeometry1D,
        SoilGeometry2D,
    }
}
