namespace Quarovan.Standard.EventPublisher.Enum
{
    /// <summary>
    /// Reaction of the property editor.
    /// </summary>
    internal enum PropertyEditorReactionType
    {
        /// <summary>
        /// How the property editor reacts to a selection.
        /// </summary>
        Ignore,

        Update,

        Show
    }
}
