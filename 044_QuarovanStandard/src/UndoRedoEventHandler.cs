/*
 * Delegate that passes the undo and redo stack counts and a done flag.
 */
namespace Quarovan.Standard;

public delegate void UndoRedoEventHandler(int aUndoStackCount, int aRedoStackCount, bool aUndoRedoDone);
