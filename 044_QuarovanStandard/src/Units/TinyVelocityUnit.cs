/*
 * Holds one slow velocity unit, metres per year, plus an alternate XML name.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum TinyVelocityUnit
    {
        [Label("m/year")]
        [XmlOldName("myear")]
         m_per_year = 0,
    }
}
