/*
 * Depth units: mNAP, which uses the same string as its Label and its Translation.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum DepthUnit
{
    [Label("HeightWithRespectToReferenceID")]
    [Translation("HeightWithRespectToReferenceID")]
    mNAP
}
