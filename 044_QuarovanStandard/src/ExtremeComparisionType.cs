/*
 * Flags combine by OR; None is zero, so Inclusive|Absolute equals 3.
 */
using System;

namespace Quarovan.Standard
{
    [Flags]
    public enum ExtremeComparisionType { None = 0x00000, Inclusive = 0x00001, Absolute = 0x00002 };
}
