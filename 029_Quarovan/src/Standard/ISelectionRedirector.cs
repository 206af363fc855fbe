using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which redirects a selection.
    /// </summary>
    internal interface ISelectionRedirector
    {
        /// <summary>
        /// The reaction type is passed by reference so the redirector can change how the editor
        /// reacts.
        /// </summary>
        object GetRedirectedObject(object source, ref PropertyEditorReactionType reactionType);
    }
}
