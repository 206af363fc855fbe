namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Shape action type
    /// </summary>
    public enum ShapeAction
    {
        /// <summary>
        /// Dragging the shape
        /// </summary>
        Dragging,
        /// <summary>
        /// Begin a drag action
        /// </summary>
        BeginDrag,
        /// <summary>
        /// End a drag action
        /// </summary>
        EndDrag,
        /// <summary>
        /// Adding a point
        /// </summary>
        PointAdded,
        /// <summary>
        /// Begin inserting
        /// </summary>
        BeginInsert,
        /// <summary>
        /// End inserting
        /// </summary>
        EndInsert,
        /// <summary>
        /// Create object
        /// </summary>
        Created,
        /// <summary>
        /// Delete object
        /// </summary>
        Deleted,
        /// <summary>
        /// The user starts dragging shapes
        /// </summary>
        DragDropBegin,
        /// <summary>
        /// The user releases dragged shapes
        /// </summary>
        DragDropEnd,
        /// <summary>
        /// The points of a shape to insert are complete
        /// </summary>
        Insert
    }
}
