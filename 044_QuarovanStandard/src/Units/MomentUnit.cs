/*
 * Moment units: a single member, kNm, labelled kNm.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum MomentUnit
{
    [Label("kNm")]
    kNm
}
