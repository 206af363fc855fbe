/*
 * Lists the two small length units, micrometre at zero and millimetre at one.
 */
using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units
{
        [Serializable]
    public enum TinyLengthUnit 
    {
        [Label("µm")]
        mu = 0,
        [Label("mm")]
        mm = 1
    }
}
