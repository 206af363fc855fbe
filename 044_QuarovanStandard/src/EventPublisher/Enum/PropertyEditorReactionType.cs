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
    Show,

    /// <summary>No reaction at all: the selection is only announced.</summary>
    None,

    NoReaction,

    /// <summary>The property editor is activated and the tree shows the selection.</summary>
    ActivateAndShowInTree,

    /// <summary>A grid announces its selection to everyone.</summary>
    SelectionBroadcast,

    /// <summary>A list reacts on a single click.</summary>
    SingleClick,

    /// <summary>A tree keeps its selection in step with the others.</summary>
    Synced,

    /// <summary>A tree reacts when the mouse leaves it.</summary>
    MouseLeave,

    /// <summary>The selected object is opened.</summary>
    Open,

    /// <summary>The properties of the selected object are shown.</summary>
    Properties,

    /// <summary>A grid hands on its edits when it loses the focus.</summary>
    LostFocus,

    /// <summary>An edit asks the whole properties view to refresh, not only the grid.</summary>
    PropertiesViewShouldRefresh,

    /// <summary>A control is bound again when objects of its type are selected.</summary>
    BindToSameTypeAndSelectedObjects,

    /// <summary>A selection of several objects.</summary>
    MultipleSelectionReaction,

    /// <summary>A selection of a whole object.</summary>
    FullSelectionReaction,

    /// <summary>The property editor shows nothing for this selection: the same as None, only announced.</summary>
    DisplayNothing = None
}
