/*
 * Lists velocity units; the km_per_hr label embeds the TranslatableUnitID name HourUnitID in place
 * of a time symbol.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum VelocityUnit
    {
        [Label("m/s")]
        [XmlOldName("ms")]
            m_per_s=0,
        [Label("km/HourUnitID")]
        [XmlOldName("kmhr")]
            km_per_hr=1
    }
}
