namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Defines the repeat mode for shape insertion.
    /// </summary>
    public enum ShapeInsertRepeatMode
    {
        /// <summary>
        /// Does not repeat; only one shape is inserted.
        /// </summary>
        None,

        /// <summary>
        /// Repeats to insert shape of same type.
        /// </summary>
        Repeat,

        /// <summary>
        /// Inserts connected shapes.
        /// </summary>
        Connect,

        /// <summary>
        /// As None: after one shape the editor returns to normal mode.
        /// </summary>
        Default
    }
}
