namespace Quarovan.Standard.EventPublisher.Enum;

/// <summary>
/// Specifies what the PropertyEditor should do after having
/// raised the <code>SubSelectionChanged</code> event.
/// </summary>
public enum PropertyEditorReactionType
{
    /// <summary>Ignore the object and continue as it was.</summary>
    Ignore,

    /// <summary>Refresh the propertygrid showing the same object in the selection.</summary>
    Update,

    /// <summary>Show the current object in the propertygrid in 'Edit' mode when visible.</summary>
    Show
}
