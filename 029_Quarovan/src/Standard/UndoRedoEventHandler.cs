namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes the state of the undo and redo stacks.
    /// </summary>
    internal delegate void UndoRedoEventHandler(int aUndoStackCount, int aRedoStackCount, bool aUndoRedoDone);
}
