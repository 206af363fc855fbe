namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Modification of a list.
    /// </summary>
    internal enum ListModifyAction
    {
        /// <summary>
        /// Kind of change made to a list.
        /// </summary>
        None,

        Delete,

        Add,

        Update,

        Insert
    }
}
