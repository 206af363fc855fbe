namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Where a point lies relative to a PL-line in the XZ plane.
    /// </summary>
    public enum PLLinePointPositionXzType
    {
        Above,
        Below,
        PointOnLine,
        Outside,
    }
}
