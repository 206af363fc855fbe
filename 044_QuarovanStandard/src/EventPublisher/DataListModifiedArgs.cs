namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Describes how a list was modified: the action and the items it concerned.
    /// </summary>
    public class DataListModifiedArgs
    {
        public DataListModifiedArgs(ListModifyAction action, params object[] items)
        {
            Action = action;
            Items = items ?? new object[0];
        }

        public ListModifyAction Action { get; }

        public object[] Items { get; }
    }
}
