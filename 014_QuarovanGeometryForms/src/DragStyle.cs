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
        FixedBoundaries,
        // Used by the water line drawings of Quarovan.Geotechnics.Forms: Line moves like All,
        // CalculateHorizontal like Horizontal, Internal moves only the inner points, and NoDrag
        // and Not stay in place like None.
        Line,
        CalculateHorizontal,
        Internal,
        NoDrag,
        Not
    }
}
