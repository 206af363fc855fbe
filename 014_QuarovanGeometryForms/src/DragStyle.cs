namespace Quarovan.Geometry.Forms
{
    /// <summary>
    /// Ways a shape may be dragged; None means it cannot be dragged.
    /// </summary>
    public enum DragStyle
    {
        None,
        All,
        Horizontal,
        Vertical,
        FixedBoundaries
    }
}
