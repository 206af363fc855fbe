namespace Quarovan.Standard.EventPublisher.Enum;

/// <summary>
/// Event enumeration.
/// </summary>
public enum EventType
{
    /// <summary>
    /// Numbering starts at 1, so a default (0) EventType matches no member; stored numbers depend
    /// on this order.
    /// </summary>
    Changed = 1,
    Created,
    Deleted,
    AfterChange,
    BeforeChange,
    DataListModified,
    RefreshView,
    SelectionChanged,
    SelectionShowChanged,
    OpenRequest,
    Loaded,
    AfterObjectChange,
    SubSelectionChanged,
    ActionCompleted,
    Request,
    RefreshReport,

    /// <summary>
    /// The name some listeners use for data changes (Changed).
    /// </summary>
    Data = Changed
}
