using NGeoLabel = Quarovan.Standard.Attributes.LabelAttribute;

namespace Quarovan.Standard.Units;

/// <summary>
/// These are sub-metre length units only.
/// </summary>
public enum SmallLengthUnit
{
    [NGeoLabel("mm")]
    mm,

    [NGeoLabel("cm")]
    cm
}
