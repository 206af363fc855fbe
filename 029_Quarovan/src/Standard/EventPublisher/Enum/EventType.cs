namespace Quarovan.Standard.EventPublisher.Enum
{
    /// <summary>
    /// Numeric values start at 1, so the default value 0 is not a valid event type.
    /// </summary>
    enum EventType
    {
        /// <summary>
        /// A field of the owner has been changed.
        /// </summary>
        Changed = 1,

        /// <summary>
        /// The owner has been created.
        /// </summary>
        Created = 2,

        /// <summary>
        /// The owner has been deleted.
        /// </summary>
        Deleted = 3,

        /// <summary>
        /// A field of the owner has been changed.
        /// </summary>
        AfterChange = 4,

        /// <summary>
        /// A field of the owner is going to be (or has been?) changed
        /// </summary>
        BeforeChange = 5,

        /// <summary>
        /// A entity in a list has been added or deleted
        /// </summary>
        DataListModified = 6,

        /// <summary>
        /// This message for the view is only send from places with a lot of important updates. To prevent many updates of views the view uses a
        /// timer to do the actual update. The message <see cref="AfterChange"/> is only send when you require an update of the entire view.
        /// </summary>
        RefreshView = 7,

        /// <summary>
        /// A selection has been changed
        /// </summary>
        SelectionChanged = 8,

        /// <summary>
        /// A selection is triggered to be shown
        /// </summary>
        SelectionShowChanged = 9,

        /// <summary>
        /// The action, which were requested, has been completed
        /// </summary>
        OpenRequest = 10,

        /// <summary>
        /// Generic loaded event, whereby the senders are all files.
        /// </summary>
        Loaded = 11,
        /// <summary>
        /// Raised after an object has changed.
        /// </summary>
        AfterObjectChange = 12,

        /// <summary>
        /// A sub selection of an object has been changed
        /// </summary>
        SubSelectionChanged = 13,

        /// <summary>
        /// An action has been completed
        /// </summary>
        ActionCompleted = 14,

        /// <summary>
        /// User is requesting something from the program (replaces MessageBox)
        /// </summary>
        Request = 15,

        /// <summary>
        /// Update the visualization of a Chart or a table (see <see cref="Quarovan.Standard.Series.ISeries"/>.
        /// </summary>
        RefreshReport = 16
    }
}
