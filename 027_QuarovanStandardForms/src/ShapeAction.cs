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
        Deleted
    }
}
