/*
 * Single-member u-space unit, tagged with the label u.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Units
{
    public enum USpaceUnit {
        [Label("u")]
        u
        }
}
