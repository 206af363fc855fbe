namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Describes how a list was modified: the action and the items it concerned (also its Objects,
    /// so listeners of DataListModified read it as the event's arguments).
    /// </summary>
    public class DataListModifiedArgs : PublishEventArgs
    {
        public DataListModifiedArgs(ListModifyAction action, params object[] items) : base(items ?? new object[0])
        {
            Action = action;
            Items = items ?? new object[0];
        }

        public ListModifyAction Action { get; }

        public object[] Items { get; }
    }
}
