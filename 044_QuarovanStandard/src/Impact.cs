namespace Quarovan.Standard;

/// <summary>Specifies the impact type of a change.</summary>
public enum Impact
{
    /// <summary>The change has no impact.</summary>
    None,

    /// <summary>The change has impact on the appearance or meta data.</summary>
    Descriptive,

    /// <summary>The change has impact on the computed results.</summary>
    Computation,

    /// <summary>The impact of a change is not known (treated as a change of the project).</summary>
    Unknown,

    /// <summary>The property can not be changed while editing is restricted.</summary>
    ReadOnly,

    /// <summary>A change of hydraulic input.</summary>
    Hydraulic,

    /// <summary>A change that affects all activities.</summary>
    AllActivities,

    /// <summary>The change has impact on probabilistic results.</summary>
    Probabilistic,

    /// <summary>The change has impact on the zoning.</summary>
    Zoning,

    /// <summary>The change has impact on a calculation.</summary>
    Calculation,

    /// <summary>The change has impact on both the appearance and the computed results.</summary>
    Both,

    /// <summary>The change marks the object as changed.</summary>
    Changed,

    /// <summary>The change is of a preferred setting.</summary>
    Preferred,

    /// <summary>The change only needs the project to be saved.</summary>
    Save
}
