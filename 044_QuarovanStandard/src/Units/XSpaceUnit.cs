/*
 * Single-member x-space unit, tagged with the label x.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Units
{
    public enum XSpaceUnit {
        [Label("x")]
        x
        }
}
