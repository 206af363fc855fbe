/*
 * Returns another object for a source and may change the reaction type passed by ref.
 */
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard;

public interface ISelectionRedirector
{
    object GetRedirectedObject(object source, ref PropertyEditorReactionType reactionType);
}
