namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Enumerates the possible editor modes.
    /// </summary>
    public enum EditorMode
    {
        /// <summary>
        /// No mode; not doing anything.
        /// </summary>
        None,

        /// <summary>
        /// Panning the view while user drags with the mouse.
        /// </summary>
        Panning,

        /// <summary>
        /// Dragging a shape while user drags with the mouse.
        /// </summary>
        Dragging,

        /// <summary>
        /// Resizing a shape while user drags with the mouse.
        /// </summary>
        Resizing,

        /// <summary>
        /// Inserting a shape while user drags with the mouse.
        /// </summary>
        Inserting,

        /// <summary>
        /// Using brusher.
        /// </summary>
        Brushing,

        /// <summary>
        /// Zooming into a rectangular area.
        /// </summary>
        RectangleZoom,

        /// <summary>
        /// Selecting object in a rectangular area.
        /// </summary>
        RectangleSelect,

        /// <summary>
        /// Selecting object in a polygonal area.
        /// </summary>
        PolygonSelect,

        /// <summary>
        /// The tool the spatial editor starts with: clicking selects, dragging a selection moves it.
        /// </summary>
        Normal,

        /// <summary>
        /// Selecting; behaves as Normal.
        /// </summary>
        Select,

        /// <summary>
        /// Dragging with the left mouse button pans the view.
        /// </summary>
        Pan,

        /// <summary>
        /// Dragging a rectangle zooms to it.
        /// </summary>
        ZoomRectangle,

        /// <summary>
        /// Clicks add the points of a shape to insert.
        /// </summary>
        Insert
    }
}
