/*
 * Marks a field or property with its unit type and, optionally, the enum unit its data is stored
 * in.
 */
using System;

namespace Quarovan.Standard.Units
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UnitAttribute : Attribute
    {
        public UnitAttribute()
        {
        }

        public UnitAttribute(UnitType unitType)
        {
            UnitType = unitType;
        }

        public UnitAttribute(UnitType unitType, object dataUnitType)
        {
            UnitType = unitType;
            // The argument is cast to Enum, so passing anything else throws when the attribute is
            // read.
            DataUnitType = (Enum)dataUnitType;
        }

        public UnitType UnitType { get; }

        public Enum DataUnitType { get; }
    }
}
