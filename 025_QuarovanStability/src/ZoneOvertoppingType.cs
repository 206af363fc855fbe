/*
 * Overtopping classes split at 0.1 l/m/s, each keeping an older XML name.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Stability
{
    public enum ZoneOvertoppingType
    {
        [Label("<= 0.1 l/m/s")]
        [XmlOldName("True")]
        Standard,
        [Label("> 0.1 l/m/s")]
        [XmlOldName("False")]
        Extended
    }
}
