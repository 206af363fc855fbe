/*
 * Large length units: a single member, km, labelled km.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum LargeLengthUnit
{
    [Label("km")]
    km
}
